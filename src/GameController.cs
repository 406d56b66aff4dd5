/*
 * Runs the climbing game's loop: it moves between the PLAY, SHOP, OVER and DYING states held in
 * nameScene, scrolls the background, and uses two spacer transforms as distance counters that
 * recycle branches and spawn pickups. Touch callbacks raise the score, add diamonds, start a timed
 * rocket boost or start the fall that ends the run. SPEED and isRun are static and shared with
 * other classes. ShowSCREEN("PLAY") rebuilds the climber, which in turn calls RESET_GAME.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GameController : MonoBehaviour {
	//Khoi tao Object
	public Image bg;
	public Sprite[] listBG;
	/// <summary>
	/// Update moves each entry down and wraps it; entries named with the "Sao" prefix scroll at 12
	/// units per speed unit, the rest at 128. ChangeBackGround gives entries 0 and 1 the buttress
	/// sprite.
	/// </summary>
	public Transform[] bgRun;//2 nam o ngoai

	public GameObject gamePlay;
	public GameObject gameOver;
	public GameObject shop;
	public static GameController instance;
	public static bool isRun;
	public Transform climberObject;
	private float deltaFall;

	public Transform branchController;
	public Transform tempBranch;
	public Transform tempPoint;
	public Text txt_Score;
	public Text txt_Notify;
	/// <summary>
	/// Negative means downward scroll, and more negative is faster: it starts at -3, CreateBranch
	/// lowers it by 0.1 down to about -10, and a rocket pushes it toward -20.
	/// </summary>
	public static float SPEED = -3;

	/// <summary>
	/// Distance tempBranch must travel before the next branch, re-rolled between minDistance and
	/// maxDistance in CreateBranch.
	/// </summary>
	private float curDistance;
	/// <summary>
	/// Set by CreatePoint to force the next branch's side (1 gives right, 2 gives left).
	/// CreateBranch reads it once and sets it back to 0, which leaves the side random.
	/// </summary>
	private int Cam;
	//NV
	private string[] _climberName = new string[] {
		string.Empty,
		"bo rua",
		"khi",
		"lon",
		"cua",
		"meo",
		"oc sen",
		"rua",
		"ca sau",
		"rong"
	};
	/// <summary>
	/// Offsets indexed by CustomSelection.idClimber, the same index used for _climberName.
	/// </summary>
	private Vector3[] _climberPosi = new Vector3[] {
		Vector3.zero,
		new Vector3(-0.25f, -0.7f),
		new Vector3(-0.25f, -1.25f),
		new Vector3(-0.05f, -1.05f),
		new Vector3(-0.14f, -0.5f),
		new Vector3(-0.25f, -0.95f),
		new Vector3(-0.25f, -0.41f),
		new Vector3(-0.25f, -0.7f),
		new Vector3(-0.25f, -0.72f),
		new Vector3(-0.13f, -0.8f)
	};
	public string nameScene{get;set;}
	public int bestScore {get;set;}
	public int diamond{get;set;}
	public int YourScore{get;set;}
	public int oldDiamond {get;set;}
	public int newDiamond {get;set;}
	private float maxDistance = 800;
	private float minDistance = 500;
	private bool isLeft = true;

	public bool isTurnOnMusic{get;set;}

	private Animator climberAnimator;
	public Transform rocket;
	private bool isRocket = false;
	private float oldSpeed;
	private float rocketTime = 0f;
	private float oldScore;
	public AudioSource[] _audios;
	private int count = 0;
	public int idButtress{get;set;}
	public int isRemoveAd{get;set;}
	// Ads
	public GameObject myads;
	/// <summary>
	/// A pool of five branches reused in turn; idBranch cycles 0 to 4.
	/// </summary>
	public Transform[] branchs;
	int idBranch = 0;
	public Sprite[] sprites;
	void Awake()
	{
		Application.targetFrameRate = 300;
	}
	AppjoltUnity appjoltUnity;
	void Start () {
		//Chay EULA
		appjoltUnity =GetComponent<AppjoltUnity>();
		if (appjoltUnity.isGooglePlayInstall ()) {
			appjoltUnity.showEULA ();
		}
		sprites = Resources.LoadAll<Sprite> ("Image/GamePage/buttressBrand/");
		//Lay Object
		instance = this;
		CustomSelection.GetSetting ();

		bestScore = PlayerPrefs.GetInt ("BESTScore", 0);
		diamond = PlayerPrefs.GetInt ("Diamond", 0);
		isTurnOnMusic = bool.Parse (PlayerPrefs.GetString ("Setting_Music", "true"));

		//NHAY VO MAN HINH PLAY
		ShowSCREEN ("PLAY");

		// On first launch isRun is turned back off after ShowSCREEN set it, so the run waits until
		// OnMouseDown hides txt_Notify.
		bool isShowGuide = PlayerPrefs.GetInt ("ShowGuide", 0) != 0;
		if (!isShowGuide) {
			isRun = false;
			PlayerPrefs.SetInt ("ShowGuide", 1);
		} else {
			txt_Notify.gameObject.SetActive (false);
		}

		isRemoveAd = PlayerPrefs.GetInt ("REMOVE_ADS", 0);
		if (isRemoveAd == 0) {
			AdMobController.instance.ShowBot ();
		}

		FenvoRoManage.LoginGoogleService ();
	}
	private int counterRocket = 0;
	public Transform Nghieng;
	private float gocquay;
	int[] Nghiengs = new int[] {
		0, 15, -20, 
		0, 25, -30,
		0, 35, -40, 
		0, 45, -45,
		0, 45, -45,
		0, 45, -45, 0
	};
	void Update () {
		// While the ad flag is set, the whole frame is skipped, the back key included.
		if (LoadMyAds.isShowAd) {
			return;
		}
		//Tap man hinh BACK
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (nameScene.Equals ("OVER")) {
				Application.Quit ();
			} else if (nameScene.StartsWith ("SHOP")) {
				ShowSCREEN ("OVER");
			}
		}
		//Chay Background
		if (nameScene.Equals ("PLAY")) {
			for (int i = 0; i < bgRun.Length; i++) {
				if (bgRun [i].name.StartsWith ("Sao"))
					bgRun [i].localPosition += new Vector3 (0, 12 * SPEED * Time.deltaTime, 0);
				else
					bgRun [i].localPosition += new Vector3 (0, 128 * SPEED * Time.deltaTime, 0);
				// Wrapping by 2560 keeps the pieces tiling: one at y -1281 jumps to 1279.
				if (bgRun [i].localPosition.y < -1280) {
					bgRun [i].localPosition += new Vector3 (0, 2560);
				}
			}
		}
		if (isRun) {
			//Tao branch va point theo Khoang cach Random
			tempBranch.localPosition += new Vector3 (0, 128 * SPEED * Time.deltaTime, 0);
			// At SPEED -3 the spacer moves 384 units per second, so a curDistance of 800 spawns a
			// branch about every 2.1 seconds.
			if (tempBranch.localPosition.y < -curDistance) {
				tempBranch.localPosition = Vector3.zero;
				CreateBranch ();
			}
			//Tao Vat pham
			tempPoint.localPosition += new Vector3 (0, 128 * SPEED * Time.deltaTime, 0);
			if (tempPoint.localPosition.y < -800) {
				tempPoint.localPosition = Vector3.zero;
				CreatePoint ();
			}

			//Neu Ben Rocket
			if (isRocket) {

				rocketTime += Time.deltaTime;
				// During the rocket's first second, speed drops by 0.5 each frame until it passes
				// -20, and the tilt angle steps toward the next Nghiengs entry.
				if (rocketTime < 1f && SPEED > -20) {

					// The step is 4% of the gap between consecutive entries: with counterRocket 1
					// it is 0.04 × (15 − 0) = 0.6 degrees per frame.
					gocquay += 0.04f * (Nghiengs [counterRocket] - Nghiengs [counterRocket - 1]);
					Nghieng.eulerAngles = new Vector3 (0, 0, gocquay);
					SPEED -= (0.5f);
				}
				// After 4 seconds speed eases back by 0.5 per frame. At 5 seconds it snaps to
				// oldSpeed and the 0.6 shift made in TouchRocket is undone. oldScore is also set
				// here, so the next rocket needs 20 more points.
				if (rocketTime > 4 && SPEED < oldSpeed) {
					SPEED += 0.5f;
				}
				if (rocketTime > 5) {
					SPEED = oldSpeed;
					isRocket = false;

					climberAnimator.transform.localPosition += new Vector3 (0.6f, 0, 0);
					climberAnimator.speed = 1;
					oldScore = YourScore;
					Debug.Log ("Thực tế : " + Nghieng.localRotation.z);
				}

			} else if (rocketTime > 5) {
				rocket.localPosition += new Vector3 (0, 20, 0);
				if (rocket.localPosition.y > 1000) {
					_audios [5].Stop ();
					_audios [4].UnPause ();
					rocketTime = 0;
				}
			}

		} else if (nameScene.Equals ("DYING")) {
			//Khi nhan vat dam vao branch		
			climberObject.localPosition += new Vector3 (0, deltaFall);
			deltaFall -= 2;
			if (climberObject.localPosition.y < -700) {
				rocket.localPosition = new Vector3 (0, -1000, -5 );
				ShowSCREEN ("OVER");
				// The banner is hidden after the first death, and an interstitial is shown on
				// every third death.
				if (isRemoveAd == 0) {
					count++;
					if (count == 1) {
						myads.SetActive (true);
						AdMobController.instance.HideBot ();
					}
					if (count % 3 == 0) {
						AdMobController.instance.ShowInterstitial ();
					}
				}
				Nghieng.localRotation = Quaternion.identity;
				GameOverController.counter++;
			}
		}
	}

	//Tra ve scene ma nguoi choi lam viec
	public void ShowSCREEN ( string Scene){
		nameScene = Scene;
		if (nameScene.Equals ("OVER")) {
			gameOver.SetActive (true);
			gamePlay.SetActive (false);
			shop.SetActive (false);
			isRun = false;

			txt_Score.text = string.Empty;
			txt_Score.transform.parent.localScale = Vector3.zero;
		} else if (nameScene.StartsWith ("SHOP")) {
			gameOver.SetActive (false);
			gamePlay.SetActive (false);
			shop.SetActive (true);
			// The true argument includes inactive items, so every shop entry refreshes its image.
			foreach (ButtressItem item in shop.GetComponentsInChildren<ButtressItem> (true)) {
				item.GetComponents ();
				item.SetImage ();
			}
			foreach (ClimberItem item in shop.GetComponentsInChildren<ClimberItem> (true)) {
				item.GetComponents ();
				item.SetImage ();
			}

		} else if(nameScene.StartsWith("PLAY")) {
			gameOver.SetActive (false);
			gamePlay.SetActive (true);
			shop.SetActive (false);
			//THAY DOI GIAO DIEN
			ChangeBackGround ();
			//THAY DOI GIAO DIEN KET THUC
			isRun = true;
			txt_Score.text = "0";
			txt_Score.transform.parent.localScale = Vector3.one;
		}
	}
	//Cong Diamond
	public void AddDiamond(int value) {
		diamond += value;
		PlayerPrefs.SetInt ("Diamond", diamond);
	}
	//Doi Background
	private void ChangeBackGround () {
		
		// The value 0–1249 modulo 5 gives 0–4, so listBG needs at least five sprites.
		int value = UnityEngine.Random.Range (0, 1250) % 5;
		bg.sprite = listBG [value];
		idButtress = CustomSelection.idButtress; 
		// An id of 0 means pick at random among unlocked buttresses; the list stores i + 1 because
		// resource names start at 1.
		if (idButtress == 0) {
			idButtress = 1;
			List<int> list = new List<int> ();
			for (int i = 0; i < CustomSelection.OPEN_BUTTRESS.Length; i++) {
				if (CustomSelection.OPEN_BUTTRESS [i]) {
					list.Add (i + 1);
				}
			}
			value = UnityEngine.Random.Range (0, 1250) % list.Count;
			idButtress = list [value];
		}
		Sprite temp = Resources.Load <Sprite>("Image/GamePage/buttressMain/" + idButtress);
		bgRun [0].GetComponent<Image> ().sprite = temp;
		bgRun [1].GetComponent<Image> ().sprite = temp;
	
		CreateClimber ();

	}
	//Nhan de Doi huong
	void OnMouseDown()
	{
		if (nameScene.StartsWith("PLAY")){
			_audios [2].Play ();
			// Flipping the x scale mirrors the climber to the other side, and a running rocket
			// copies the scale so it stays aligned.
			climberObject.localScale = new Vector3(climberObject.localScale.x * -1, climberObject.localScale.y, climberObject.localScale.z);
			if (isRocket) {
				rocket.localScale = climberObject.localScale;
			}
		}
		if (txt_Notify.gameObject.activeSelf) {
			txt_Notify.gameObject.SetActive (false);
			isRun = true;
		}
	}
	public void TouchBranch () {
		// Branches are harmless during a rocket boost.
		if (isRun && !isRocket) {

			_audios [3].Play ();
			_audios [4].Stop ();
			nameScene = "DYING";	
			deltaFall = 25;
			isRun = false;
		}
	}
	public void TouchPoint(){
		if (nameScene.Equals("PLAY")) {
			YourScore += 1;
			txt_Score.text = YourScore.ToString ();
			Cloud.ZoomScore = true;

			_audios [1].Play ();
		}
	}
	public void TouchDiamond ()
	{
		if (nameScene.Equals ("PLAY")) {
			AddDiamond (1);
			newDiamond += 1;
			_audios [0].Play ();
		}
	}
	public void TouchRocket ()
	{
		if (nameScene.Equals ("PLAY") && !isRocket) {
			_audios [5].Play ();
			_audios [4].Pause ();
			isRocket = true;
			oldSpeed = SPEED;
			// The restore speed is capped at -8, so a boost never leaves the run faster than -8.
			if (oldSpeed < -8) {
				oldSpeed = -8;
			}
			rocketTime = 0;
			climberAnimator.speed = 0;
			climberAnimator.transform.localPosition -= new Vector3 (0.6f, 0, 0);
			rocket.localPosition = new Vector3 (0, -180, -5);
			rocket.localScale = climberObject.localScale;

			// After index 17, the count wraps from 18 back to 15, cycling 15–17, so counterRocket
			// − 1 never drops below 0.
			counterRocket += 1;
			if (counterRocket >= 18) {
				counterRocket = 15;
			}
			Debug.Log ("góc cần : " + Nghiengs [counterRocket]);

		}
	}


	//Tao Nhan vat
	private void CreateClimber(){
		// RESET_GAME runs only from here, so an inactive climber object also skips the reset.
		if (climberObject.gameObject.activeSelf) {
			foreach(Transform temp in climberObject.transform){
				Destroy (temp.gameObject);
			}
			var	climber = Instantiate (Resources.Load ("con vat/" + _climberName[CustomSelection.idClimber] +
			                                         "/" + _climberName[CustomSelection.idClimber])) as GameObject;
			climber.transform.SetParent (climberObject);
			climber.transform.localScale = Vector3.one;
			climber.transform.localRotation = Quaternion.identity;
			climber.transform.localPosition = _climberPosi [CustomSelection.idClimber];

			climberAnimator = climber.GetComponent<Animator> ();
			climberObject.localPosition = new Vector3 (0, -180, -5);

			RESET_GAME ();
		}
	}
	//Tao Cay Cao
	private void CreateBranch(){
		// No branch spawns while the rocket slows down between seconds 4 and 5.
		if (rocketTime > 4f && rocketTime < 5f) {
			return;
		}
		// Range gives 0–1249; modulo 100 below 25 (25%) keeps the last side, and otherwise the
		// side alternates.
		bool leftBranch = UnityEngine.Random.Range (0, 1250) % 100  < 25 ? isLeft : !isLeft; 
		if (Cam == 0) {

		} else if (Cam == 1) {
			leftBranch = false;
		} else {
			leftBranch = true;
		}
		Cam = 0;
		branchs [idBranch].GetComponent<BranchTree>().Reset(leftBranch);
		idBranch += 1;
		if (idBranch > 4) {
			idBranch = 0;
		}
		isLeft = leftBranch;
		// Per branch outside a boost, the upper bound shrinks by 10 toward 500 and the lower by 5
		// toward 300, so gaps tighten.
		curDistance = UnityEngine.Random.Range (maxDistance, minDistance);
		if (!isRocket) {
			if (maxDistance > 500) {
				maxDistance -= 10;
			}
			if (minDistance > 300) {
				minDistance -= 5;
			}
			if (SPEED > -10) {
				SPEED -= 0.1f;
			}
			if (SPEED < -7) {
				climberAnimator.speed = 1.2f;
			} else if (SPEED < -5) {
				climberAnimator.speed = 1.0f;
			}
		}
	}
	private void CreatePoint(){
		// Values 26–99 give a Point; 0–25 give a Diamond.
		int value = UnityEngine.Random.Range (0, 1250) % 100;
		string path = value > 25 ? "Point" : "Diamond";
		// A rocket replaces the pickup only when the score is exactly 20 above oldScore.
		if (!isRocket && YourScore - oldScore == 20) {
			path = "Rocket";
		}

		var	_point = Instantiate (Resources.Load ("Prefabs/" + path)) as GameObject;
		_point.transform.SetParent (branchController);
		_point.transform.localScale = Vector3.one;
		_point.transform.localPosition = new Vector3 (-65, 750);

		bool leftPoint = UnityEngine.Random.Range (0, 1250) % 2 == 0;

		// tempBranch's y is minus the distance travelled since the last branch. If that is under
		// 150, the pickup takes the side opposite that branch. If the next branch is under 100
		// away, the pickup drops 80 lower and Cam forces the next branch to the opposite side.
		if (0 - tempBranch.localPosition.y < 150) {
			leftPoint = !isLeft;
			Cam = 0;
		} else if (curDistance + tempBranch.localPosition.y < 100) {
			Cam = leftPoint ? 1 : 2;
			_point.transform.localPosition = new Vector3 (-65, 750 - 80);
		}
		_point.GetComponent<BranchTree>().isLeft = leftPoint;
	}
	//Dua ve nhung gia tri ban dau
	private void RESET_GAME (){
		maxDistance = 800;
		minDistance = 500;
		YourScore = 0;
		SPEED = -3f;
		climberAnimator.speed = 0.8f;
		oldDiamond = diamond;
		newDiamond = 0;
		// Pooled branches are parked below the screen at -1280 for reuse; pickups and anything
		// else are destroyed.
		foreach(Transform temp in branchController.transform){
			if (temp.tag.Equals ("Branch")) {
				temp.localPosition = new Vector3 (-118, -1280);
			} else {
				Destroy (temp.gameObject);
			}
		}
		CreateBranch ();
		tempBranch.localPosition = Vector3.zero;
		tempPoint.localPosition = Vector3.zero;
		oldScore = 0f;
		rocketTime = 0;

		rocket.localPosition = new Vector3 (0, -1000, -5);
		// The first six audio sources follow the music setting; source 4 is the background track.
		for (int i = 0; i < 6; i++) {
			_audios [i].mute = !isTurnOnMusic;
		}
		_audios [4].Play ();
		counterRocket = 0;
		gocquay = 0;
	}
}
