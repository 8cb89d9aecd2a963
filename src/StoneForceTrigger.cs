using UnityEngine;

public class StoneForceTrigger : MonoBehaviour {

    Movable stoneScript;
    public bool customPower;
    public float power;
	
    /// <summary>
    /// The Movable component is cached on entry; the stay and exit handlers use the colliding
    /// object's own, so each block's particles follow that block.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.collider.tag == "Movable")
        {
            stoneScript = other.GetComponent<Movable>();
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.collider.tag == "Movable")
        {
            if (customPower)
            {
                // AddForce runs every physics step while the stone is inside, so the push keeps
                // building; without customPower the force defaults to 10.
                other.rigidbody.AddForce(transform.forward * power);
            }
            else
            {
                other.rigidbody.AddForce(transform.forward * 10);

            }
            if (!other.GetComponent<Movable>().partParticle.emit)
            {
                other.GetComponent<Movable>().partParticle.emit = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.collider.tag == "Movable")
        {
            if (other.GetComponent<Movable>().partParticle.emit)
            {
                other.GetComponent<Movable>().partParticle.emit = false;
            }
        }
    }
}
