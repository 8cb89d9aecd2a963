/*
 * Whenever the object has moved since the last frame, its z is snapped back to 0.
 */
using UnityEngine;

public class SetZtoZero : MonoBehaviour {
    Vector3 lastPos = Vector3.zero;
	
	void Update () {
        if (lastPos != transform.position) {
		    transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
        lastPos = transform.position;
	}
}
