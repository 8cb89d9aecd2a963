/*
 * Drifts the object steadily. Lerping by deltaTime toward a point offset by (1,0,-0.5) moves it 1
 * unit per second in x and 0.5 in -z, whatever the frame rate.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		Vector3 moveTo = new Vector3(this.transform.position.x + 1, this.transform.position.y, this.transform.position.z - .5f);
		this.transform.position =  Vector3.Lerp(this.transform.position, moveTo, Time.deltaTime);
	}
}
