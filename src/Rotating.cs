using UnityEngine;

public class Rotating : EnemyBehaviour {

    private float currAngle;
    private Vector3 prevPosition = Vector3.zero;
    private float maxRotationChange = 0.2f;

	// Use this for initialization
	void Start () {
        currAngle = Quaternion.Angle(Quaternion.AngleAxis(0, Vector3.forward), transform.rotation);
	}
	
	// Update is called once per frame
    void Update() {
        if (!isAlive || isPaused)
            return;

        // Skipped on the first frame, because there is no earlier position to take a heading from.
        if (!prevPosition.Equals(Vector3.zero)) {
            float angle = Mathf.Sign((rigidbody2D.transform.position - prevPosition).x) * Vector3.Angle(Vector3.up, rigidbody2D.transform.position - prevPosition);
            angle = DKMathUtils.NormalizeAngleDeg(angle);
            
            // Turns at most 0.2 degrees per frame toward the direction of travel, the shorter way round.
            float angleChange = Mathf.Clamp(Mathf.DeltaAngle(currAngle, angle), -maxRotationChange, maxRotationChange);
            currAngle += angleChange;
            rigidbody2D.transform.rotation = Quaternion.AngleAxis(-1 * currAngle, Vector3.forward);
        }

        prevPosition = rigidbody2D.transform.position;
    }
}
