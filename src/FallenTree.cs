/*
 * Plays a thud when anything other than the cursor, the player, Physics or MoveArea objects, or
 * StoneForcePush enters, at most once per 0.5 s. ready starts false and is cleared on each thud.
 * The delay coroutine sets it again after half a second, which also mutes the first half-second
 * after Start.
 */
using UnityEngine;
using System.Collections;

public class FallenTree : MonoBehaviour {
	private SoundPlayer soundPlayer;
	public AudioClip thud;
	bool ready = false;
	
	// Use this for initialization
	void Start () {
		soundPlayer = GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
		StartCoroutine(delay());
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.collider.tag != "Cursor" && other.collider.tag != "Physics" && other.collider.tag != "MoveArea" && other.collider.tag != "Player" && other.gameObject.name != "StoneForcePush" && ready == true){
			soundPlayer.PlaySound(thud, transform, .5f, false, false, 10, 500);
			ready = false;
			StartCoroutine(delay());
		}
	}
	
	IEnumerator delay(){
		yield return new WaitForSeconds(.5f);
		ready = true;
	}
}
