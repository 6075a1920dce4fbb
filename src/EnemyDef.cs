using UnityEngine;

/// <summary>
/// One enemy waiting in a loader: its type, when it spawns (seconds from the loader's start), where
/// it faces and how it moves. The loader spawns it from here and then destroys this object.
/// </summary>
public class EnemyDef : MonoBehaviour {
	public enum EnemyTypes {
		Grunt,
		Shooter,
		Flyer
	}

	public enum Direction {
		Left,
		Right
	}

	public EnemyTypes type;
	public int health = 1;
	public float spawnTime;
	// The art faces left; flipX turns it right, autoFlipX turns it toward the screen centre.
	public bool flipX;
	public bool autoFlipX;

	// Rises from incomingStartHeight at incomingStartSpeed, slowing to incomingStopSpeed as it
	// reaches incomingStopHeight, and stops there.
	public bool incoming;
	public float incomingStartHeight;
	public float incomingStartSpeed;
	public float incomingStopHeight;
	public float incomingStopSpeed;

	// Keeps rising (after the incoming part, if any) at a speed between these two.
	public bool flyingUp;
	public float upMinSpeed;
	public float upMaxSpeed;

	public bool flyingSideways;
	public bool sidewaysSineBased;
	public float sidewaysSineBasedSpeed;
	public float sidewaysSineBasedProgress;
	public float sidewaysMaxDistance;
	public FlyingSideways.StartDirection sidewaysStartDirection;
	public float sidewaysWaitDuration;

	public bool roaming;
	public float roamingInitalDelay;
}
