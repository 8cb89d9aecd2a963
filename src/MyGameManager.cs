/*
 * Keeps one static checkpoint value, and Reset sets it back to zero.
 */
using UnityEngine;

public class MyGameManager : MonoBehaviour {
	
	public static int checkPoint = 0;
	
	public static void Reset () {
		checkPoint = 0;
	}
}
