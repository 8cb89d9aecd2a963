/*
 * A glow worm that recharges after being drained. Below intensity 0.1 it stops its particles and
 * counts time. After 15 s it regains 2 intensity per second, with particles on, until it passes
 * 3.9, and then the counter resets.
 */
using UnityEngine;

public class GlowWorm : MonoBehaviour {
	private Light glow;
	
	float t = 0f;
	
	private ParticleEmitter part;
	
	float limit = 15f;
	
	// Use this for initialization
	void Start () {
		part = transform.GetChild(0).GetComponent<ParticleEmitter>();
		glow = gameObject.GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () {
		if(glow.intensity < .1){
			t += Time.deltaTime;
			part.emit = false;
		}
		
		// t only grows below 0.1, but it stays above the limit once reached, so recharging
		// continues until the else branch resets t.
		if(t > limit && glow.intensity < 4){
			glow.intensity += Time.deltaTime * 2f;
			part.emit = true;
		}
		else if(t > limit && glow.intensity > 3.9){
			
			t = 0f;
		}
	}
}
