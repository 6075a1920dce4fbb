// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the owner object, component
// look-ups, the Unity 4 shortcuts, enabled (OnEnable/OnDisable) and coroutines.
using System;
using System.Collections;

namespace UnityEngine {

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				// Unlike Unity, the object's active state is not checked here, so OnEnable can run
				// on an inactive object.
				if (awoken && gameObject.inScene && !destroyed) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.MoveNext();
			return c;
		}
	}

	/// <summary>A running coroutine; the engine resumes it after Update once its wait is over.</summary>
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		IEnumerator routine;
		float resumeTime;
		int resumeFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready { get { return Time.frameCount >= resumeFrame && Time.time >= resumeTime; } }

		internal void MoveNext() {
			if (done) return;
			if (!routine.MoveNext()) {
				done = true;
				return;
			}
			resumeFrame = Time.frameCount + 1;
			// Only WaitForSeconds waits for time; any other yield resumes next frame, though Unity
			// waits out a yielded Coroutine.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeTime = wait != null ? Time.time + wait.seconds : 0;
		}
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
