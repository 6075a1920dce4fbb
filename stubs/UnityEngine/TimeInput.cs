// Stand-in for UnityEngine.Time, Input (fed by the host), Camera (orthographic; the view runs from
// x = -w/2 to w/2 and y = 0 to h, as tk2dCamera reports) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Time {
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt) {
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void Reset() {
			time = deltaTime = timeSinceLevelLoad = 0;
			timeScale = 1;
		}
	}

	public enum KeyCode { None, Escape, Space, Return }

	public static class Input {
		static bool held, pressed, released;
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>Mouse position in screen pixels.</summary>
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && released; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// Host side: what the player does before the next frame.
		public static void MoveMouse(Vector3 screenPosition) { mousePosition = screenPosition; }
		public static void PressMouse() { held = true; pressed = true; }
		public static void ReleaseMouse() { held = false; released = true; }
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		internal static void EndFrame() {
			pressed = released = false;
			keysDown.Clear();
		}
	}

	public class Camera : Behaviour {
		/// <summary>Half the view height in world units.</summary>
		public float orthographicSize = 7.5f;
		public float pixelWidth = 1024;
		public float pixelHeight = 768;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.Objects()) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.tag == "MainCamera" && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		/// <summary>The world rectangle the camera shows.</summary>
		public Rect view {
			get {
				float h = 2 * orthographicSize, w = h * pixelWidth / pixelHeight;
				Vector3 p = transform.position;
				return new Rect(p.x - w / 2, p.y - h / 2, w, h);
			}
		}

		internal bool Sees(Vector3 p, float margin) {
			Rect v = view;
			return p.x > v.xMin - margin && p.x < v.xMax + margin && p.y > v.yMin - margin && p.y < v.yMax + margin;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Rect v = view;
			return new Vector3((p.x - v.x) / v.width * pixelWidth, (p.y - v.y) / v.height * pixelHeight, 0);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p) {
			Rect v = view;
			return new Vector3(v.x + p.x * v.width, v.y + p.y * v.height, p.z);
		}
	}
}
