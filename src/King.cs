using UnityEngine;

/// <summary>
/// The king on the castle, who holds the next knight and throws it.
/// </summary>
public class King : MonoBehaviour {
	private SkeletonAnimation skeleton;
	private bool knightLoaded;

	void Awake() {
		skeleton = GetComponent<SkeletonAnimation>();
	}

	/// <summary>
	/// Called every frame while a shot is allowed; only the first call shows the knight in hand.
	/// </summary>
	public void LoadKnight() {
		if (!knightLoaded) {
			knightLoaded = true;
			skeleton.state.SetAnimation(0, "load", false);
			skeleton.state.AddAnimation(0, "idle_loaded", true, 0);
		}
	}

	public void ThrowKnight() {
		knightLoaded = false;
		skeleton.state.SetAnimation(0, "throw", false);
		skeleton.state.AddAnimation(0, "idle", true, 0);
	}

	public void FaceDirection(string direction) {
		transform.localScale = new Vector3(direction == "left" ? -1 : 1, 1, 1);
	}
}
