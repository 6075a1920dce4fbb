/*
 * Steers an enemy toward random target points. Update picks a new target when the scheduled time
 * passes or the enemy is within 0.5 units, then moves velocity toward it by at most 0.02 per frame
 * and caps speed at maxVelocity.
 */
using UnityEngine;

public class Roaming : EnemyBehaviour {
    
    public float initialDelay;
    public bool allowExitTop;
    public bool allowExitBottom;
    public bool allowExitLeft;
    public bool allowExitRight;
    public float minTargetChangeInterval;
    public float maxTargetChangeInterval;
    public float maxVelocity;

    private float nextDirectionChangeTime;
    private Vector3 target;

    protected override void Init() {
        nextDirectionChangeTime = Time.time + initialDelay;

        // Overwrites the field, so all later steering uses the difficulty-scaled value.
        maxVelocity = DifficultyManager.FactorRoamingMaxVelocity(maxVelocity);

        base.Init();
    }

    void Update() {
        if (!isAlive || isPaused)
            return;
        if (!isInitialized)
            Init();

        Debug.DrawLine(transform.position, target);

        if (Time.time > nextDirectionChangeTime || (target - transform.position).magnitude < 0.5) {
            // choose new direction
            nextDirectionChangeTime += Random.Range(minTargetChangeInterval, maxTargetChangeInterval);

            // Integer Range overloads exclude the top, so x is -8..7 and y is 1..11; with
            // allowExitTop the target is 1 to 4 units above, so the enemy keeps climbing.
            if (allowExitTop)
                target = new Vector3(Random.Range(-8, 8), Random.Range(transform.position.y + 1, transform.position.y + 4), 0);
            else
                target = new Vector3(Random.Range(-8, 8), Random.Range(1, 12), 0);
        }
        
        Vector2 desiredVelocity = (Vector2)(target - transform.position);
        desiredVelocity.Normalize();
        desiredVelocity *= maxVelocity;

        Vector2 steeringForce = desiredVelocity - rigidbody2D.velocity;
        steeringForce = truncate(steeringForce, 0.02f);

        rigidbody2D.velocity = rigidbody2D.velocity + steeringForce;

        if (rigidbody2D.velocity.magnitude > maxVelocity)
            rigidbody2D.velocity *= maxVelocity / rigidbody2D.velocity.magnitude;
    }

    /// <summary>
    /// Example: a vector of length 3 with max 0.02 gives factor 0.0067 and a result 0.02 long; a
    /// zero vector gets an infinite factor, clamped to 1, so it stays zero.
    /// </summary>
    public Vector2 truncate(Vector2 vector, float max) {
        float factor = max / vector.magnitude;
        factor = factor < 1 ? factor : 1;

        return vector * factor;
    }
    
}
