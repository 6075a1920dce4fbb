// Small working stand-in for the HOTween tween plug-in, written from the game's calls.
// Entry point (To, Kill, Complete, IsTweening), the enums the game names, TweenEvent, and the hidden
// "HOTween" GameObject whose Update advances every registered tween.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	// Only the eases the game names, plus EaseOutQuad, HOTween's default ease.
	public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseOutQuad, EaseInQuart, EaseOutQuart, EaseInQuint, EaseOutQuint, EaseInBack, EaseOutBack }

	// Yoyo and YoyoInverse count each leg as one loop; YoyoInverse mirrors the ease on the way back.
	public enum LoopType { Restart, Yoyo, YoyoInverse, Incremental }

	// Update advances on Time.deltaTime, TimeScaleIndependentUpdate on Time.unscaledDeltaTime.
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public class TweenEvent
	{
		public readonly object[] parms;
		internal TweenEvent(object[] p_parms) { parms = p_parms; }
	}

	public static class HOTween
	{
		public static float defEaseOvershootOrAmplitude = 1.70158f;

		static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static HOTweenUpdater updater;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener t = new Tweener(p_target, p_duration, p_parms);
			Register(t);
			return t;
		}

		// Kills every tween on the target (also the ones appended to a sequence); returns how many.
		public static int Kill(object p_target)
		{
			int count = 0;
			foreach (ABSTweenComponent c in tweens.ToArray()) {
				Tweener t = c as Tweener;
				if (t != null) {
					if (t.target == p_target) { Remove(t); count++; }
				} else {
					count += ((Sequence)c).KillTweensOf(p_target);
				}
			}
			return count;
		}

		// Kills every tween and sequence whose intId is p_intId; returns how many.
		public static int Kill(int p_intId)
		{
			int count = 0;
			foreach (ABSTweenComponent c in tweens.ToArray()) {
				if (c.intId == p_intId) { Remove(c); count++; }
				else if (c is Sequence) count += ((Sequence)c).KillTweensWithId(p_intId);
			}
			return count;
		}

		// Sends every finite tween on the target to its end and kills it.
		public static void Complete(object p_target)
		{
			foreach (ABSTweenComponent c in tweens.ToArray()) {
				Tweener t = c as Tweener;
				if (t != null && t.target == p_target && t.loops > 0) {
					float dt = float.MaxValue;
					t.Step(ref dt);
					Remove(t);
				}
			}
		}

		public static bool IsTweening(object p_target)
		{
			foreach (ABSTweenComponent c in tweens) if (c.IsTweening(p_target)) return true;
			return false;
		}

		public static bool IsTweening(int p_intId)
		{
			foreach (ABSTweenComponent c in tweens) if (c.IsTweening(p_intId)) return true;
			return false;
		}

		internal static void Register(ABSTweenComponent c)
		{
			if (updater == null) {
				// A destroyed updater already cleared the list in its OnDestroy.
				updater = new GameObject("HOTween").AddComponent<HOTweenUpdater>();
			}
			if (!tweens.Contains(c)) tweens.Add(c);
		}

		// Takes a tween out of independent running (Sequence.Append, Kill).
		internal static void Remove(ABSTweenComponent c)
		{
			c.isKilled = true;
			tweens.Remove(c);
		}

		internal static void Unregister(ABSTweenComponent c) { tweens.Remove(c); }

		internal static void DoUpdate()
		{
			float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
			// Callbacks may start or kill tweens: walk a copy, new tweens first run next frame.
			foreach (ABSTweenComponent c in tweens.ToArray()) {
				if (c.isKilled || c.isComplete) continue;
				float dt = c.updateType == UpdateType.TimeScaleIndependentUpdate ? unscaled : scaled;
				bool done = c.Step(ref dt);
				if (c.isKilled) tweens.Remove(c);
				else if (done && c.autoKillOnComplete) Remove(c);
			}
		}

		internal static void UpdaterDestroyed(HOTweenUpdater u)
		{
			if (u != updater) return;
			updater = null;
			foreach (ABSTweenComponent c in tweens) c.isKilled = true;
			tweens.Clear();
		}
	}

	internal class HOTweenUpdater : MonoBehaviour
	{
		void Update() { HOTween.DoUpdate(); }
		void OnDestroy() { HOTween.UpdaterDestroyed(this); }
	}
}
