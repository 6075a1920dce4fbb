using UnityEngine;

/// <summary>
/// Anything a knight or a projectile can hit.
/// </summary>
public interface IHittable {
	void TakeDamage(float damage, GameObject damager, Collision2D hitInfo = null);
}
