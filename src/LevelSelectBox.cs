using UnityEngine;

/// <summary>
/// The box of levels that drops in over a world on the world select screen. Its back button is
/// InnerContainer/BasicButton, which WorldItem listens to.
/// </summary>
public class LevelSelectBox : MonoBehaviour {
	public BasicTextLabel worldTitle;
	public int worldNumber;

	public void Init (int _worldNumber) {
		worldNumber = _worldNumber;
		worldTitle.UpdateText("World " + worldNumber);
	}
}
