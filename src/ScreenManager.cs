/*
 * Shows a named screen, optionally after a delay and over an overlay. It reuses a scene object
 * with that name or loads the prefab from Resources/Screens and names it so the next call finds
 * it; Screens holds the names used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenManager : MonoBehaviour {
	
	public IEnumerator ShowScreen(string screenName, bool showOverlay = false, float delay = 0) {

		if(delay > 0) yield return new WaitForSeconds(delay);

		if(showOverlay)
		{
			LevelManager.current.ShowOverlay(false);
		}
		
		GameObject screen = GameObject.Find(screenName);
		// Unity's bool conversion is false for both a missing and a destroyed object.
		if(screen == false)
		{
			screen = Instantiate(Resources.Load("Screens/" + screenName)) as GameObject;
			screen.name = screenName;
		}
		
		screen.GetComponent<ScreenBase>().Show();
	}	
}


public class Screens {
	public const string BUY_GEMS = "BuyGemsScreen";
	public const string CONTINUE_POPUP = "ContinuePopup";
	public const string LEVEL_COMPLETE_MENU = "LevelCompleteMenu";
	public const string LEVEL_GOALS = "PreLevelScreen";
	public const string PAUSE_MENU = "PauseMenu";
	public const string UNPAUSE_COUNTDOWN = "UnpauseCounter";
	public const string LIVES_REFILL_POPUP = "BuyLivesPopup";
}
