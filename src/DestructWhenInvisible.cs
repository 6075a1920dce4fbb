/*
 * Deletes its game object once no camera renders it any longer.
 */
using UnityEngine;

public class DestructWhenInvisible : MonoBehaviour {
	
	void OnBecameInvisible() {
		Destroy(gameObject);
	}
}
