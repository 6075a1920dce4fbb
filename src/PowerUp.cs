using UnityEngine;

/// <summary>
/// A pick-up in the level; the first hit collects it.
/// </summary>
public class PowerUp : MonoBehaviour, IHittable {

	public virtual void TakeDamage(float damage, GameObject damager, Collision2D hitInfo = null) {
		SoundManager.PlayEffect("powerup");
		Destroy(gameObject);
	}
}
