using UnityEngine;

/// <summary>
/// An enemy with health. Knights and projectiles hurt it; at 0 health it breaks into debris, and it
/// escapes once it rises past the top of the screen. It also runs the vertical movement its loader
/// gave it: the incoming climb to a stop height, then flying up.
/// </summary>
public class HittableEnemy : EnemyBehaviour, IHittable {
	public float health;
	// Left out of the survival statistics.
	public bool isDummyObject;
	// One debris piece per sprite when it breaks up.
	public string[] debrisSprites;

	// Set by the loader that spawns it.
	public bool incoming;
	public float incomingStartHeight;
	public float incomingStartSpeed;
	public float incomingStopHeight;
	public float incomingStopSpeed;
	public bool flyingUp;
	public float upSpeed;

	private bool escaped;
	private bool wasPaused;
	private Vector2 pausedVelocity;

	public override bool isAlive {
		get { return health > 0 && !escaped; }
	}

	#region Flow
	void Update() {
		if (!isAlive)
			return;

		// Frozen, the body stands still; the velocity it had comes back afterwards.
		if (isPaused) {
			if (!wasPaused) {
				pausedVelocity = rigidbody2D.velocity;
				wasPaused = true;
			}
			rigidbody2D.velocity = Vector2.zero;
			return;
		}
		if (wasPaused) {
			rigidbody2D.velocity = pausedVelocity;
			wasPaused = false;
		}

		if (incoming) {
			if (transform.position.y < incomingStopHeight) {
				// The speed eases from the start speed to the stop speed across the climb.
				float progress = DKMathUtils.TransformToNormalRange(transform.position.y, incomingStartHeight, incomingStopHeight);
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, Mathf.Lerp(incomingStartSpeed, incomingStopSpeed, progress));
			} else {
				transform.position = new Vector3(transform.position.x, incomingStopHeight, transform.position.z);
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
				incoming = false;
			}
		} else if (flyingUp) {
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, upSpeed);
		}

		// Gone past the top of the screen: it escapes.
		if (transform.position.y > tk2dCamera.Instance.ScreenExtents.height + 1) {
			escaped = true;
			Messenger<GameObject>.Broadcast("ENEMY_ESCAPED", gameObject);
			Destroy(gameObject);
		}
	}
	#endregion

	#region Damage
	public void TakeDamage(float damage, GameObject damager, Collision2D hitInfo = null) {
		// Hits after death or escape count for nothing.
		if (!isAlive)
			return;

		health -= damage;
		Messenger<GameObject, GameObject, float>.Broadcast("ENEMY_HIT", gameObject, damager, damage);

		if (health <= 0) {
			Messenger<GameObject>.Broadcast("ENEMY_KILLED", gameObject);
			BreakUp(damager);
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		Projectile projectile = collision.gameObject.GetComponent<Projectile>();
		if (projectile != null) {
			TakeDamage(projectile.damage, collision.gameObject, collision);
		}
	}

	private void BreakUp(GameObject damager) {
		// The pieces fly away from whatever dealt the last blow.
		int direction = transform.position.x >= damager.transform.position.x ? 1 : -1;

		foreach (string sprite in debrisSprites) {
			GameObject debris = Instantiate(Resources.Load("Enemies/Debris")) as GameObject;
			debris.GetComponent<PhysicalDebris>().Init(sprite, direction, transform.position);
		}

		Destroy(gameObject);
	}
	#endregion
}
