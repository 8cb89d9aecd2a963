/*
 * Spins the object about Y by rate degrees per frame, adding nothing on the first frame.
 */
using UnityEngine;

public class waterLightRot : MonoBehaviour {

    float offset;
    public float rate;
    void Update()
    {
        transform.eulerAngles += new Vector3(0, offset, 0);
        offset = rate;
        offset = offset % 360;
    }
}
