using UnityEngine;

/// <summary>
/// A thrown knight. It lives until it leaves the play area or burns.
/// </summary>
public class Knight : MonoBehaviour {
	public bool isMultiShotKnight;
	public bool isAlive = true;

	private SkeletonAnimation skeleton;

	void Awake() {
		skeleton = GetComponent<SkeletonAnimation>();
	}

	void Update() {
		// Out past either side or below the screen; above the top it may still fall back in.
		Rect extents = tk2dCamera.Instance.ScreenExtents;
		if (isAlive && (Mathf.Abs(transform.position.x) > 0.5f * extents.width + 1 || transform.position.y < extents.yMin - 1)) {
			// Broadcast while still alive, so listeners count it as a knight that was on screen.
			Messenger<GameObject>.Broadcast("KNIGHT_DESTROYED", gameObject);
			isAlive = false;
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		Messenger<GameObject, GameObject>.Broadcast("KNIGHT_BOUNCED", gameObject, collision.gameObject);
	}

	public void SwingSword() {
		skeleton.state.SetAnimation(0, "swing", false);
		skeleton.state.AddAnimation(0, "fly", true, 0);
	}

	public void Burn() {
		Messenger<GameObject>.Broadcast("KNIGHT_BURNT", gameObject);
		isAlive = false;
		skeleton.state.SetAnimation(0, "burn", false);
		Destroy(gameObject, 0.5f);
	}
}
