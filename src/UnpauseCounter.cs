/*
 * Shows a "Back to business in N..." countdown. Show tweens unpauseCountdown from 3 to 0 and
 * refreshes the label on each update. When the tween completes it calls Hide, which removes the
 * label and overlay and unpauses the level shortly after.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class UnpauseCounter : ScreenBase {
	private const float CountdownDuration = 1.5f;
	public BasicTextLabel unpauseCountdownText;
	/// <summary>
	/// HOTween finds this field by the name "unpauseCountdown", so renaming it breaks the tween.
	/// </summary>
	public float unpauseCountdown;

	private void Awake () {
		unpauseCountdownText.Hide();
	}

	private void UpdateUnpauseCountDown () {
		// CeilToInt rounds up, so 2.4 shows "3". At 0 the label is not rewritten and keeps its
		// last value, "1".
		if (unpauseCountdown > 0) {
			unpauseCountdownText.UpdateText("Back to business in " + Mathf.CeilToInt(unpauseCountdown) + "...");
		}
	}

	public override void Show () {
		unpauseCountdownText.Show();
		unpauseCountdownText.FadeIn(0.2f, 0.3f);
		unpauseCountdown = 3;
		// The tween runs independently of the time scale, so it progresses while the game is
		// paused. After a 0.3 s delay, it covers 3 to 0 linearly in 1.5 s.
		HOTween.To(this, CountdownDuration, new TweenParms().Prop("unpauseCountdown",0).OnUpdate(UpdateUnpauseCountDown).OnComplete(Hide).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(0.3f).Ease(EaseType.Linear));
	}
	public override void Hide () {
		unpauseCountdownText.Hide();
		LevelManager.current.HideOverlay();
		// The unpause waits 0.4 s after the overlay is hidden.
		Utils.DelayedCall(0.4f, LevelManager.current.UnpauseLevel);
	}
}
