/*
 * Records checkpoint progress from this object's name when the player enters. Checkpoint1 to
 * Checkpoint12 map to 1 to 12, and any other name maps to 1. Mathf.Max keeps the static
 * MyGameManager.checkPoint from ever decreasing.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	
	
	private string checkpoint;
	
	// Use this for initialization
	void Start () {
		// The name is read once here, so renaming the object afterwards does not change which
		// value it records.
		checkpoint = gameObject.name;
		
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			switch(checkpoint){
				case "Checkpoint1":
					// If checkPoint is already 5, entering Checkpoint1 leaves it at 5.
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 1);
					break;
				case "Checkpoint2":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 2);
					break;
				case "Checkpoint3":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 3);
					break;
				case "Checkpoint4":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 4);
					break;
				case "Checkpoint5":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 5);
					break;
				case "Checkpoint6":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 6);
					break;
				case "Checkpoint7":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 7);
					break;
				case "Checkpoint8":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 8);
					break;
				case "Checkpoint9":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 9);
					break;
				case "Checkpoint10":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 10);
					break;
				case "Checkpoint11":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 11);
					break;
				case "Checkpoint12":
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 12);
					break;
				default:
					MyGameManager.checkPoint = Mathf.Max(MyGameManager.checkPoint, 1);
					break;
			}
		}
	}    
}
