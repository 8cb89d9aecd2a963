/*
 * Pressing Use picks up the object tracked in this trigger by parenting it here, centring it and
 * making it kinematic. Pressing Use again releases every child, setting rotation and z to zero and
 * re-adding a z-locked joint with frozen rotation.
 */
using UnityEngine;

public class PlayerHold : MonoBehaviour {
	
	private Transform objectInTrigger;
	
	public bool holdingObject;

	private void OnTriggerEnter(Collider other) {
		// Only the first Movable or Both object is tracked, and later ones are ignored until that
		// object leaves.
		if ((other.gameObject.tag == "Movable" || other.gameObject.tag == "Both") && objectInTrigger == null) {
			objectInTrigger = other.gameObject.transform;
		}
	}
	
	private void OnTriggerExit(Collider other) {
		if ((other.gameObject.tag == "Movable" || other.gameObject.tag == "Both") && other.transform == objectInTrigger) {
			objectInTrigger = null;
		}
	}
	
	void Update () {
		if (Input.GetButtonDown("Use") && !holdingObject && objectInTrigger != null) {
			objectInTrigger.parent = transform;
			// Transforming the local origin puts the object exactly at this transform's position.
			objectInTrigger.transform.position = transform.TransformPoint (new Vector3(0,0,0));
			holdingObject = true;
			if (objectInTrigger.GetComponent<SetZtoZero>()) {
				Destroy (objectInTrigger.gameObject.GetComponent("SetZtoZero"));
			}
			Destroy (objectInTrigger.GetComponent<ConfigurableJoint>());
			objectInTrigger.rigidbody.isKinematic = true;
		}
		else if (Input.GetButtonDown("Use") && holdingObject) {
			// Every child of this transform is released, not only the object that was picked up.
			foreach (Transform child in transform) {
				child.parent = null;
				child.transform.rotation = Quaternion.Euler (0,0,0);
				child.transform.position = new Vector3 (child.transform.position.x, child.transform.position.y, 0);
				if (!child.GetComponent<SetZtoZero>()) {
					child.gameObject.AddComponent("SetZtoZero");
				}
				child.gameObject.AddComponent("ConfigurableJoint");
				child.GetComponent<ConfigurableJoint>().zMotion = ConfigurableJointMotion.Locked;
				child.rigidbody.freezeRotation = true;
				child.rigidbody.isKinematic = false;
			}
			holdingObject = false;
		}
	}
}
