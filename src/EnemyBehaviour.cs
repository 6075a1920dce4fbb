using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the enemy scripts: whether the enemy is alive, lazy Init, and the freeze power-up, which
/// pauses every enemy script for the freeze duration.
/// </summary>
public class EnemyBehaviour : MonoBehaviour {
	public bool isPaused;
	public bool isInitialized;

	private float pausedUntil;

	/// <summary>
	/// A script without life of its own is as alive as the HittableEnemy on its object.
	/// </summary>
	public virtual bool isAlive {
		get {
			HittableEnemy hittable = GetComponent<HittableEnemy>();
			return hittable != null && hittable.isAlive;
		}
	}

	#region Init
	protected virtual void Awake() {
		Messenger.AddListener("FREEZE_STARTED", OnFreezeStarted);
	}

	private void OnDestroy() {
		Messenger.RemoveListener("FREEZE_STARTED", OnFreezeStarted);
	}

	protected virtual void Init() {
		isInitialized = true;
	}
	#endregion

	#region Events
	private void OnFreezeStarted() {
		StartCoroutine(Freeze(StoreManager.GetItemCurrentLevelData(Upgrades.FREEZE_POWERUP)["duration"].Number));
	}

	private IEnumerator Freeze(float duration) {
		isPaused = true;
		pausedUntil = Time.time + duration;

		yield return new WaitForSeconds(duration);

		// A freeze that started later is still running and keeps it paused.
		if (Time.time >= pausedUntil)
			isPaused = false;
	}
	#endregion
}
