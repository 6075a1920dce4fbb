// Stand-in for UnityEngine.GameObject: components, tags, layers, active state, Find by name or
// "a/b/c" path, the Unity 4 component shortcuts and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		string objectName;

		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool cloning) {
			objectName = name;
			Attach(new Transform());
			inScene = !Engine.buildingPrefab;
			if (inScene) Engine.Register(this, !cloning);
		}

		public override string name { get { return objectName; } set { objectName = value; } }

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Activating an object awakes the components that were added while it was inactive.</summary>
		public void SetActive(bool value) {
			// Unlike Unity, deactivating calls no OnDisable, and reactivating calls OnEnable only
			// on components that were never awoken before.
			activeSelf = value;
			if (value && inScene && activeInHierarchy) Engine.Activate(this);
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (inScene && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (!c.destroyed && c is T) found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) {
			if (!go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// Calls the named method on every component of this object that has one, as Unity's
		/// SendMessage does (disabled scripts included).
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			// A name that no component has is ignored silently, while Unity by default logs an
			// error for a message with no receiver.
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed) Engine.Call(c, methodName, value);
			}
		}

		/// <summary>
		/// Finds a live object in the scene by name, or by a "root/child/grandchild" path.
		/// </summary>
		public static GameObject Find(string name) {
			string[] parts = name.Trim('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.Objects()) {
				if (!go.activeInHierarchy || go.name != parts[0]) continue;
				if (parts.Length == 1) return go;
				if (go.transform.parent != null) continue;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[all.Length - 1] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.Objects()) {
				// A tag that was never defined simply matches nothing here, whereas Unity throws
				// for a tag missing from its tag list.
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			}
			return found.ToArray();
		}
	}
}
