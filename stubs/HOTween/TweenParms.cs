// Small working stand-in for the HOTween tween plug-in, written from the game's calls.
// TweenParms: the chained settings handed to HOTween.To.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal class PropSpec
		{
			internal string name;
			internal object endValue;
			internal bool relative;
		}

		internal readonly List<PropSpec> props = new List<PropSpec>();
		internal float delay;
		internal EaseType easeType = EaseType.EaseOutQuad; // HOTween's default ease
		internal float overshootOrAmplitude = float.NaN;   // NaN: HOTween.defEaseOvershootOrAmplitude
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool autoKill = true;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenDelegate.TweenCallback onUpdate, onComplete;
		internal TweenDelegate.TweenCallbackWParms onUpdateWParms, onCompleteWParms;
		internal object[] onUpdateParms, onCompleteParms;

		public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }

		public TweenParms Prop(string p_propName, object p_endVal, bool relative)
		{
			props.Add(new PropSpec { name = p_propName, endValue = p_endVal, relative = relative });
			return this;
		}

		public TweenParms Delay(float p_delay) { delay = p_delay; return this; }

		public TweenParms Ease(EaseType p_easeType) { easeType = p_easeType; overshootOrAmplitude = float.NaN; return this; }

		public TweenParms Ease(EaseType p_easeType, float p_overshootOrAmplitude)
		{
			easeType = p_easeType;
			overshootOrAmplitude = p_overshootOrAmplitude;
			return this;
		}

		// -1 loops forever.
		public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }

		public TweenParms AutoKill(bool p_active) { autoKill = p_active; return this; }

		public TweenParms UpdateType(UpdateType p_updateType) { updateType = p_updateType; return this; }

		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function) { onUpdate = p_function; return this; }

		public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onUpdateWParms = p_function;
			onUpdateParms = p_funcParms;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onCompleteWParms = p_function;
			onCompleteParms = p_funcParms;
			return this;
		}
	}
}
