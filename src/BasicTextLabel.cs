using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A text with a shadow: FrontText is drawn over BackText, which holds the same string.
/// </summary>
public class BasicTextLabel : MonoBehaviour {
	public tk2dTextMesh FrontText;
	public tk2dTextMesh BackText;

	public void UpdateText (string text) {
		FrontText.text = text;
		FrontText.Commit();
		BackText.text = text;
		BackText.Commit();
	}

	public void SetColor (Color front, Color back) {
		FrontText.color = front;
		FrontText.Commit();
		BackText.color = back;
		BackText.Commit();
	}

	public void Show () {
		FrontText.renderer.enabled = true;
		BackText.renderer.enabled = true;
	}

	public void Hide () {
		FrontText.renderer.enabled = false;
		BackText.renderer.enabled = false;
	}

	public void FadeIn (float duration, float delay) {
		// Both texts start clear and fade to full alpha. Labels fade in over pause screens, so the
		// tweens run on real time.
		Color front = FrontText.color;
		Color back = BackText.color;
		SetColor(new Color(front.r, front.g, front.b, 0), new Color(back.r, back.g, back.b, 0));

		HOTween.To(FrontText, duration, new TweenParms().Prop("color", new Color(front.r, front.g, front.b, 1)).Delay(delay)
			.OnUpdate(CommitTextMesh, FrontText).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(BackText, duration, new TweenParms().Prop("color", new Color(back.r, back.g, back.b, 1)).Delay(delay)
			.OnUpdate(CommitTextMesh, BackText).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	void CommitTextMesh (TweenEvent data) {
		// The tweened color only shows once the mesh is committed.
		tk2dTextMesh mesh = data.parms[0] as tk2dTextMesh;
		mesh.Commit();
	}
}
