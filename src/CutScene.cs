/*
 * Runs the opening cutscene. When the player first enters, control is taken away, the cursor plays
 * cutScene_01 with its particles, light and the theme music. A star-fall sound follows after 1.5 s
 * and a logo after 16.4 s. Once the clip is 99% done, Update spawns the playable cursor, returns
 * control, aims the monster's eyes at it, and destroys the cursor's parent and this object.
 */
using UnityEngine;
using System.Collections;

public class CutScene : MonoBehaviour {
	
	Transform animObject;
	public Transform cursor;
	
	bool onceCheck = false;
	public bool cutScene01 = false;
	
	public GameObject playableCursor;
	
	PlayerMovement playerMoveScript;
	
	EyesLookAt eyesScript;
	
	private SoundPlayer soundPlayer;
	public AudioClip starFallSound;
	
	// Use this for initialization
	void Start () {
	
		playerMoveScript = GameObject.Find("Player").GetComponent<PlayerMovement>();
		eyesScript = GameObject.Find("Monster").GetComponent<EyesLookAt>();
		soundPlayer = GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// cutScene01 ensures the hand-off runs only once.
		if (cursor.animation["cutScene_01"].normalizedTime >= .99 && cutScene01 == false) {
			playableCursor = (GameObject)Instantiate(Resources.Load("_Prefabs/Cursor_prefab"), cursor.position, cursor.rotation);
			cutScene01 = true;
			playerMoveScript.canControl = true;
			// FindCursor looks up Cursor_prefab(Clone) by name, so it must come after the
			// Instantiate above.
			eyesScript.FindCursor();
			if(cursor.parent){
				Destroy(cursor.parent.gameObject);
			}
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(other.collider.tag == "Player" && onceCheck == false){
			playerMoveScript.canControl = false;
			animObject = cursor;
			PlayAnim("cutScene_01");
			StartCoroutine(spawnLogo());
			StartCoroutine(soundIE());
			onceCheck = true;
		}
	}
	
	/// <summary>
	/// Each call spawns a new theme-song object. animObject is cleared at the end, so it only holds
	/// a value during this call.
	/// </summary>
	void PlayAnim(string anim){
		Instantiate(Resources.Load("_Prefabs/MainThemeSong"), this.transform.position, this.transform.rotation);
		animObject.animation.Play(anim);
		animObject.GetComponent<MeshRenderer>().enabled = true;
		if(anim == "cutScene_01"){
			animObject.GetChild(0).GetComponent<ParticleRenderer>().enabled = true;
			animObject.GetChild(1).GetComponent<Light>().enabled = true;
		}
		// Sample applies the clip's current pose immediately instead of waiting for the next
		// animation update.
		animObject.animation.Sample();
		animObject = null;
	}
	
	IEnumerator spawnLogo(){
		yield return new WaitForSeconds(16.4f);
		Instantiate(Resources.Load("_Prefabs/Logo"), new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + 3, playerMoveScript.transform.position.z - 5), transform.rotation);
	}
	
	IEnumerator soundIE(){
		yield return new WaitForSeconds(1.5f);
		soundPlayer.PlaySound(starFallSound, cursor, 1, false, true, 25, 500);
	}
	
}
