/*
 * Shows the named debris sprite, flings it with a randomized push and spin, and destroys it after
 * four seconds.
 */
using UnityEngine;

public class PhysicalDebris : MonoBehaviour
{   
	public void Init(string spriteName, int direction, Vector3 position, float forceX = 320, float forceY = 1020, float randomForceFactor = 200, float randomTorqueFactor = 1000)
	{
        GetComponent<tk2dSprite>().SetSprite(spriteName);

        transform.position = position;
        // With the defaults and direction 1, the push is 320–520 on x and 1020–1220 on y. With
        // direction -1, x is -320 to -120.
        rigidbody2D.AddForce(new Vector2(direction * forceX + Random.Range(0, randomForceFactor), forceY + Random.Range(0, randomForceFactor)));
        rigidbody2D.AddTorque(direction * 9000 + Random.Range(-randomTorqueFactor, randomTorqueFactor));
        Destroy(gameObject, 4.0f);
	}
}
