using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Dashes the knight toward the tapped point. In a listen-and-repeat level it dashes to the singer
/// under the tap and bounces off it, so one throw can answer the whole tune.
/// </summary>
public class KnightDash : KnightBehavior {

	protected override bool CanAttack() {
		return true;
	}

	protected override void StartAttack() {
		Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		SimonLevel simonLevel = LevelManager.current.GetComponent<SimonLevel>();
		if (simonLevel != null) {
			target = simonLevel.GetDashPosition(target);
		}

		JSONObject dashData = StoreManager.GetItemCurrentLevelData(Upgrades.KNIGHT_DASH_SPEED);
		Vector2 direction = target - transform.position;
		rigidbody2D.velocity = direction.normalized * dashData.GetNumber("amount");

		Messenger<GameObject>.Broadcast("KNIGHT_DASHED", gameObject);
	}

	void OnCollisionEnter2D(Collision2D collision) {
		SimonLevel simonLevel = LevelManager.current.GetComponent<SimonLevel>();
		if (enabled && simonLevel != null && collision.gameObject.GetComponent<SimonEnemy>() != null) {
			rigidbody2D.velocity = simonLevel.GetBounceVelocity(transform.position);
		}
	}
}
