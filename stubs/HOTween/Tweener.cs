// Small working stand-in for the HOTween tween plug-in, written from the game's calls.
// Tweener (one HOTween.To call), Sequence (tweens and intervals played in order) and their base.
// Values tweened: float (end value may be any number), Vector2, Vector3, Color and Quaternion.
// Rotations are tweened on Euler angles, as HOTween does, so relative turns may pass 360
// degrees (a relative end of (0,0,-360) is one full turn); absolute rotations take the
// shortest way per axis.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponent
	{
		public int intId = -1;
		internal bool isKilled, isComplete;
		internal bool autoKillOnComplete = true;
		internal UpdateType updateType = UpdateType.Update;

		// Advances by dt seconds; returns true once complete (or killed), leaving in dt the time
		// it did not use.
		internal abstract bool Step(ref float dt);
		internal abstract bool IsTweening(object p_target);
		internal abstract bool IsTweening(int p_intId);
	}

	public class Tweener : ABSTweenComponent
	{
		class TweenProp
		{
			internal string name;
			internal PropertyInfo property;
			internal FieldInfo field;
			internal Type type;
			internal float[] start, change;

			internal object Get(object o) { return property != null ? property.GetValue(o, null) : field.GetValue(o); }
			internal void Set(object o, object v) { if (property != null) property.SetValue(o, v, null); else field.SetValue(o, v); }
		}

		internal readonly object target;
		readonly float duration;
		internal readonly int loops;
		readonly LoopType loopType;
		readonly TweenDelegate.EaseFunc ease;
		readonly float overshootOrAmplitude;
		readonly TweenParms parms;
		readonly List<TweenProp> props = new List<TweenProp>();
		float delayLeft;
		bool started;
		double elapsed;

		internal Tweener(object p_target, float p_duration, TweenParms p_parms)
		{
			target = p_target;
			duration = p_duration;
			parms = p_parms;
			loops = p_parms.loops == 0 ? 1 : p_parms.loops;
			loopType = p_parms.loopType;
			ease = EaseLookup.Get(p_parms.easeType);
			overshootOrAmplitude = float.IsNaN(p_parms.overshootOrAmplitude) ? HOTween.defEaseOvershootOrAmplitude : p_parms.overshootOrAmplitude;
			delayLeft = p_parms.delay;
			autoKillOnComplete = p_parms.autoKill;
			updateType = p_parms.updateType;
		}

		bool TargetDestroyed()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return target == null || (!ReferenceEquals(o, null) && o == null);
		}

		internal override bool Step(ref float dt)
		{
			if (isKilled || isComplete) return true;
			if (TargetDestroyed()) { isKilled = true; return true; }
			if (delayLeft > 0) {
				delayLeft -= dt;
				if (delayLeft > 0) { dt = 0; return false; }
				dt = -delayLeft;
				delayLeft = 0;
			}
			if (!started) { started = true; Startup(); }

			elapsed += dt;
			dt = 0;
			int loop;
			float u;
			bool done = duration <= 0 || (loops > 0 && elapsed >= (double)duration * loops);
			if (done) {
				loop = Math.Max(loops, 1) - 1;
				u = 1;
				if (duration > 0) dt = (float)(elapsed - (double)duration * loops);
			} else {
				loop = (int)Math.Floor(elapsed / duration);
				u = (float)((elapsed - (double)loop * duration) / duration);
			}
			Apply(loop, u);

			if (done) isComplete = true;
			if (parms.onUpdate != null) parms.onUpdate();
			if (parms.onUpdateWParms != null) parms.onUpdateWParms(new TweenEvent(parms.onUpdateParms));
			if (done) {
				if (parms.onComplete != null) parms.onComplete();
				if (parms.onCompleteWParms != null) parms.onCompleteWParms(new TweenEvent(parms.onCompleteParms));
			}
			return done;
		}

		void Startup()
		{
			Type t = target.GetType();
			foreach (TweenParms.PropSpec spec in parms.props) {
				TweenProp p = new TweenProp { name = spec.name };
				p.property = t.GetProperty(spec.name, BindingFlags.Public | BindingFlags.Instance);
				if (p.property != null && p.property.CanRead && p.property.CanWrite) p.type = p.property.PropertyType;
				else {
					p.property = null;
					p.field = t.GetField(spec.name, BindingFlags.Public | BindingFlags.Instance);
					if (p.field != null) p.type = p.field.FieldType;
				}
				if (p.type == null || !CanTween(p.type)) {
					Debug.Log("HOTween warning: " + t.Name + " has no public tweenable field or property named \"" + spec.name + "\"");
					continue;
				}
				p.start = Pack(p.Get(target), p.type);
				float[] end = Pack(spec.endValue, p.type);
				p.change = new float[end.Length];
				for (int i = 0; i < end.Length; i++) {
					if (spec.relative) p.change[i] = end[i];
					else if (p.type == typeof(Quaternion)) p.change[i] = Mathf.Repeat(end[i] - p.start[i] + 180f, 360f) - 180f;
					else p.change[i] = end[i] - p.start[i];
				}
				props.Add(p);
			}
		}

		void Apply(int p_loop, float u)
		{
			float f;
			bool back = (p_loop & 1) == 1;
			if (back && loopType == LoopType.Yoyo) f = Eased(1 - u);
			else if (back && loopType == LoopType.YoyoInverse) f = 1 - Eased(u);
			else f = Eased(u);
			if (loopType == LoopType.Incremental) f += p_loop;
			foreach (TweenProp p in props) {
				float[] c = new float[p.start.Length];
				for (int i = 0; i < c.Length; i++) c[i] = p.start[i] + p.change[i] * f;
				p.Set(target, Unpack(c, p.type));
			}
		}

		float Eased(float u) { return ease(u, 0, 1, 1, overshootOrAmplitude); }

		/// <summary>
		/// Only float, Vector2, Vector3, Color and Quaternion members are tweened here; others are
		/// logged and skipped, whereas HOTween also tweens types such as int, Vector4, Rect and
		/// string through its plug-ins.
		/// </summary>
		static bool CanTween(Type t)
		{
			return t == typeof(float) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion);
		}

		// Values as float components; a Quaternion as its Euler angles.
		static float[] Pack(object v, Type t)
		{
			if (t == typeof(float)) return new float[] { Convert.ToSingle(v) };
			if (v is Vector2) { Vector2 v2 = (Vector2)v; return t == typeof(Vector2) ? new float[] { v2.x, v2.y } : new float[] { v2.x, v2.y, 0 }; }
			if (v is Quaternion) v = ((Quaternion)v).eulerAngles;
			if (v is Vector3) { Vector3 v3 = (Vector3)v; return t == typeof(Vector2) ? new float[] { v3.x, v3.y } : new float[] { v3.x, v3.y, v3.z }; }
			if (v is Color) { Color c = (Color)v; return new float[] { c.r, c.g, c.b, c.a }; }
			throw new ArgumentException("HOTween: can't tween a " + t.Name + " to a " + (v == null ? "null" : v.GetType().Name));
		}

		static object Unpack(float[] c, Type t)
		{
			if (t == typeof(float)) return c[0];
			if (t == typeof(Vector2)) return new Vector2(c[0], c[1]);
			if (t == typeof(Vector3)) return new Vector3(c[0], c[1], c[2]);
			if (t == typeof(Quaternion)) return Quaternion.Euler(c[0], c[1], c[2]);
			return new Color(c[0], c[1], c[2], c[3]);
		}

		internal override bool IsTweening(object p_target) { return !isKilled && !isComplete && target == p_target; }
		internal override bool IsTweening(int p_intId) { return !isKilled && !isComplete && intId == p_intId; }
	}

	public class Sequence : ABSTweenComponent
	{
		// Either a tween or, with tween null, an interval.
		class Item
		{
			internal ABSTweenComponent tween;
			internal float interval;
		}

		readonly List<Item> items = new List<Item>();
		int index;
		float intervalElapsed;
		bool playing;

		public Sequence() { }

		// The tween stops running on its own and plays in order inside the sequence.
		public void Append(ABSTweenComponent p_twMember)
		{
			HOTween.Unregister(p_twMember);
			items.Add(new Item { tween = p_twMember });
		}

		public void AppendInterval(float p_duration) { items.Add(new Item { interval = p_duration }); }

		public void Play()
		{
			if (playing) return;
			playing = true;
			HOTween.Register(this);
		}

		internal override bool Step(ref float dt)
		{
			while (index < items.Count) {
				if (isKilled) return true;
				Item it = items[index];
				if (it.tween == null) {
					float left = it.interval - intervalElapsed;
					if (dt < left) { intervalElapsed += dt; dt = 0; return false; }
					dt -= left;
					intervalElapsed = 0;
				} else if (!it.tween.Step(ref dt)) {
					return false;
				}
				index++;
			}
			isComplete = true;
			return true;
		}

		internal int KillTweensOf(object p_target)
		{
			int count = 0;
			foreach (Item it in items) {
				Tweener t = it.tween as Tweener;
				if (t != null && t.IsTweening(p_target)) { t.isKilled = true; count++; }
				else if (it.tween is Sequence) count += ((Sequence)it.tween).KillTweensOf(p_target);
			}
			return count;
		}

		internal int KillTweensWithId(int p_intId)
		{
			int count = 0;
			foreach (Item it in items) {
				if (it.tween == null) continue;
				if (it.tween.IsTweening(p_intId)) { it.tween.isKilled = true; count++; }
				else if (it.tween is Sequence) count += ((Sequence)it.tween).KillTweensWithId(p_intId);
			}
			return count;
		}

		internal override bool IsTweening(object p_target)
		{
			if (isKilled || isComplete) return false;
			foreach (Item it in items) if (it.tween != null && it.tween.IsTweening(p_target)) return true;
			return false;
		}

		internal override bool IsTweening(int p_intId)
		{
			if (isKilled || isComplete) return false;
			if (intId == p_intId) return true;
			foreach (Item it in items) if (it.tween != null && it.tween.IsTweening(p_intId)) return true;
			return false;
		}
	}
}
