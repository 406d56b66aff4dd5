using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	StringWriter log = new StringWriter ();

	// Starts the game from the example's scene with fresh PlayerPrefs; before runs ahead of Start.
	Scene Start (Action before = null)
	{
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "TreeClimberTests", Guid.NewGuid ().ToString ());
		Console.SetOut (log);
		Scene s = Scene.Build ();
		before?.Invoke ();
		s.Frame ();
		return s;
	}

	[Fact]
	public void StartShowsPlayScreen ()
	{
		Scene s = Start ();
		Assert.Equal ("PLAY", s.game.nameScene);
		Assert.True (s.game.gamePlay.activeSelf);
		Assert.Contains ("Login : True", log.ToString ());
	}
}
