/*
 * On the cursor, this drains light from glow worms it touches and feeds it into the cursor light.
 * Each frame, it also ignores collisions with colliders within 10 units not tagged Cursor or
 * Physics. FindLight must run before the first trigger contact; CursorLight.Start calls it.
 */
using UnityEngine;

public class CursorPhysicsCheck : MonoBehaviour {
	
	Light glow;
	Light cursorGlow;
	
	Transform cursorLight;
	
	
	public void FindLight(){
		cursorLight = GameObject.Find("Cursor_light(Clone)").transform;
		cursorGlow = cursorLight.GetComponent<Light>();
		
	}
	
	void OnTriggerStay(Collider other) {
		if (other.gameObject.tag == "GlowWorm") {
			glow = other.gameObject.GetComponent<Light>();
			if (glow.intensity > 0f){
				// The worm loses 10 intensity per second, and the cursor gains 7 per second only
				// while the worm is above 0.5.
				glow.intensity -= Time.deltaTime * 10f;
			}
			if(glow.intensity > .5){
				cursorGlow.intensity += Time.deltaTime * 7;
				
			}
		}
	}
	
	void Update () {
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 10);
        foreach (Collider hit in hitColliders) {
            if(hit.collider && hit.collider.tag != "Cursor" && hit.collider.tag != "Physics"){
				Physics.IgnoreCollision(hit.collider, gameObject.collider);
			}
			else if(hit.collider.tag == "Player"){
				Physics.IgnoreCollision(hit.collider, gameObject.collider);
			}
        }
	}
}
