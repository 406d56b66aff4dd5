/*
 * Static helpers for the store page, the leaderboard, Vungle ads and Android sharing. ShareGame is
 * a coroutine: it waits for the end of the frame and builds an ACTION_SEND intent with the
 * subject, title and text. It attaches the image as a PNG when one is given, then starts the
 * intent from Unity's current activity.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class FenvoRoManage
{
	#region buttons
	//action here

	public static void VoteMe (string id)	
	{
		Application.OpenURL ("market://details?id=" + id);
	}

	public static void ShowRank ()
	{
		Debug.Log ("Show Rank");
		LeaderBoard.OnShowLeaderBoard ();
	}

	public static void SubmitScore (int val)
	{
		Debug.Log ("Submit Score");
		LeaderBoard.OnAddScoreToLeaderBoard (val);

	}

	public static void LoginGoogleService ()
	{
		Debug.Log ("Login google service");
		LeaderBoard.LogIn ();
	}

	public static void WatchVungle (bool isSound)
	{
		VungleAndroid.setSoundEnabled (isSound);
		VungleAndroid.playAd (false, string.Empty);
	}

	public static IEnumerator ShareGame (Texture2D MyImage, string title, string subject, string text)
	{
		// The share runs only after the current frame has finished rendering.
		yield return new WaitForEndOfFrame ();

		Debug.Log ("Share game");
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));

		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TITLE"), title);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), text);

		if (MyImage == null) {
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		} else {
			intentObject.Call<AndroidJavaObject> ("setType", "image/*");

			byte[] bytes = MyImage.EncodeToPNG ();
			string path = Application.persistentDataPath + "/MyImage.png";
			File.WriteAllBytes (path, bytes);

			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", path);
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("fromFile", fileObject);

			bool fileExist = fileObject.Call<bool> ("exists");
			Debug.Log ("File exist : " + fileExist);

			// The stream extra is attached only when the written file is found, so a failed write
			// still shares the text fields.
			if (fileExist) {
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
			}
		}


		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);


	}

	#endregion
}
