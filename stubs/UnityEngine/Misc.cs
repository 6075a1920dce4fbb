// Stand-in for the small engine services the game calls: Renderer (enabled, visibility),
// ParticleSystem (Play/Stop), LineRenderer (its points readable by the host), TextAsset,
// PlayerPrefs (in memory), Debug (prints), and Application.LoadLevel (prints and records the scene
// name; scenes are not part of this project).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled = true;
		public bool isVisible { get; internal set; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class LineRenderer : Renderer {
		List<Vector3> points = new List<Vector3>();

		public int vertexCount { get { return points.Count; } }

		public void SetVertexCount(int count) {
			while (points.Count < count) points.Add(Vector3.zero);
			if (points.Count > count) points.RemoveRange(count, points.Count - count);
		}

		public void SetPosition(int index, Vector3 position) { points[index] = position; }

		public Vector3 GetPosition(int index) { return points[index]; }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug {
		/// <summary>Where the log goes; the console unless the host points it elsewhere.</summary>
		public static Action<string> sink = Console.WriteLine;
		/// <summary>The host plays the game as a release build.</summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { sink(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { sink("ERROR: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { sink("line " + start + " to " + end); }
	}

	public static class Application {
		public static string loadedLevelName { get; private set; }

		public static void LoadLevel(string name) {
			loadedLevelName = name;
			Debug.Log("[scene] load " + name);
		}
	}
}
