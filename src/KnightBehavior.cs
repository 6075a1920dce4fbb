using UnityEngine;

/// <summary>
/// Base of a knight's special attacks: a tap while the knight flies starts the attack when the
/// behaviour allows it.
/// </summary>
public class KnightBehavior : MonoBehaviour {
	public Knight knight;

	void Awake() {
		knight = GetComponent<Knight>();
	}

	void Update() {
		if (knight.isAlive && Input.GetMouseButtonDown(0) && CanAttack()) {
			StartAttack();
		}
	}

	protected virtual bool CanAttack() {
		return false;
	}

	protected virtual void StartAttack() {
	}
}
