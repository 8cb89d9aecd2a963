/*
 * A falling rock with three switches. startFall turns on gravity once and makes it ignore
 * StalactiteIgnore colliders within 25 units. stopFall freezes it and thins its box collider in z.
 * goPhysics retags it Physics with continuous collision detection.
 */
using UnityEngine;

public class Stalactite : MonoBehaviour {

    /// <summary>
    /// Set on the first fall, so later startFall calls do nothing.
    /// </summary>
    bool dead;

    public void startFall()
    {
        if (!dead)
        {
            transform.rigidbody.useGravity = true;
            transform.rigidbody.isKinematic = false;
            dead = true;

            // Only colliders inside the sphere at this moment are ignored, and ones arriving later
            // still collide.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 25f);
            foreach (Collider c in hitColliders)
            {
                if (c.collider)
                {
                    if (c.collider.tag == "StalactiteIgnore")
                    {
                        Physics.IgnoreCollision(c.collider, transform.gameObject.collider);
                    }
                }
            }
        }
    }
    public void stopFall()
    {
        transform.rigidbody.useGravity = false;
        transform.rigidbody.isKinematic = true;
        BoxCollider bc = transform.GetComponent<BoxCollider>();
        // The x and y of size and center are kept, and only the depth and z-center are replaced.
        bc.size = new Vector3(bc.size.x,bc.size.y, 0.2f);
        bc.center = new Vector3(bc.center.x, bc.center.y, -0.38f);
    }
    public void goPhysics()
    {
        transform.gameObject.tag = "Physics";
        transform.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
    }
}
