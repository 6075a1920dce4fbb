/*
 * Collecting the powerup broadcasts MACHINE_GUN_COLLECTED and shows "CANNONBALL FRENZY!" only when
 * the store has data for "machineGunPowerup"; the base hit handling always runs.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Boomlagoon.JSON;

public class MachineGunPowerup : PowerUp {
	public override void TakeDamage (float damage, GameObject originatingObject, Collision2D collision = null) {
		Debug.Log("hi!"+StoreManager.GetItemLevel("machineGunPowerup"));
		JSONObject machineGunData = StoreManager.GetItemCurrentLevelData("machineGunPowerup");
		// The store data only gates the effect, and none of its fields are read.
		if(machineGunData != null) {
			Messenger.Broadcast("MACHINE_GUN_COLLECTED");
			Utils.BounceInGameText("CANNONBALL FRENZY!", transform.position, 1.5f, 1.5f);
		}

		base.TakeDamage (damage, originatingObject);
	}
}
