// Stand-in for UnityEngine.Object: names, instance ids, Unity's null rules for destroyed objects,
// Instantiate (a whole hierarchy, with references inside it pointing into the clone) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		static int nextId = 1;
		readonly int instanceId = nextId++;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode() { return instanceId; }
		/// <summary>
		/// Gives only the name, where Unity's ToString appends the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) {
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Only GameObjects and components can be cloned here; any other Object throws, though
			// Unity clones other Object types too.
			if (source == null) throw new ArgumentException("Instantiate: the object to clone is null");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			Engine.Activate(clone);
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name, true);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) CloneHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		// Copies what Unity would serialize: public and [SerializeField] fields of game scripts and
		// the state of the stand-in components. Events and other delegates are not copied.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool inEngine = t.Assembly == typeof(Object).Assembly;
					if (!f.IsPublic && !inEngine && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
			}
		}

		static object CloneValue(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array) {
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CloneValue(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(CloneValue(item, map));
				return list;
			}
			// Any other object, such as an instance of a plain serializable class, is shared by
			// reference between original and clone, whereas Unity's serialization gives the clone
			// its own copy.
			return value;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t) {
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
