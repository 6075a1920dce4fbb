/*
 * Collecting the coins powerup shows a gold "+N Coins" popup, with N taken from the store data for
 * "coinsPowerup", broadcasts COINS_COLLECTED, then runs the base hit handling.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Boomlagoon.JSON;

public class CoinsPowerup : PowerUp {
	public override void TakeDamage (float damage, GameObject originatingObject, Collision2D collision = null) {
		JSONObject coinsData = StoreManager.GetItemCurrentLevelData("coinsPowerup");
		if(coinsData != null) {
			int coinsAmount = (int) coinsData["amount"].Number;
			Utils.BounceInGameText("+" + coinsAmount + " Coins", transform.position, 1.3f, 1.5f, new Color(1f,0.85f,0f,1.0f), new Color(0.28f,0.28f,0f,1.0f));
		}

		// This is sent even when no store data is found; only the popup depends on that data.
		Messenger.Broadcast("COINS_COLLECTED");

		base.TakeDamage(damage, originatingObject);
	}
}
