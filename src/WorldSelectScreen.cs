using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class WorldSelectScreen : MonoBehaviour {
	public tk2dUIScrollableArea scrollable;
	/// <summary>
	/// Set elsewhere before loading this scene; consumed once, then reset.
	/// </summary>
	public static bool scrollToWorld2 = false;
	private bool zoomedInToLevelSelect;
	private int zoomedOutFrame = -1;

	private void Start(){
		Utils.HideLoadingScreen();
		scrollable = GetComponent<tk2dUIScrollableArea>();
		GameOps.ReportEvent("level_select_enter");

		if(scrollToWorld2) {
			// Scroll Value 1 is the far end of the scrollable area.
			HOTween.To(scrollable,0.5f,new TweenParms().Prop("Value",1f).Ease(EaseType.EaseInOutSine).Delay(0.3f));
			scrollToWorld2 = false;
		}
	}

	void Update () {
		// Escape leaves to the main menu only when not zoomed in; WorldItem handles Escape while
		// zoomed, and the Escape that zoomed out this frame does not leave as well.
		if(Input.GetKeyDown(KeyCode.Escape) && !zoomedInToLevelSelect && zoomedOutFrame != Time.frameCount) {
			Utils.ShowLoadingScreen(0);
			// The 1s delay gives the loading screen time to appear before the scene loads.
			Utils.DelayedCall(1, GoToMainMenu);
		}


	}

	private void GoToMainMenu () {
		Application.LoadLevel("main");
	}

	public void DisableScroll() {
		scrollable.allowSwipeScrolling = false;
		scrollable.enabled = false;
		zoomedInToLevelSelect = true;
	}

	public void EnableScroll() {
		scrollable.allowSwipeScrolling = true;
		scrollable.enabled = true;
		zoomedInToLevelSelect = false;
		zoomedOutFrame = Time.frameCount;
	}

	public bool isSnapping {
		get {
			return(scrollable.isSwipeScrollingInProgress && !scrollable.isBackgroundButtonDown);
		}
	}
}
