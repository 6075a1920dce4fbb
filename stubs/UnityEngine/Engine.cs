// The part of the engine stand-in that runs the scripts as Unity would: the scene's objects, the
// life cycle called by reflection (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable,
// OnDestroy), coroutines, delayed Destroy and visibility messages. The host (the example, the
// tests) calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		static List<GameObject> objects = new List<GameObject>();
		static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool buildingPrefab;

		internal static void Register(GameObject go, bool newObject) { objects.Add(go); }

		internal static IEnumerable<GameObject> Objects() {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed) yield return go;
			}
		}

		internal static void Awaken(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(c, "Awake");
			if (b.enabled && !b.destroyed) Call(c, "OnEnable");
		}

		/// <summary>Runs Awake and OnEnable on every component of a freshly instantiated hierarchy.</summary>
		internal static void Activate(GameObject root) {
			List<Component> all = new List<Component>();
			Gather(root, all);
			foreach (Component c in all) {
				if (!c.destroyed) Awaken(c);
			}
		}

		static void Gather(GameObject go, List<Component> all) {
			if (!go.activeSelf) return;
			all.AddRange(go.components);
			foreach (Transform child in go.transform.children) Gather(child.gameObject, all);
		}

		/// <summary>Calls a method by name, private ones included, as Unity calls its messages.</summary>
		internal static object Call(Component c, string name, object arg = null) {
			MethodInfo m = Find(c.GetType(), name, arg);
			if (m == null) return null;
			object result;
			try {
				result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				// Unity logs an exception thrown by a script message and goes on with the frame;
				// here the exception leaves Call, and so Step, with its original stack trace.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			return result;
		}

		static MethodInfo Find(Type type, string name, object arg) {
			string key = type.FullName + "." + name + "/" + (arg == null ? "" : arg.GetType().FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg))) {
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static void ScheduleDestroy(Object obj, float when) {
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static bool Runs(Behaviour b) {
			return b != null && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static List<Behaviour> Behaviours() {
			List<Behaviour> all = new List<Behaviour>();
			foreach (GameObject go in Objects()) {
				foreach (Component c in go.components) {
					if (c is Behaviour) all.Add((Behaviour)c);
				}
			}
			return all;
		}

		/// <summary>Runs one frame of dt real seconds (game time advances by dt * Time.timeScale).</summary>
		public static void Step(float dt) {
			Time.Advance(dt);

			foreach (Behaviour b in Behaviours()) {
				if (Runs(b) && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			// FixedUpdate and the physics step run once per frame with the whole frame's delta,
			// not in Unity's fixed steps that can run several times or not at all in one frame; a
			// frame with no game time, as at time scale 0, skips both, as in Unity.
			if (Time.deltaTime > 0) {
				foreach (Behaviour b in Behaviours()) {
					if (Runs(b) && b.started) Call(b, "FixedUpdate");
				}
				Physics2D.Simulate(Time.deltaTime);
			}
			foreach (Behaviour b in Behaviours()) {
				if (Runs(b) && b.started) Call(b, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready) c.MoveNext();
			}
			coroutines.RemoveAll(c => c.done);

			UpdateVisibility();
			Input.EndFrame();
			ProcessDestroys(false);
		}

		static void UpdateVisibility() {
			// Only Camera.main decides visibility here, while Unity counts a renderer as visible
			// to any camera.
			Camera cam = Camera.main;
			foreach (GameObject go in Objects()) {
				Renderer r = go.renderer;
				if (r == null || !go.activeInHierarchy) continue;
				bool visible = cam != null && r.enabled && cam.Sees(go.transform.position, 1);
				if (visible == r.isVisible) continue;
				r.isVisible = visible;
				go.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		static void ProcessDestroys(bool all) {
			List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => all || p.Value <= Time.time);
			pendingDestroys.RemoveAll(p => all || p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is Transform) {
					DestroyNow(c.gameObject);
					return;
				}
				Retire(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Retire(c);
			go.transform.SetParentLocal(null);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Retire(Component c) {
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken && c.gameObject.inScene) {
				if (b.enabled) Call(c, "OnDisable");
				Call(c, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>Destroys every object (OnDestroy runs), clears events and starts game time anew.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) ScheduleDestroy(go, 0);
			}
			ProcessDestroys(true);
			objects.Clear();
			coroutines.Clear();
			Messenger.Cleanup();
			Time.Reset();
			Input.EndFrame();
		}
	}
}
