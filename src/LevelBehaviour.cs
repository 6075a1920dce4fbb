using UnityEngine;

/// <summary>
/// Base of the level types' rules; counts the enemies still to kill or escape.
/// </summary>
public class LevelBehaviour : MonoBehaviour {
	public GameObject level;
	public int enemiesLeft;

	private void Awake() {
		Messenger.AddListener("ENEMY_ADDED", OnEnemyAdded);
		Messenger<GameObject>.AddListener("ENEMY_KILLED", OnEnemyKilled);
	}

	protected virtual void OnDestroy() {
		Messenger.RemoveListener("ENEMY_ADDED", OnEnemyAdded);
		Messenger<GameObject>.RemoveListener("ENEMY_KILLED", OnEnemyKilled);
	}

	private void OnEnemyAdded() {
		enemiesLeft++;
	}

	private void OnEnemyKilled(GameObject enemy) {
		enemiesLeft--;
		// A survival wave is over once its last enemy is gone; a score level runs until its timer ends.
		if (enemiesLeft == 0 && this is SurvivalBasedLevel && LevelManager.State == LevelState.Running) {
			Messenger.Broadcast("WAVE_COMPLETED");
		}
	}
}
