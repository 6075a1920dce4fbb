/*
 * Base type for screens, where Show and Hide are empty virtual methods for subclasses to override.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour {
	
	public virtual void Show(){}
	public virtual void Hide(){}
}
