/*
 * Moves a camera with the player. It steps 29.4 units sideways when the player leaves the left or
 * right screen edge, and it sets a new target height when the player enters the top or bottom
 * fifth of the screen. The camera then eases toward that target each frame. It also fades an intro
 * plane from opaque to clear and destroys it. The waitIE coroutine re-enables horizontal steps 0.4
 * s after each one. waitIE2 lets the camera resume holding its height 0.4 s after the last
 * vertical change.
 */
using UnityEngine;
using System.Collections;

public class CameraSwitchTrigger : MonoBehaviour {
	
	public Transform cameraPos;
	public Transform player;
	
	private Vector3 Pos = Vector3.zero;
	private Vector3 heightPos = Vector3.zero;
	private Vector3 playerScreenPos;
	
	private bool onceCheck = true;
	private bool onceCheck2 = true;
	
	public bool Debug = false;
	public GameObject debugCursor;
	
	private Transform fadePlane;
	private Color colorStart = Color.grey;
	private Color colorEnd = Color.grey;
	private float t = 0f;
	
	// Use this for initialization
	void Start () {
		Pos = cameraPos.position;
		heightPos = cameraPos.position;
		
		fadePlane = GameObject.Find("introFadePlane").transform;
		
		colorStart = fadePlane.renderer.material.color;
		colorEnd = fadePlane.renderer.material.color;
		
		colorStart.a = 1;
		colorEnd.a = 0;
		
		if(Debug){
			debugCursor = (GameObject)Instantiate(Resources.Load("_Prefabs/Cursor_prefab"), player.position, player.rotation);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(fadePlane){
			t += Time.deltaTime;
			// The lerp factor t times 0.25 reaches 1 at 4 s. Alpha falls from 1 to 0 over that
			// time, so it drops below 0.05 at about 3.8 s and the plane is destroyed.
			fadePlane.renderer.material.SetColor("_Color", Color.Lerp(colorStart, colorEnd, t * .25f));
			if(fadePlane.renderer.material.GetColor("_Color").a < 0.05f){
				Destroy(fadePlane.gameObject);
			}
		}
	
		if(player){
			playerScreenPos = cameraPos.camera.WorldToScreenPoint(player.position);
			
			if(playerScreenPos.y > .8f * Screen.height){
				heightPos = new Vector3(Pos.x, player.position.y, Pos.z);
				onceCheck2 = false;
				StartCoroutine(waitIE2());
			}
			else if(playerScreenPos.y < .2f * Screen.height){
				heightPos = new Vector3(Pos.x, player.position.y + 5, Pos.z);
				onceCheck2 = false;
				StartCoroutine(waitIE2());
			}
			else if(onceCheck2){
				heightPos = new Vector3(Pos.x, cameraPos.position.y, Pos.z);
			}

			if(playerScreenPos.x > 1f * Screen.width && onceCheck){
				// heightPos was built above from the old Pos, so the new x only reaches the camera
				// from the next frame on.
				Pos.x = Pos.x + 29.4f;
				onceCheck = false;
				StartCoroutine(waitIE());
			}
			else if(playerScreenPos.x < 0f * Screen.width && onceCheck){
				Pos.x = Pos.x - 29.4f;
				onceCheck = false;
				StartCoroutine(waitIE());
			}
			
			// The factor Time.deltaTime * 2 closes roughly that fraction of the remaining gap each
			// frame, giving an eased rather than instant move.
			cameraPos.position = Vector3.Lerp(cameraPos.position, heightPos, Time.deltaTime * 2f);
		}
		
	}
	
	IEnumerator waitIE(){
		yield return new WaitForSeconds(.4f);
		onceCheck = true;
	}
	
	IEnumerator waitIE2(){
		yield return new WaitForSeconds(.4f);
		onceCheck2 = true;
	}
	
}
