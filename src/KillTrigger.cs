using UnityEngine;

public class KillTrigger : MonoBehaviour {

	private PlayerMovement Player;
	
	void Start () {
		Player = GameObject.Find("Player").GetComponent<PlayerMovement>();
	}

	/// <summary>
	/// The player respawns, while a stalactite entering the zone is stopped.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			Player.Spawn ();
		}
		else if (other.tag == "Stalactite") {
			other.GetComponent<Stalactite>().stopFall ();
		}
	}
}
