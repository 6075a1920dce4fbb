// Small working stand-in for the HOTween tween plug-in, written from the game's calls.
// Holoville.HOTween.Core: the callback and ease delegate types the tweens use.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
		public delegate float EaseFunc(float time, float startValue, float changeValue, float duration, float overshootOrAmplitude);
	}
}
