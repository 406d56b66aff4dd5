/*
 * Drives the game end to end through the example's Scene and the stub engine, checking the scene,
 * static game state and the console log. Each test sends Console output to its own StringWriter
 * and points persistentDataPath at a fresh folder, so PlayerPrefs start empty. Start builds the
 * scene, lets a hook write settings, then runs the first frame, where the scripts' Start reads
 * them. Statics such as GameController.SPEED, isRun, LoadMyAds.isShowAd and
 * GameOverController.counter outlive a test, so parallel runs are turned off, and tests either set
 * these values first or compare against the value read at the start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the game from the example's scene, with PlayerPrefs of its own.
public class GameTests
{
	readonly StringWriter log = new StringWriter ();
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own GUID folder.
	/// </summary>
	readonly string prefs = Path.Combine (Path.GetTempPath (), "TreeClimberTests", Guid.NewGuid ().ToString ());

	// before runs ahead of the scripts' Start, to set what they read.
	Scene Start (Action<Scene> before = null)
	{
		// PlayerPrefs reloads whenever this path changes, so this must be set before Build and
		// before any script reads a setting.
		Application.persistentDataPath = prefs;
		// Debug.Log writes to Console, so every log line lands here for Count.
		Console.SetOut (log);
		Scene s = Scene.Build ();
		before?.Invoke (s);
		s.Frame ();
		return s;
	}

	// A second start, past the guide.
	Scene Play (Action<Scene> before = null)
	{
		// The second start reads the PlayerPrefs that the first start wrote to the same folder,
		// and Build's Engine.Clear removes the first scene.
		Start ();
		return Start (before);
	}

	// Frames without the player: nothing touches the climber.
	static void Run (int frames)
	{
		for (int i = 0; i < frames; i++) {
			// Frames are run without Scene.Physics, so nothing touches the climber unless a test
			// calls Touch.
			Engine.Frame (1 / 60f, null);
		}
	}

	// An item as CreatePoint makes it.
	static GameObject Piece (Scene s, string tag, bool isLeft = true)
	{
		// This copies the registered prefab, so its BranchTree runs. isLeft is set before the
		// copy's Start, which runs on the next frame.
		GameObject piece = (GameObject) UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/" + tag));
		piece.transform.SetParent (s.branchController);
		piece.transform.localPosition = new Vector3 (-65, 750);
		piece.GetComponent<BranchTree> ().isLeft = isLeft;
		return piece;
	}

	static void Touch (Scene s, Component piece)
	{
		s.climber.gameObject.SendMessage ("OnTriggerEnter2D", piece.GetComponent<Collider2D> ());
	}

	static Transform[] Items (Scene s)
	{
		return s.branchController.Cast<Transform> ().Where (p => p && p.tag != "Branch").ToArray ();
	}

	static string Sprite (Component c)
	{
		return c.GetComponent<Image> ().sprite.name;
	}

	int Count (string text)
	{
		// Counts lines, not occurrences, so a text that appears twice on one line counts once.
		return log.ToString ().Split ('\n').Count (l => l.Contains (text));
	}

	[Fact]
	public void StartShowsPlayWithGuideAdsAndLogin ()
	{
		Scene s = Start ();
		Assert.Equal ("PLAY", s.game.nameScene);
		Assert.True (s.game.gamePlay.activeSelf);
		Assert.Contains (s.game.bg.sprite, s.game.listBG);
		Assert.Equal ("Image/GamePage/buttressMain/1", Sprite (s.game.bgRun [0]));
		Assert.Equal ("bo rua(Clone)", s.climber.Cast<Transform> ().Single (c => c).name);
		Assert.True (s.game.txt_Notify.gameObject.activeSelf);
		Assert.False (GameController.isRun);
		Assert.Equal (2, Count ("Banner shown"));
		Assert.Equal (1, Count ("Login : True"));

		s = Start ();
		Assert.False (s.game.txt_Notify.gameObject.activeSelf);
		Assert.True (GameController.isRun);
	}

	[Fact]
	public void StartLoadsSettings ()
	{
		Scene s = Start (_ => {
			PlayerPrefs.SetInt ("BESTScore", 12);
			PlayerPrefs.SetInt ("Diamond", 7);
			PlayerPrefs.SetString ("Setting_Music", "false");
			PlayerPrefs.SetInt ("ID_CLIMBER", 4);
		});
		Assert.Equal (12, s.game.bestScore);
		Assert.Equal (7, s.game.diamond);
		// A Setting_Music of "false" mutes every audio source, not only the music.
		Assert.All (s.game._audios, a => Assert.True (a.mute));
		Assert.Equal ("cua(Clone)", s.climber.Cast<Transform> ().Single (c => c).name);
	}

	[Fact]
	public void RandomButtressOnlyAmongUnlocked ()
	{
		Scene s = Start (_ => {
			PlayerPrefs.SetInt ("ID_BUTTRESS", 0);
			// With buttress 1 locked and 6 unlocked, a random pick (ID 0) has only 6 to choose
			// from.
			PlayerPrefs.SetInt ("OPEN_BUTTRESS1", 0);
			PlayerPrefs.SetInt ("OPEN_BUTTRESS6", 1);
		});
		Assert.Equal (6, s.game.idButtress);
		Assert.Equal ("Image/GamePage/buttressMain/6", Sprite (s.game.bgRun [1]));
	}

	[Fact]
	public void TapHidesGuideStartsRunAndSwitchesSide ()
	{
		Scene s = Start ();
		s.Command ("tap");
		Assert.False (s.game.txt_Notify.gameObject.activeSelf);
		Assert.True (GameController.isRun);
		// Each tap mirrors the climber: its x scale goes from 1 to -1, then back to 1.
		Assert.Equal (-1, s.climber.localScale.x);
		s.Command ("tap");
		Assert.Equal (1, s.climber.localScale.x);
	}

	[Fact]
	public void RunScrollsAndSpawnsBranchesAndItems ()
	{
		Scene s = Play ();
		Run (400);
		Assert.All (s.game.bgRun, t => Assert.InRange (t.localPosition.y, -1280, 1280));
		Assert.True (GameController.SPEED < -3.1f);
		Assert.NotEmpty (Items (s));
		Assert.Equal (5, s.branchController.Cast<Transform> ().Count (p => p.tag == "Branch"));
		Assert.True (s.game.branchs.Count (b => b.localPosition.y > -1280) >= 2);
		Assert.All (s.game.branchs.Select (b => b.GetComponent<BranchTree> ()), b => Assert.Equal (b.isLeft ? 1 : -1, b.transform.localScale.x));
	}

	[Fact]
	public void RightSidePieceIsShiftedAndMirrored ()
	{
		Scene s = Play ();
		GameObject piece = Piece (s, "Point", false);
		s.Frame ();
		Assert.Equal (65, piece.transform.localPosition.x);
		Assert.Equal (-1, piece.transform.localScale.x);
	}

	[Fact]
	public void PointScoresZoomsTextAndShrinksAway ()
	{
		Scene s = Play ();
		GameObject point = Piece (s, "Point");
		Touch (s, point.transform);
		Assert.Equal (1, s.game.YourScore);
		Assert.Equal ("1", s.game.txt_Score.text);
		Run (9);
		// Destroy only queues the point, so it is still alive after 9 frames and is gone at the
		// end of the 10th.
		Assert.Equal (0.1f, point.transform.localScale.x, 3);
		Run (1);
		Assert.False (point);
		Assert.Equal (1.8f, s.game.txt_Score.transform.localScale.x, 3);
		Run (21);
		Assert.Equal (1, s.game.txt_Score.transform.localScale.x);
	}

	[Fact]
	public void DiamondIsKeptForNextStart ()
	{
		Scene s = Play ();
		Touch (s, Piece (s, "Diamond").transform);
		Assert.Equal (1, s.game.diamond);
		Assert.Equal (1, Start ().game.diamond);
	}

	[Fact]
	public void RocketBoostsTiltsProtectsAndRestoresCappedSpeed ()
	{
		Scene s = Play ();
		// Starting the rocket at -9 shows that the speed afterwards is capped at -8 rather than
		// restored to -9.
		GameController.SPEED = -9;
		Touch (s, Piece (s, "Rocket").transform);
		Run (60);
		Assert.True (GameController.SPEED <= -19.5f);
		Assert.NotEqual (0, s.game.Nghieng.localRotation.z);
		// During the boost, a branch hit and a tap leave the game in PLAY, and the music is
		// paused.
		Touch (s, s.game.branchs [0]);
		s.Command ("tap");
		Assert.Equal ("PLAY", s.game.nameScene);
		Assert.Equal (-1, s.game.rocket.localScale.x);
		Assert.False (s.game._audios [4].isPlaying);
		// Past 5 s; a branch made since may have taken 0.1 off.
		Run (241);
		// 60 + 241 = 301 frames at 1/60 s is about 5.02 s after the touch.
		Assert.InRange (GameController.SPEED, -8.15f, -8);
		Run (62);
		Assert.True (s.game.rocket.localPosition.y > 1000);
		Assert.True (s.game._audios [4].isPlaying);
	}

	[Fact]
	public void ItemRules ()
	{
		Scene s = Play ();
		// Each block puts tempPoint at -800 and runs one frame, after which a new item is
		// expected. A score of 20 must give a Rocket, and 21 must not.
		s.game.YourScore = 20;
		s.game.tempPoint.localPosition = new Vector3 (0, -800);
		s.Frame ();
		Assert.Equal ("Rocket", Items (s).Single ().tag);

		// Near the last branch: across from it.
		s.game.YourScore = 21;
		s.game.tempBranch.localPosition = Vector3.zero;
		s.game.tempPoint.localPosition = new Vector3 (0, -800);
		s.Frame ();
		BranchTree last = s.game.branchs.Select (b => b.GetComponent<BranchTree> ()).OrderBy (b => b.transform.localPosition.y).Last ();
		BranchTree item = Items (s).Last ().GetComponent<BranchTree> ();
		Assert.NotEqual ("Rocket", item.tag);
		Assert.NotEqual (last.isLeft, item.isLeft);

		// Far from both branches: where it spawns.
		s.game.tempBranch.localPosition = new Vector3 (0, -160);
		s.game.tempPoint.localPosition = new Vector3 (0, -800);
		s.Frame ();
		// 750 is the spawn height, the same one the Piece helper uses.
		Assert.Equal (750, Items (s).Last ().localPosition.y);
	}

	// Six game overs, each with a fresh run.
	[Fact]
	public void BranchHitEndsGameWithAdsPanelOnceAndInterstitialEveryThird ()
	{
		Scene s = Start ();
		s.Command ("tap");
		// The counter is static and carries over from other tests, so only the increase of 6 is
		// checked.
		int counter = GameOverController.counter;
		for (int i = 0; i < 6; i++) {
			if (i > 0) {
				s.Command ("screen PLAY");
			}
			Touch (s, s.game.branchs [0]);
			Assert.Equal ("DYING", s.game.nameScene);
			// 45 frames are 0.75 s, which is enough for DYING to turn into OVER.
			Run (45);
			Assert.Equal ("OVER", s.game.nameScene);
			Assert.True (s.game.gameOver.activeSelf);
			Assert.Equal (i == 0, LoadMyAds.isShowAd);
			if (i == 0) {
				// Back while the ads panel shows does not quit. Close deactivates myads, whose
				// OnDisable clears isShowAd before the next round.
				s.Command ("back");
				Assert.False (Application.quit);
				s.Command ("close");
			}
		}
		Assert.Equal (counter + 6, GameOverController.counter);
		Assert.Equal (1, Count ("Banner hidden"));
		Assert.Equal (2, Count ("Interstitial shown"));
		Assert.Equal (3, Count ("Interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID requested"));
	}

	[Fact]
	public void RemoveAdsSkipsRequestsAndPanel ()
	{
		Scene s = Play (_ => PlayerPrefs.SetInt ("REMOVE_ADS", 1));
		Touch (s, s.game.branchs [0]);
		Run (45);
		Assert.Equal ("OVER", s.game.nameScene);
		Assert.False (LoadMyAds.isShowAd);
		Assert.Equal (2, Count ("requested"));
		Assert.Equal (2, Count ("Banner shown"));
	}

	[Fact]
	public void BackKeyQuitsOverAndLeavesShop ()
	{
		Scene s = Play ();
		s.Command ("screen SHOP");
		s.Command ("back");
		Assert.Equal ("OVER", s.game.nameScene);
		s.Command ("back");
		Assert.True (Application.quit);
		// Quit is a static flag, so it is reset here to keep it from stopping later tests.
		Application.quit = false;
	}

	[Fact]
	public void ScreensSwitchAndReplayStartsFresh ()
	{
		Scene s = Play ();
		GameObject point = Piece (s, "Point");
		Touch (s, point.transform);
		s.Command ("screen SHOP");
		Assert.True (s.shop.gameObject.activeSelf);
		Assert.False (s.game.gamePlay.activeSelf);
		s.Command ("screen OVER");
		Assert.True (s.game.gameOver.activeSelf);
		Assert.Equal (string.Empty, s.game.txt_Score.text);
		s.Command ("screen PLAY");
		Assert.True (s.game.gamePlay.activeSelf);
		Assert.Equal (0, s.game.YourScore);
		// Replay clears the score and removes pieces that were placed before.
		Assert.False (point);
	}

	[Fact]
	public void ShopShowsTickBadgeAndIcons ()
	{
		Scene s = Play (_ => {
			PlayerPrefs.SetInt ("ID_BUTTRESS", 3);
			PlayerPrefs.SetInt ("OPEN_BUTTRESS3", 1);
			PlayerPrefs.SetInt ("ID_CLIMBER", 2);
			PlayerPrefs.SetInt ("OPEN_CLIMBER2", 1);
		});
		s.Command ("screen SHOP");
		Func<string, string, Transform> part = (item, child) => s.shop.FindChild (item).FindChild (child);
		Assert.True (part ("Buttress3", "tick").gameObject.activeSelf);
		Assert.False (part ("Buttress1", "tick").gameObject.activeSelf);
		Assert.False (part ("Buttress3", "diamond").gameObject.activeSelf);
		// An unlocked buttress shows its own icon and a locked one shows ButtressShop/0. A climber
		// shows _1 when unlocked and _2 when locked.
		Assert.Equal ("Image/ButtressShop/3", Sprite (part ("Buttress3", "icon")));
		Assert.True (part ("Buttress4", "diamond").gameObject.activeSelf);
		Assert.Equal ("Image/ButtressShop/0", Sprite (part ("Buttress4", "icon")));
		Assert.True (part ("Climber2", "tick").gameObject.activeSelf);
		Assert.Equal ("Image/ClimberShop/2_1", Sprite (part ("Climber2", "icon")));
		Assert.True (part ("Climber5", "diamond").gameObject.activeSelf);
		Assert.Equal ("Image/ClimberShop/5_2", Sprite (part ("Climber5", "icon")));
	}

	[Fact]
	public void CloudsDriftBackAndForth ()
	{
		Scene s = Start ();
		Transform cloud = s.cloud.clouds [0];
		Run (9);
		Assert.Equal (2, cloud.localPosition.x, 3);
		Run (270);
		Assert.Equal (51.6f, cloud.localPosition.x, 3);
	}

	[Fact]
	public void FpsCounterIsDrawn ()
	{
		Start ();
		Run (130);
		// 130 frames of exactly 1/60 s give a rate near 60 whatever the machine's speed.
		Assert.Matches ("^FPS:(59|60|61)$", GUI.drawn);
	}

	[Fact]
	public void RateOpensStorePage ()
	{
		Start ().Command ("rate com.example.game");
		Assert.Equal (1, Count ("OpenURL market://details?id=com.example.game"));
	}

	[Fact]
	public void LeaderboardTakesAndShowsScores ()
	{
		Scene s = Start ();
		s.Command ("submit 4242");
		s.Command ("rank");
		Assert.Equal (1, Count ("YOUR_LEADERBOARD_ID 4242"));
	}

	[Fact]
	public void VideoPlaysWithChosenSound ()
	{
		Scene s = Start ();
		s.Command ("video on");
		s.Command ("video off");
		// The last log line comes from the second video, so the sound setting is applied before
		// the ad plays.
		Assert.EndsWith ("sound off", log.ToString ().TrimEnd ());
	}

	[Fact]
	public void ShareSendsTextOrPicture ()
	{
		Scene s = Start ();
		s.Command ("share");
		Assert.Equal (1, Count ("setType text/plain"));
		s.Command ("share image");
		byte[] png = File.ReadAllBytes (Path.Combine (prefs, "MyImage.png"));
		// These four bytes open every PNG signature, so a real image was written under
		// persistentDataPath.
		Assert.Equal (new byte[] { 137, 80, 78, 71 }, png.Take (4));
		Assert.Equal (1, Count ("EXTRA_STREAM android.net.Uri.fromFile"));
	}

	[Fact]
	public void EulaOnlyOnGooglePlayInstall ()
	{
		Start ();
		Assert.Equal (0, Count ("EULA shown"));
		// The flag is set before the first frame, when the EULA check runs.
		Start (s => s.game.GetComponent<AppjoltUnity> ().googlePlayInstall = true);
		Assert.Equal (1, Count ("EULA shown"));
	}

	[Fact]
	public void ResetImgTakesChosenButtress ()
	{
		Scene s = Play ();
		s.game.idButtress = 5;
		s.game.branchs [0].GetComponent<BranchTree> ().ResetImg ();
		// ResetImg reads the game's current idButtress, not the one loaded at start.
		Assert.Equal ("Image/GamePage/buttressBrand/5", Sprite (s.game.branchs [0]));
	}
}
