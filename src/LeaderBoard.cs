/*
 * Reports scores to the platform leaderboard and opens it through Unity's Social API; sign-in and
 * each report only log their outcome.
 */
using UnityEngine;

public class LeaderBoard
{
	static string idLeaderBoard = "YOUR_LEADERBOARD_ID";

	public static void LogIn ()
	{
		Social.localUser.Authenticate (success => Debug.Log ("Login : " + success));
	}

	public static void OnAddScoreToLeaderBoard (int score)
	{
		Social.ReportScore (score, idLeaderBoard, success => Debug.Log ("Score " + score + " reported : " + success));
	}

	public static void OnShowLeaderBoard ()
	{
		Social.ShowLeaderboardUI ();
	}
}
