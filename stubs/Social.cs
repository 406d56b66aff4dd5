// Stand-in for Unity's Social API: sign-in succeeds, reported scores are kept, the board logs them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class LocalUser
	{
		public void Authenticate (Action<bool> callback)
		{
			callback (true);
		}
	}

	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser ();
		static readonly List<string> scores = new List<string> ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			scores.Add (board + " " + score);
			callback (true);
		}

		public static void ShowLeaderboardUI ()
		{
			Debug.Log ("Leaderboard: " + string.Join (", ", scores.DefaultIfEmpty ("no scores")));
		}
	}
}
