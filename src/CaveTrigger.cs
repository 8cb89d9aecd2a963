/*
 * On the player's first entry, this moves the player's first two children to layer 9 and toggles
 * the cursor light. It then swaps the ambient sound object for the cave prefab and destroys
 * itself. ToggleLight flips the light's current state rather than setting it.
 */
using UnityEngine;

public class CaveTrigger : MonoBehaviour {
	
	public AudioClip cave;
	
	bool onceCheck = false;
	
	void OnTriggerEnter(Collider other){
		
		//change layer of player to ignore particle
		if(other.tag == "Player" && onceCheck == false){
			other.transform.GetChild(0).gameObject.layer = 9;
			other.transform.GetChild(1).gameObject.layer = 9;
			GameObject.Find("Cursor_light(Clone)").GetComponent<CursorLight>().ToggleLight();
			Destroy(GameObject.Find("AmbientSound"));
			Instantiate(Resources.Load("_Prefabs/Ambient_cave"), transform.position, transform.rotation);
			onceCheck = true;
			Destroy(gameObject);
			
		}
	}
}
