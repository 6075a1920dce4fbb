// Small working stand-in for the HOTween tween plug-in, written from the game's calls.
// Holoville.HOTween.Core.Easing: Robert Penner's equations for the ease families the game names
// (plus Quad, for HOTween's default EaseOutQuad), and the EaseType -> equation lookup.
using System;

namespace Holoville.HOTween.Core.Easing
{
	public static class Linear
	{
		public static float EaseNone(float t, float b, float c, float d, float s) { return c * t / d + b; }
	}

	public static class Sine
	{
		const float HalfPI = (float)(Math.PI / 2);
		public static float EaseIn(float t, float b, float c, float d, float s) { return -c * (float)Math.Cos(t / d * HalfPI) + c + b; }
		public static float EaseOut(float t, float b, float c, float d, float s) { return c * (float)Math.Sin(t / d * HalfPI) + b; }
		public static float EaseInOut(float t, float b, float c, float d, float s) { return -c * 0.5f * ((float)Math.Cos(Math.PI * t / d) - 1) + b; }
	}

	public static class Back
	{
		public static float EaseIn(float t, float b, float c, float d, float s) { t /= d; return c * t * t * ((s + 1) * t - s) + b; }
		public static float EaseOut(float t, float b, float c, float d, float s) { t = t / d - 1; return c * (t * t * ((s + 1) * t + s) + 1) + b; }
	}

	public static class Quad
	{
		public static float EaseOut(float t, float b, float c, float d, float s) { t /= d; return -c * t * (t - 2) + b; }
	}

	public static class Quart
	{
		public static float EaseIn(float t, float b, float c, float d, float s) { t /= d; return c * t * t * t * t + b; }
		public static float EaseOut(float t, float b, float c, float d, float s) { t = t / d - 1; return -c * (t * t * t * t - 1) + b; }
	}

	public static class Quint
	{
		public static float EaseIn(float t, float b, float c, float d, float s) { t /= d; return c * t * t * t * t * t + b; }
		public static float EaseOut(float t, float b, float c, float d, float s) { t = t / d - 1; return c * (t * t * t * t * t + 1) + b; }
	}

	internal static class EaseLookup
	{
		internal static TweenDelegate.EaseFunc Get(EaseType p_easeType)
		{
			switch (p_easeType) {
			case EaseType.Linear: return Linear.EaseNone;
			case EaseType.EaseInSine: return Sine.EaseIn;
			case EaseType.EaseOutSine: return Sine.EaseOut;
			case EaseType.EaseInOutSine: return Sine.EaseInOut;
			case EaseType.EaseOutQuad: return Quad.EaseOut;
			case EaseType.EaseInQuart: return Quart.EaseIn;
			case EaseType.EaseOutQuart: return Quart.EaseOut;
			case EaseType.EaseInQuint: return Quint.EaseIn;
			case EaseType.EaseOutQuint: return Quint.EaseOut;
			case EaseType.EaseInBack: return Back.EaseIn;
			case EaseType.EaseOutBack: return Back.EaseOut;
			}
			// Ease types other than these throw here, whereas HOTween itself maps every EaseType,
			// such as EaseInCubic, to an equation.
			throw new ArgumentException("HOTween stand-in: unsupported ease " + p_easeType);
		}
	}
}
