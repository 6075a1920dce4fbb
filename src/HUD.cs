using UnityEngine;

/// <summary>
/// In-level display; the resource count is the level's seconds or lives left.
/// </summary>
public class HUD : MonoBehaviour {
	public tk2dTextMesh resourceCount;

	public void UpdateResourceCount(int count) {
		resourceCount.text = count.ToString();
		resourceCount.Commit();
	}
}
