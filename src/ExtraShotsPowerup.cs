/*
 * Collecting the powerup reads a shot count from the store data for "extraShotsPowerup",
 * broadcasts it with EXTRA_SHOTS_COLLECTED, shows "+N Shots", then runs the base hit handling.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Boomlagoon.JSON;

public class ExtraShotsPowerup : PowerUp {
	public override void TakeDamage (float damage, GameObject originatingObject, Collision2D collision = null) {
		JSONObject extraShotsData = StoreManager.GetItemCurrentLevelData("extraShotsPowerup");
		// With no store data, no shots are announced and only the base handling runs.
		if(extraShotsData != null) {
			// The cast truncates a fractional amount, so 2.7 becomes 2.
			int shotsAmount = (int) extraShotsData["amount"].Number;
			Messenger<int>.Broadcast("EXTRA_SHOTS_COLLECTED",shotsAmount);
			Utils.BounceInGameText("+" + shotsAmount + " Shots", transform.position, 1.3f, 1.5f);
		}
		base.TakeDamage (damage, originatingObject);
	}
}
