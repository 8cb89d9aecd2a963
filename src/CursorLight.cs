/*
 * A light that follows the playable cursor at z = -10 and dims by 0.5 per second.
 * CursorPhysicsCheck raises its intensity while the cursor touches glow worms.
 */
using UnityEngine;

public class CursorLight : MonoBehaviour {
	
	Transform cursor;
	Light cursorLight;
	
	private ParticleEmitter part;
	
	// Use this for initialization
	void Start () {
		cursor = (GameObject.Find("Cursor_prefab(Clone)")).transform;
		// Passes this light to the cursor's CursorPhysicsCheck, which finds it by the name
		// Cursor_light(Clone).
		cursor.GetComponent<CursorPhysicsCheck>().FindLight();
		cursorLight = transform.GetComponent<Light>();
		// This flips whatever enabled state the light has when Start runs.
		ToggleLight();
		
		part = transform.GetChild(0).GetComponent<ParticleEmitter>();
	}
	
	// Update is called once per frame
	void Update () {
		if (cursor != null)
		{
			transform.position = new Vector3(cursor.position.x, cursor.position.y, -10);
		}
		
		cursorLight.intensity -= Time.deltaTime * .5f;
		
		// The child emitter runs only above intensity 0.5. At exactly 0.5, neither branch runs and
		// the emitter keeps its state.
		if (cursorLight.intensity < .5f){
			part.emit = false;
		}
		else if (cursorLight.intensity > .5f){
			part.emit = true;
		}
		
	}
	
	public void ToggleLight(){
		if (cursorLight.enabled == false){
			cursorLight.enabled = true;
		}
		else if(cursorLight.enabled == true){
			cursorLight.enabled = false;
			
		}
	}
}
