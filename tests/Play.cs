// Test helper: starts a scene of the example the way the program does, with a fresh player save and
// a fixed random seed, and keeps what the game logs.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play {
	public readonly Host host = new Host();
	public readonly List<string> log = new List<string>();

	Play() {
		PlayerPrefs.DeleteAll();
		LevelStats.consecutiveWins = 0;
		LevelStats.consecutiveLoses = 0;
		UnityEngine.Random.InitState(7);
		Debug.sink = log.Add;
	}

	public static Play Level(string levelName) {
		Play play = new Play();
		Scenes.Level(levelName);
		return play;
	}

	public static Play Store(string levelName = "maze_01") {
		Play play = new Play();
		Scenes.Store(levelName);
		return play;
	}

	public static Play WorldSelect() {
		Play play = new Play();
		Scenes.WorldSelect();
		return play;
	}

	/// <summary>Runs input commands, as the example reads them, one a line.</summary>
	public Play Do(params string[] commands) {
		foreach (string command in commands) host.Execute(command);
		return this;
	}

	public bool Logged(string text) {
		return log.Exists(line => line.Contains(text));
	}

	public int Count(string text) {
		return log.FindAll(line => line.Contains(text)).Count;
	}
}
