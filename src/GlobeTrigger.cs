/*
 * A globe slot that accepts a ship part. A red globe takes a Movable object carrying SetZtoZero,
 * and a blue globe takes the cursor once it has stayed inside for 1.5 s. On acceptance, the object
 * is parented 0.5 in front of the globe, made kinematic and has its particles stopped, and the
 * matching ship part is tinted white. redDone and blueDone make each acceptance happen once.
 */
using UnityEngine;

public class GlobeTrigger : MonoBehaviour {
	
	public bool red;
	public bool blue;
	
	Transform globe;
	Transform player;
	
	Mouse mouseScript;
	
	public Transform blueShipPart;
	public Transform redShipPart;
	
	public bool redDone = false;
	public bool blueDone = false;
	
	float t = 0f;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player").transform;
		mouseScript = player.GetComponent<Mouse>();
		
	}
	
	void OnTriggerStay(Collider other){
		
		
		if(red == true && other.gameObject.tag == "Movable" && other.gameObject.GetComponent<SetZtoZero>() && redDone == false){
			// Untagging the object, disabling SetZtoZero and removing its box collider keep this
			// check and other Movable handling from matching it again.
			other.gameObject.tag = "Untagged";
			other.gameObject.GetComponent<SetZtoZero>().enabled = false;
			
			Destroy(other.transform.GetComponent<BoxCollider>());
			
			other.transform.parent = this.transform;
			other.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 0.5f);
			other.rigidbody.isKinematic = true;
			other.transform.GetChild(0).GetComponent<ParticleEmitter>().emit = false;
			
			redShipPart.renderer.material.SetColor("_TintColor", Color.white);
			
			redDone = true;
		}
		
		if(blue == true && other.gameObject.tag == "Cursor" && blueDone == false){
			t += Time.deltaTime;
			
			// t adds up time across stay frames, and OnTriggerExit resets it, so the cursor must
			// stay inside for 1.5 s without leaving.
			if(t > 1.5){
				// Disabling the player's Mouse script is the only thing that takes control of the
				// cursor away before it is moved into place.
				mouseScript.enabled = false;
				
				other.rigidbody.isKinematic = true;
				
				other.transform.parent = this.transform;
				other.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 0.5f);
				other.transform.eulerAngles = new Vector3(0, -180, 0);
				other.transform.GetChild(0).GetComponent<ParticleEmitter>().emit = false;
				
				blueShipPart.renderer.material.SetColor("_TintColor", Color.white);
				
				blueDone = true;
				
			}
		}
	}
		
	
	void OnTriggerExit(Collider other){
		if(blue == true && other.gameObject.tag == "Cursor" && blueDone == false){
			t = 0f;
		}
	}
	
}
