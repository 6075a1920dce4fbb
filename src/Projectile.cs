/*
 * Launches a 2D projectile and holds its velocity each physics step when constantVelocity is set.
 * A destroyOnHit projectile that hits an IHittable turns into a trigger, then halts: after 0.2 s
 * at constant velocity, otherwise at once. Halting stops its child particles and destroys it two
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public int damage;
    
    public Vector2 velocity;
    
    public bool constantVelocity;
    public bool destroyOnHit;

    /// <summary>
    /// Once Stop sets this, FixedUpdate forces zero velocity every physics step, taking precedence
    /// over constantVelocity.
    /// </summary>
    bool stop = false;

    ParticleSystem particles = null;

    void Start()
    {
        rigidbody2D.velocity = velocity;

        ParticleSystem particles = gameObject.GetComponentInChildren<ParticleSystem>();
        // Re-parents the found particle system directly to this transform and centres it on the
        // projectile.
        particles.transform.parent = transform;
        particles.transform.position = transform.position;
    }

    void Update()
    {
        // Kill when off screen
        if (Mathf.Abs(transform.position.x) > 0.5 * tk2dCamera.Instance.NativeScreenExtents.width || transform.position.y < 0 || transform.position.y > tk2dCamera.Instance.NativeScreenExtents.height)
        {
            Destroy(gameObject, 2);
        }
    }

    void FixedUpdate()
    {
        if (stop)
        {
            rigidbody2D.velocity = Vector2.zero;
        }
        else if(constantVelocity)
        {
            rigidbody2D.velocity = velocity;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        //check if collision detected hittable component
        IHittable hittable = (IHittable)collision.gameObject.GetComponent(typeof(IHittable));
        if (hittable != null && destroyOnHit)
        {
            // As a trigger it no longer collides physically with other bodies while it winds down.
            gameObject.GetComponent<Collider2D>().isTrigger = true;

            if (constantVelocity)
            {
                StartCoroutine(DelayedStop());
            }
            else
            {
                Stop();
            }

        }
    }

    IEnumerator DelayedStop()
    {
        yield return new WaitForSeconds(.2f);

        Stop();
    }

    void Stop()
    {
        stop = true;

        ParticleSystem particles = gameObject.GetComponentInChildren<ParticleSystem>();
        particles.Stop();
        Destroy(gameObject, 2);
    }
}
