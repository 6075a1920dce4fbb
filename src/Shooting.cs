/*
 * Fires volleys of bullets in a fan of angles. When nextShotTime arrives and nothing is pending,
 * Update queues (time, angle) pairs for the whole volley, sorted by time. On later frames it fires
 * every pair whose time has come through Shoot. Spine animations wrap each volley: pre-shot plays
 * after a gap of more than 0.3 s, and after-shot then idle play when the queue empties with more
 * than 0.3 s to go.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Holoville.HOTween;

public class Shooting : EnemyBehaviour {
    public float initialDelay;
    public float interval;
    public float subInterval;
    public int count;
    public int subCount;
    public float velocity;
    public Vector2 anglesRange;
    public ShootingPattern pattern;

    public enum ShootingPattern {
        Fan,
        FanReverse
    }

    private float nextShotTime;
    private float nextSubShotTime;
    /// <summary>
    /// Pending shots as (fire time, angle in degrees), kept in ascending time order.
    /// </summary>
    private List<KeyValuePair<float, float>> shots = new List<KeyValuePair<float, float>>();
    private SkeletonAnimation skeleton;
    private float lastShotTime;
    private bool firstShotAnimation;

    #region Init
    protected override void Init() {
        nextShotTime = Time.time + initialDelay;
        skeleton = GetComponent<SkeletonAnimation>();

        base.Init();
    }
    #endregion

    #region Flow
    void Update() {
        if (!isAlive || isPaused)
            return;
        if (!isInitialized)
            Init();
        
        // Loops rather than firing one shot per frame, so a long frame catches up on every overdue
        // shot; only index 0 is checked, which relies on the sort.
        while (shots.Count > 0 && Time.time >= shots[0].Key) {
            Shoot(shots[0].Value);
            shots.RemoveAt(0);

            if (firstShotAnimation)
                firstShotAnimation = false;
            if (shots.Count == 0 && nextShotTime - Time.time > 0.3f) {
                skeleton.state.AddAnimation(0, "after shot", false, 0.0f);
                skeleton.state.AddAnimation(0, "idle", true, 1.0f);
            }
        }

        // The next volley is timed from when this one is queued, and it waits until the queue is
        // empty even if interval has passed.
        if (Time.time >= nextShotTime && shots.Count == 0) {
            shots.Clear();
            nextShotTime = Time.time + interval;

            if (Time.time - lastShotTime > 0.3f) {
                skeleton.skeleton.SetToSetupPose();
                skeleton.state.SetAnimation(0, "pre_shot1", false);
                skeleton.state.AddAnimation(0, "pre_shot2", true, 0);
                firstShotAnimation = true;
            }

            switch (pattern) {
                case ShootingPattern.Fan:
                    for (int i = 0; i < count; ++i) {
                        // Mathf.Max keeps the source range from shrinking to zero width when count
                        // is 1.
                        float currAngle = DKMathUtils.TransformToRange(i, 0, Mathf.Max(1, count - 1), anglesRange.x, anglesRange.y);

                        for (int j = 0; j < subCount; ++j) {
                            // After a 0.5 s lead-in, angle i waits i*subInterval and repeat j
                            // waits a further 0.3 s each. With subInterval 0.1 and subCount 2,
                            // angle 0 fires at +0.5 and +0.8, and angle 1 at +0.6 and +0.9.
                            float time = Time.time + 0.5f + (i * subInterval) + (j * 0.3f);
                            shots.Add(new KeyValuePair<float, float>(time, currAngle));
                        }
                    }
                    break;
                case ShootingPattern.FanReverse:
                    // first half
                    for (int i = 0; i < count / 2; ++i) {
                        float currAngle = DKMathUtils.TransformToRange(i, 0, Mathf.Max(1, count / 2 - 1), anglesRange.x, anglesRange.y);

                        for (int j = 0; j < subCount; ++j) {
                            float time = Time.time + 0.5f + (i * subInterval) + (j * 0.3f);
                            shots.Add(new KeyValuePair<float, float>(time, currAngle));
                        }
                    }

                    // second half
                    for (int i = count / 2; i < count; ++i) {
                        float currAngle = DKMathUtils.TransformToRange(i, count / 2, Mathf.Max(count / 2 + 1, count - 1), anglesRange.y, anglesRange.x);

                        for (int j = 0; j < subCount; ++j) {
                            float time = Time.time + 0.5f + (i * subInterval) + (j * 0.3f);
                            shots.Add(new KeyValuePair<float, float>(time, currAngle));
                        }
                    }
                    break;
                default:
                    break;
            }

            // Pairs were added grouped by angle, so this puts them in firing order.
            shots.Sort((KeyValuePair<float, float> a, KeyValuePair<float, float> b) => {
                return a.Key.CompareTo(b.Key);
            });
        }
    }

    private void Shoot(float angle) {
        // The cast throws if the collider is not a CircleCollider2D.
        CircleCollider2D shooterBody = (CircleCollider2D)collider2D;
        Vector3 vec = new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle), 0);
        Vector3 shooterPosition = shooterBody.transform.position + new Vector3(shooterBody.center.x, shooterBody.center.y);
        // The muzzle flash starts 0.2 inside the circle's edge, tweens to 0.1 outside it, tweens
        // back from 0.15 s and is destroyed at 0.3 s.
        Vector3 startPosition = shooterPosition + (shooterBody.radius - 0.2f) * vec;
        Vector3 endPosition = shooterPosition + (shooterBody.radius + 0.1f) * vec;

        // Create shot visual effect
        GameObject shot = Instantiate(Resources.Load("Enemies/ShotBase")) as GameObject;
        shot.transform.position = startPosition;
        // Rotated by the angle minus 90, so a shot at 90 degrees (straight up) keeps its prefab
        // orientation.
        shot.transform.Rotate(Vector3.forward, angle - 90);
        HOTween.To(shot.transform, 0.1f, new TweenParms().Prop("position", endPosition));
        HOTween.To(shot.transform, 0.1f, new TweenParms().Prop("position", startPosition).Delay(0.15f));
        Destroy(shot, 0.3f);

        // Create real shot
        GameObject shotBullet = Instantiate(Resources.Load("Enemies/ShotBullet")) as GameObject;
        shotBullet.transform.position = startPosition;
        shotBullet.transform.Rotate(Vector3.forward, angle - 90);
        shotBullet.rigidbody2D.velocity = velocity * new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        // Bullets are destroyed 5 s after firing.
        Destroy(shotBullet, 5.0f);

        // Read by the 0.3 s checks that decide the pre-shot and after-shot animations.
        lastShotTime = Time.time;

        SoundManager.PlayEffect("enemy_shot", 1.0f);
    }
    #endregion
}
