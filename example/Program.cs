// The start: builds in code the scene that the game's public fields expect, runs its frames and
// turns typed commands into what the player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the built objects and the touch test that each Frame runs. Build makes everything, Frame
/// runs one tick with optional input, Command maps a typed line to a tick or a direct call, and
/// State prints one line of what the player would see.
/// </summary>
public class Scene
{
	public GameController game;
	public Transform climber, branchController, shop;
	public Cloud cloud;
	public GameObject myads;
	// Pieces that touch the climber now, so each touch is sent once.
	readonly HashSet<Transform> touching = new HashSet<Transform> ();

	/// <summary>
	/// Creates a named object under parent and adds each component type in order. With the stub
	/// engine, each script's Awake, and its OnEnable when active, run inside that add, before Make
	/// returns.
	/// </summary>
	static GameObject Make (string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent);
		foreach (Type t in components) {
			// AddComponent is generic and the types arrive as values, so the method is closed over
			// t by reflection. The stub GameObject has a single method of that name, so GetMethod
			// finds exactly one.
			go.GetType ().GetMethod ("AddComponent").MakeGenericMethod (t).Invoke (go, null);
		}
		return go;
	}

	static GameObject Piece (string name, string tag, Transform parent)
	{
		// Items and branches share this shape: an Image, the Collider2D that the touch test sends,
		// and a BranchTree script.
		GameObject go = Make (name, parent, typeof (Image), typeof (Collider2D), typeof (BranchTree));
		go.tag = tag;
		return go;
	}

	// A shop item with the tick, diamond badge (where it has a price) and icon that the item
	// scripts look up.
	static void Item (GameObject item, bool price)
	{
		Make ("tick", item.transform);
		if (price) {
			Make ("diamond", item.transform);
		}
		Make ("icon", item.transform, typeof (Image));
	}

	static Sprite Art (string path)
	{
		Sprite sprite = new Sprite ();
		Resources.Add (path, sprite);
		return sprite;
	}

	public static Scene Build ()
	{
		Engine.Clear ();
		Scene s = new Scene ();
		foreach (string tag in new[] { "Point", "Diamond", "Rocket" }) {
			// Registering these parent-less pieces as prefabs takes their scripts out of the
			// engine, so only copies made by Instantiate run.
			Resources.Add ("Prefabs/" + tag, Piece (tag, tag, null));
		}
		foreach (string n in new[] { "bo rua", "khi", "lon", "cua", "meo", "oc sen", "rua", "ca sau", "rong" }) {
			Resources.Add ("con vat/" + n + "/" + n, Make (n, null, typeof (Animator)));
		}
		// Shop art runs 0..7 and game art 1..7. ButtressShop/0 is the image a locked item shows,
		// as ShopShowsTickBadgeAndIcons checks.
		for (int i = 0; i <= 7; i++) {
			Art ("Image/ButtressShop/" + i);
			if (i > 0) {
				Art ("Image/GamePage/buttressBrand/" + i);
				Art ("Image/GamePage/buttressMain/" + i);
			}
		}
		for (int i = 1; i <= 9; i++) {
			Art ("Image/ClimberShop/" + i + "_1");
			Art ("Image/ClimberShop/" + i + "_2");
		}

		s.branchController = Make ("branchController", null).transform;
		// Five branch pieces start at y = -1280 under branchController, which is where Physics
		// looks for touches.
		Transform[] branchs = Enumerable.Range (0, 5).Select (i => Piece ("Branch" + i, "Branch", s.branchController).transform).ToArray ();
		foreach (Transform branch in branchs) {
			branch.localPosition = new Vector3 (-118, -1280);
		}
		s.climber = Make ("climber", null, typeof (ClimberScript), typeof (Collider2D)).transform;
		s.shop = Make ("shop", null).transform;
		// Only items past index 1 get a diamond child, so Buttress0, Buttress1 and Climber1 have
		// none, and State never reads them as locked.
		for (int i = 0; i <= 7; i++) {
			Item (Make ("Buttress" + i, s.shop, typeof (ButtressItem)), i > 1);
		}
		for (int i = 1; i <= 9; i++) {
			Item (Make ("Climber" + i, s.shop, typeof (ClimberItem)), i > 1);
		}
		Text score = Make ("score", Make ("scoreHolder", null).transform, typeof (Text)).GetComponent<Text> ();
		s.cloud = Make ("Cloud", null, typeof (Cloud)).GetComponent<Cloud> ();
		s.cloud.clouds = Enumerable.Range (0, 8).Select (i => Make ("cloud" + i, null).transform).ToArray ();
		s.cloud.txtScore = score.transform;
		Make ("FPS", null, typeof (FPSDisplayScript)).GetComponent<FPSDisplayScript> ().textStyle = new GUIStyle ();
		Make ("AdMobController", null, typeof (AdMobController));
		s.myads = Make ("myads", null);
		s.myads.SetActive (false);
		s.myads.AddComponent<LoadMyAds> ();

		// GameController's Awake and OnEnable run inside AddComponent, before the fields below are
		// set. Only its Start, run at the first Frame, sees them.
		GameController g = s.game = Make ("GameController", null, typeof (AppjoltUnity), typeof (GameController)).GetComponent<GameController> ();
		g.bg = Make ("bg", null, typeof (Image)).GetComponent<Image> ();
		g.listBG = Enumerable.Range (0, 5).Select (i => new Sprite { name = "Background/" + i }).ToArray ();
		g.bgRun = new[] { "Trunk0", "Trunk1", "Sao0", "Sao1" }.Select (n => Make (n, null, typeof (Image)).transform).ToArray ();
		// Trunk1 and Sao1 start 1280 above Trunk0 and Sao0, which stay at 0.
		g.bgRun [1].localPosition = g.bgRun [3].localPosition = new Vector3 (0, 1280);
		g.gamePlay = Make ("gamePlay", null);
		g.gameOver = Make ("gameOver", null);
		g.shop = s.shop.gameObject;
		g.climberObject = s.climber;
		g.branchController = s.branchController;
		g.branchs = branchs;
		g.tempBranch = Make ("tempBranch", null).transform;
		g.tempPoint = Make ("tempPoint", null).transform;
		g.txt_Score = score;
		g.txt_Notify = Make ("guide", null, typeof (Text)).GetComponent<Text> ();
		g.rocket = Make ("rocket", null).transform;
		g._audios = new[] { "diamond", "point", "tap", "hit", "music", "rocket" }.Select (n => Make (n, null, typeof (AudioSource)).GetComponent<AudioSource> ()).ToArray ();
		g.myads = s.myads;
		g.Nghieng = Make ("Nghieng", null).transform;
		return s;
	}

	// One frame of 1/60 s; what the player does comes first, then the physics.
	public void Frame (Action input = null)
	{
		// The input runs inside Engine.Frame after due Start calls and before Update, so a tap or
		// key is seen in the same tick, and Physics follows it.
		Engine.Frame (1 / 60f, () => {
			input?.Invoke ();
			Physics ();
		});
	}

	// A piece on the climber's side within 50 units of its height touches it, once.
	void Physics ()
	{
		foreach (Transform piece in branchController) {
			// A piece and the climber are on the same side when their x scales share a sign. For
			// example, a piece with scale -1 and a climber with -1 give 1 > 0, and y 760 against
			// 750 differ by 10 < 50, so a touch is sent.
			bool near = piece.localScale.x * climber.localScale.x > 0 && Math.Abs (piece.localPosition.y - climber.localPosition.y) < 50;
			if (!near) {
				touching.Remove (piece);
			} else if (touching.Add (piece)) {
				climber.gameObject.SendMessage ("OnTriggerEnter2D", piece.GetComponent<Collider2D> ());
			}
		}
	}

	public void Command (string line)
	{
		// Words are split on single spaces, so "frames  3" leaves arg empty and int.Parse throws
		// the FormatException that Main reports. An empty line falls to default.
		string[] w = line.Trim ().Split (' ');
		string arg = w.Length > 1 ? w [1] : "";
		switch (w [0]) {
		case "frames":
			for (int i = int.Parse (arg); i > 0; i--) {
				Frame ();
			}
			break;
		case "tap":
			Frame (() => game.gameObject.SendMessage ("OnMouseDown"));
			break;
		case "back":
			// Escape is held for this frame only, because Engine.Frame clears Input.keys at its
			// end.
			Frame (() => Input.keys.Add (KeyCode.Escape));
			break;
		case "screen":
			Frame (() => game.ShowSCREEN (arg));
			break;
		case "close":
			Frame (() => myads.SetActive (false));
			break;
		case "rate":
			// Store, leaderboard and video calls run at once, outside any frame.
			FenvoRoManage.VoteMe (arg);
			break;
		case "submit":
			FenvoRoManage.SubmitScore (int.Parse (arg));
			break;
		case "rank":
			FenvoRoManage.ShowRank ();
			break;
		case "video":
			FenvoRoManage.WatchVungle (arg == "on");
			break;
		case "share":
			// The whole coroutine is drained inside one frame, and the values it yields are
			// ignored.
			IEnumerator share = FenvoRoManage.ShareGame (arg == "image" ? new Texture2D (8, 8) : null, "Tree Climber", "My score", "I scored " + game.bestScore);
			Frame (() => {
				while (share.MoveNext ()) {
				}
			});
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}

	public string State ()
	{
		// Only pieces above y = -640 are listed, each as tag, side and rounded height, for example
		// "Point L 750".
		var pieces = branchController.Cast<Transform> ().Where (p => p.localPosition.y > -640).Select (p => p.tag + " " + Side (p) + " " + Math.Round (p.localPosition.y));
		// Items with no diamond child give null through ?., and "== true" turns that into false.
		var items = shop.Cast<Transform> ().Select (i => i.name + (i.FindChild ("tick").gameObject.activeSelf ? " tick" : "") + (i.FindChild ("diamond")?.gameObject.activeSelf == true ? " locked" : ""));
		return string.Format ("screen={0} score={1} diamonds={2} speed={3:0.0} side={4} pieces=[{5}] ads={6} {7}{8}",
			game.nameScene, game.YourScore, game.diamond, GameController.SPEED, Side (climber), string.Join (", ", pieces), LoadMyAds.isShowAd ? "shown" : "off", GUI.drawn,
			shop.gameObject.activeSelf ? " shop=[" + string.Join (", ", items) + "]" : "");
	}

	static string Side (Transform t)
	{
		return t.localScale.x > 0 ? "L" : "R";
	}

	static void Main ()
	{
		Scene scene = Build ();
		scene.Frame ();
		Console.WriteLine (scene.State ());
		Console.WriteLine ("commands: frames N, tap, back, screen NAME, close, rate ID, submit N, rank, video on|off, share, share image, quit");
		string line;
		// The loop ends on Application.Quit, end of input or the word quit. Only FormatException
		// is caught, so any other exception from a command ends the program.
		while (!Application.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			try {
				scene.Command (line);
			} catch (FormatException) {
				Console.WriteLine ("a number is wanted: " + line);
			}
			Console.WriteLine (scene.State ());
		}
	}
}
