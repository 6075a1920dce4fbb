using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Boomlagoon.JSON;

/// <summary>
/// Helpers shared by the game: floating texts, sprite fades, real-time delayed calls, the loading
/// screen and vectors in JSON.
/// </summary>
public static class Utils {
	private const float PopTime = 0.3f;
	private const float LeaveTime = 0.2f;

	private static GameObject loadingScreen;

	#region Texts
	public static void BounceInGameText (string text, Vector3 position, float scale, float duration) {
		BounceInGameText(text, position, scale, duration, Color.white, new Color(0, 0, 0, 1));
	}

	public static void BounceInGameText (string text, Vector3 position, float scale, float duration, Color frontColor) {
		BounceInGameText(text, position, scale, duration, frontColor, new Color(0, 0, 0, 1));
	}

	public static void BounceInGameText (string text, Vector3 position, float scale, float duration, Color frontColor, Color backColor) {
		GameObject label = CreateLabel(text, position, frontColor, backColor);

		// Pops in, stays for the duration, then shrinks away.
		HOTween.To(label.transform, PopTime, new TweenParms().Prop("localScale", new Vector3(scale, scale, 1)).Ease(EaseType.EaseOutBack));
		HOTween.To(label.transform, LeaveTime, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).Delay(PopTime + duration));
		GameObject.Destroy(label, PopTime + duration + LeaveTime);
	}

	public static void BounceInGameText2 (string text, Vector3 position, float scale, float duration, Color color) {
		GameObject label = CreateLabel(text, position, color, new Color(0, 0, 0, 1));

		// Pops in and drifts one unit up while it stays, then shrinks away.
		HOTween.To(label.transform, PopTime, new TweenParms().Prop("localScale", new Vector3(scale, scale, 1)).Ease(EaseType.EaseOutBack));
		HOTween.To(label.transform, PopTime + duration, new TweenParms().Prop("position", new Vector3(0, 1, 0), true).Ease(EaseType.EaseOutSine));
		HOTween.To(label.transform, LeaveTime, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).Delay(PopTime + duration));
		GameObject.Destroy(label, PopTime + duration + LeaveTime);
	}

	public static void BounceWarningText (string text, Vector2 position, float scale, float duration, Color frontColor, Color backColor) {
		BounceInGameText(text, new Vector3(position.x, position.y, 0), scale, duration, frontColor, backColor);
	}

	private static GameObject CreateLabel (string text, Vector3 position, Color frontColor, Color backColor) {
		GameObject label = GameObject.Instantiate(Resources.Load("UI/InGameText")) as GameObject;
		label.transform.position = position;
		// Starts with no size so the first tween pops it in.
		label.transform.localScale = Vector3.zero;

		BasicTextLabel textLabel = label.GetComponent<BasicTextLabel>();
		textLabel.UpdateText(text);
		textLabel.SetColor(frontColor, backColor);
		return label;
	}
	#endregion

	#region Sprites and particles
	public static void PlayParticleSystem (ParticleSystem particles) {
		particles.Play();
	}

	public static void SetAlpha (tk2dSprite sprite, float alpha) {
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}

	/// <summary>
	/// Starts the sprite clear and fades it to alpha. The fades run on real time, so overlays fade
	/// while the level is paused.
	/// </summary>
	public static void FadeInSprite (tk2dSprite sprite, float duration, float alpha, float delay) {
		SetAlpha(sprite, 0);
		HOTween.To(sprite, duration, new TweenParms().Prop("color", new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha))
			.Delay(delay).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	public static void FadeOutSprite (tk2dSprite sprite, float duration, float alpha, float delay) {
		HOTween.To(sprite, duration, new TweenParms().Prop("color", new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha))
			.Delay(delay).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	#endregion

	#region Flow
	/// <summary>
	/// Calls back after the given seconds of real time, so it also fires while Time.timeScale is 0.
	/// </summary>
	public static void DelayedCall (float seconds, TweenDelegate.TweenCallback callback) {
		// A tween with nothing to tween: only its length and OnComplete matter.
		HOTween.To(callback, seconds, new TweenParms().OnComplete(callback).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	public static void ShowLoadingScreen (float delay) {
		// One loading screen, made the first time it is needed.
		if (loadingScreen == null) {
			loadingScreen = new GameObject("LoadingScreen");
			loadingScreen.SetActive(false);
		}
		if (delay > 0) {
			DelayedCall(delay, ShowLoadingScreenNow);
		} else {
			ShowLoadingScreenNow();
		}
	}

	private static void ShowLoadingScreenNow () {
		loadingScreen.SetActive(true);
	}

	public static void HideLoadingScreen () {
		// Nothing to hide before the first ShowLoadingScreen.
		if (loadingScreen != null) {
			loadingScreen.SetActive(false);
		}
	}
	#endregion

	#region JSON
	public static JSONArray VectorToJsonArray (Vector2 vector) {
		JSONArray array = new JSONArray();
		array.Add(vector.x);
		array.Add(vector.y);
		return array;
	}

	public static Vector2 JsonArrayToVector2 (JSONArray array) {
		return new Vector2(array[0].Number, array[1].Number);
	}
	#endregion
}
