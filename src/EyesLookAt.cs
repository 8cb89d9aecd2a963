/*
 * Turns this object toward the cursor and clamps its yaw to 140 to 230 degrees. It does nothing
 * until FindCursor has been called, which CutScene does after spawning the cursor.
 */
using UnityEngine;

public class EyesLookAt : MonoBehaviour {
	
	Transform cursor;
	
	// Update is called once per frame
	void Update () {
		if (cursor != null)
		{
			transform.LookAt(cursor);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.Clamp(transform.eulerAngles.y, 140, 230), transform.eulerAngles.z);
		}
		
	}
	
	public void FindCursor(){
		cursor = (GameObject.Find("Cursor_prefab(Clone)")).transform;
	}
}
