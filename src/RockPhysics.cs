/*
 * Fades a rock piece out: about one second after its first frame, its material alpha drops from 1
 * to 0 over 0.5 s, then the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class RockPhysics : MonoBehaviour {
	Color colorStart = Color.white;
	Color colorEnd = Color.white;
	bool fade;
	float t;
	
	void Start () {
		colorStart.a = 1;
		colorEnd.a = 0;
	}
	
	void Update () {
        StartCoroutine(waitIE(1)); //fade out
		
		if (fade) {
			t += Time.deltaTime;
		}
	    renderer.material.SetColor("_Color", Color.Lerp(colorStart, colorEnd, t*2));
		
		if (renderer.material.color.a == 0) {
			Destroy(gameObject);
		}
	}
	
	IEnumerator waitIE(float amount) {
		yield return new WaitForSeconds(amount);
		fade = true;
	}
}
