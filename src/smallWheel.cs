/*
 * Copies the wheel's rotation each frame. When elevator is set, it also follows elevatorT's x and
 * y plus the offsets, keeping its own z.
 */
using UnityEngine;

public class smallWheel : MonoBehaviour {

    public Transform wheel;
    public Transform elevatorT;
    public bool elevator;
    public float offsetX;
    public float offsetY;
	
	// Update is called once per frame
	void Update () 
    {
        transform.eulerAngles = wheel.transform.eulerAngles;

        if (elevator)
        {
            transform.position = new Vector3(elevatorT.position.x + offsetX, elevatorT.position.y + offsetY, transform.position.z);
        }

	}
}
