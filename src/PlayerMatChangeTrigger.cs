/*
 * When the player enters, applies playerMat to the player's first two children and then destroys
 * this trigger, so the change happens only once.
 */
using UnityEngine;

public class PlayerMatChangeTrigger : MonoBehaviour {
	public Material playerMat;
	Transform playerPlane1;
	Transform playerPlane2;

	private void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			playerPlane1 = other.transform.GetChild(0);
			playerPlane2 = other.transform.GetChild(1);
			playerPlane1.renderer.material = playerMat;
			playerPlane2.renderer.material = playerMat;
			Destroy(gameObject);
		}
	}
}
