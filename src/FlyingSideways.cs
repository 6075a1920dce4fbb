using UnityEngine;

/// <summary>
/// Sways from side to side around the x it spawned at, up to maxDistance either way: along a sine,
/// or back and forth at a constant speed with a wait at each end.
/// </summary>
public class FlyingSideways : EnemyBehaviour {
	public enum StartDirection {
		Left,
		Right
	}

	public bool sineBased;
	// Radians of the sine per second. The constant sway covers maxDistance * speed units a second,
	// the sine's top speed.
	public float speed;
	// Where on the sine it starts, in radians.
	public float progress;
	public float maxDistance;
	public StartDirection startDirection;
	public float waitDuration;

	private float centerX;
	private float direction;
	private float waitEndTime;

	#region Init
	protected override void Init() {
		centerX = transform.position.x;
		direction = (startDirection == StartDirection.Right ? 1 : -1);

		base.Init();
	}
	#endregion

	#region Flow
	void Update() {
		if (!isAlive || isPaused)
			return;
		if (!isInitialized)
			Init();

		float x;
		if (sineBased) {
			// A Left start mirrors the path.
			progress += speed * Time.deltaTime;
			x = centerX + direction * maxDistance * Mathf.Sin(progress);
		} else {
			if (Time.time < waitEndTime)
				return;

			x = transform.position.x + direction * maxDistance * speed * Time.deltaTime;
			// At either end it turns round and waits there.
			if (Mathf.Abs(x - centerX) >= maxDistance) {
				x = centerX + direction * maxDistance;
				direction = -direction;
				waitEndTime = Time.time + waitDuration;
			}
		}

		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
	#endregion
}
