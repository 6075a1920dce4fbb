/*
 * Collecting the powerup shows "FREEZE!", runs the base hit handling, and only then broadcasts
 * FREEZE_STARTED.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class FreezePowerup : PowerUp {
	public override void TakeDamage (float damage, GameObject originatingObject, Collision2D collision = null) {
		Utils.BounceInGameText("FREEZE!", transform.position, 1.5f, 1.5f);

		base.TakeDamage (damage, originatingObject);

		Messenger.Broadcast("FREEZE_STARTED");
	}
}
