/*
 * When the player enters this trigger, it calls Spawn on the PlayerMovement component cached at
 * start. A stalactite that enters it gets stopFall.
 */
using UnityEngine;

public class KillTrigger : MonoBehaviour {

	private PlayerMovement playerMovement;
	
	void Start () {
		playerMovement = GameObject.Find("Player").GetComponent<PlayerMovement>();
	}

	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			playerMovement.Spawn ();
		}
		else if (other.tag == "Stalactite") {
			other.GetComponent<Stalactite>().stopFall ();
		}
	}
}
