/*
 * Scrolls the main texture sideways by rate per frame, kept within one tile by the modulo.
 */
using UnityEngine;

public class WaterMovement : MonoBehaviour {
    
    float offset;
    public float rate;
    void Update()
    {
            renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        offset += rate;
        offset = offset % 1;
    }
}
