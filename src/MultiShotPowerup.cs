/*
 * Collecting the powerup broadcasts MULTI_SHOTS_COLLECTED, shows "MULTI SHOTS!", and then runs the
 * base hit handling.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class MultiShotPowerup : PowerUp {
	public override void TakeDamage (float damage, GameObject originatingObject, Collision2D collision = null) {
		Messenger.Broadcast("MULTI_SHOTS_COLLECTED");
		Utils.BounceInGameText("MULTI SHOTS!", transform.position, 1.5f, 1.5f);

		base.TakeDamage (damage, originatingObject);
	}
}
