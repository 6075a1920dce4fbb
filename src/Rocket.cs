using UnityEngine;

/// <summary>
/// Holds only a particle system reference set in the inspector.
/// </summary>
public class Rocket : MonoBehaviour {
    public ParticleSystem ps;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
