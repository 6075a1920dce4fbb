// The start: builds a scene (see Scenes) and plays it from commands on standard input, one a line:
//   wait <seconds>              run the game for that long (60 frames a second)
//   down|move|up <x> <y>        mouse press, move or release at a world point
//   key <KeyCode>               a key press, e.g. key Escape
//   click <path>                tap an object found by name or "a/b/c" path
//   place <prefab> <x> <y>      put a copy of a Resources prefab at a world point
//   show <screen>               show a screen by name through the ScreenManager
//   pause                       pause the level behind a dark overlay (the pause button's part)
// What the game logs and shows is printed; lines starting with # are ignored.
using System;
using System.Globalization;
using UnityEngine;

public class Program {
	public static int Main(string[] args) {
		string scene = args.Length > 0 ? args[0] : "level";
		string level = args.Length > 1 ? args[1] : (scene == "store" ? "maze_01" : "score_01");
		// A seed makes a run repeatable.
		if (args.Length > 2) UnityEngine.Random.InitState(int.Parse(args[2]));
		if (scene == "level") {
			Scenes.Level(level);
		} else if (scene == "store") {
			Scenes.Store(level);
		} else if (scene == "worldselect") {
			Scenes.WorldSelect();
		} else {
			Console.WriteLine("usage: Example level <levelName> [seed] | store [levelName] [seed] | worldselect");
			return 2;
		}
		Host host = new Host();
		string line;
		while ((line = Console.ReadLine()) != null) host.Execute(line);
		return 0;
	}
}

/// <summary>Does the player's and the engine's part: input, frames and what a player would see.</summary>
public class Host {
	public const float Frame = 1 / 60f;
	string trajectory = "hidden";
	int knights, cannonballs;

	public void Execute(string line) {
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		switch (words[0]) {
			case "wait":
				Wait(Number(words[1]));
				break;
			case "down":
			case "move":
			case "up":
				Input.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(Number(words[1]), Number(words[2]), 0)));
				if (words[0] == "down") Input.PressMouse();
				if (words[0] == "up") Input.ReleaseMouse();
				Wait(Frame);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Wait(Frame);
				break;
			case "click":
				Click(words[1]);
				break;
			case "place":
				GameObject placed = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(words[1]));
				placed.transform.position = new Vector3(Number(words[2]), Number(words[3]), 0);
				break;
			case "show":
				GameObject.Find("ScreenManager").GetComponent<ScreenManager>().StartCoroutine(
					GameObject.Find("ScreenManager").GetComponent<ScreenManager>().ShowScreen(words[1]));
				break;
			case "pause":
				LevelManager.current.ShowOverlay(true);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	/// <summary>A tap: the UI item's events, or OnMouseDown for a plain collider button.</summary>
	public void Click(string path) {
		GameObject target = GameObject.Find(path);
		if (target == null) {
			Console.WriteLine("nothing at " + path);
			return;
		}
		tk2dUIItem item = target.GetComponent<tk2dUIItem>();
		if (item != null) {
			item.Click();
		} else {
			target.SendMessage("OnMouseDown");
		}
		Wait(Frame);
	}

	public void Wait(float seconds) {
		for (float t = 0; t < seconds - 0.0001f; t += Frame) {
			Engine.Step(Frame);
			ShowTrajectory();
			ShowCount("knights in the air", "Knight", ref knights);
			ShowCount("cannonballs", "Cannonball", ref cannonballs);
		}
	}

	// The aiming line is drawn, not logged, so the host says what it shows.
	void ShowTrajectory() {
		GameObject shots = GameObject.Find("ShotController");
		LineRenderer line = shots != null ? shots.GetComponent<LineRenderer>() : null;
		int points = line != null && line.enabled ? line.vertexCount : 0;
		string shown = points > 0 ? points + " points, from " + line.GetPosition(0) + " to " + line.GetPosition(points - 1) : "hidden";
		if (shown == trajectory) return;
		trajectory = shown;
		Console.WriteLine("[trajectory] " + shown);
	}

	void ShowCount(string what, string tag, ref int shown) {
		int count = GameObject.FindGameObjectsWithTag(tag).Length;
		if (count == shown) return;
		shown = count;
		Console.WriteLine("[" + what + "] " + count);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
