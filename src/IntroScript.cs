/*
 * Runs the intro screen and its cutscene. Clicking an "IntroText" collider starts fading out both
 * prompts, and clicking an "IntroExit" collider quits. Once the prompt is fully transparent, the
 * ship animation and music start and three timed coroutines run: the camera switch at 5.5 s, the
 * crash effects at 14.83 s and the fade-plane fade at 21 s. The fields fade, t, colorStart and
 * colorEnd are used first for the prompt fade and then reused by fadeOut for the fade plane. Level
 * L01 loads once the ship animation passes 95%.
 */
using UnityEngine;
using System.Collections;

public class IntroScript : MonoBehaviour {

	Ray ray;
	RaycastHit hit;
	Transform cameraT;
	Transform clickHere;
	Transform clickExit;
	bool fade;
	float t;
	Transform animObject;
	Transform animObjectDone;
	Transform cam2;
	ParticleEmitter jetEngine;
	Transform star;
	Transform fadePlane;
	public AudioClip bass;
	public AudioClip introMusic;
	public AudioClip explosion;
	Color colorStart = Color.grey;
	Color colorEnd = Color.grey;
	
	void Start () {
		MyGameManager.Reset();
		Screen.showCursor = true;
		cameraT = Camera.main.transform;
		cam2	= 				GameObject.Find("Camera2").transform;
		star	= 				GameObject.Find("starFall").transform;
		clickHere = 			GameObject.Find("clickHere").transform;
		clickExit = 			GameObject.Find("clickExit").transform;
		colorStart = 			clickHere.renderer.material.color;
		colorEnd = 				clickHere.renderer.material.color;
		// The prompts fade from fully opaque to fully transparent while keeping their original RGB
		// values.
		colorStart.a = 			1;
		colorEnd.a = 			0;
	}
	
	void Update () {
		ray = cameraT.camera.ScreenPointToRay (Input.mousePosition);
		
		if (Physics.Raycast (ray, out hit)) {
			if (hit.collider.tag == "IntroText" && Input.GetButtonDown("Fire1")) {
				fade = true;
			}
			if (hit.collider.tag == "IntroExit" && Input.GetButtonDown("Fire1")) {
				Application.Quit();
			}
		}
		
		// Destroying the prompts' parent makes clickHere compare equal to null, which hands the
		// shared fade flag over to the fade-plane branch below.
		if (fade && clickHere != null) {
			t += Time.deltaTime;
			clickHere.renderer.material.SetColor ("_Color", Color.Lerp (colorStart, colorEnd, t * 1.5f));
			clickExit.renderer.material.SetColor ("_Color", Color.Lerp (colorStart, colorEnd, t * 1.5f));
			// Color.Lerp clamps its factor, so alpha reaches exactly 0 once t * 1.5 >= 1, about
			// 0.67 s after the click.
			if (clickHere.renderer.material.color.a == 0) {
				animObject = 	GameObject.Find("GrL_Ship").transform;
				// PlayAnim clears animObject, so this second reference keeps the ship available
				// for the completion check further down.
				animObjectDone = 	GameObject.Find("GrL_Ship").transform;
				animObject.GetComponent<AudioSource>().audio.Play();
				jetEngine = animObject.GetChild(1).GetComponent<ParticleEmitter>();
				PlayAnim("intro_cutScene01");
				PlaySound (introMusic, cam2, 0.1f, false);
				StartCoroutine(camSwitch(5.5f, cameraT, cam2));
				StartCoroutine(crash());
				StartCoroutine(fadeOut());
				Object.Destroy (clickHere.transform.parent.gameObject);
				Object.Destroy (clickExit.transform.parent.gameObject);
				Screen.showCursor = false;
				// This stops the fade timer until fadeOut sets the flag again with t reset.
				fade = false;
			}
		}
		else if (fade && fadePlane != null) {
			// Here the factor is t alone, so the fade plane goes from transparent to opaque in 1
			// s.
			t += Time.deltaTime;
			fadePlane.renderer.material.SetColor ("_Color", Color.Lerp (colorStart, colorEnd, t));
		}
		
		if (animObjectDone != null) {
			if (animObjectDone.animation["intro_cutScene01"].normalizedTime >= 0.95f) {
				Application.LoadLevel ("L01");
			}
		}
	}
	
	/// <summary>
	/// Shows the mesh if it has one, then starts the clip and samples it so the first pose appears
	/// at once. animObject is cleared afterwards, so callers must assign it before each call.
	/// </summary>
	void PlayAnim (string anim) {
		if (animObject.GetComponent<MeshRenderer>()) {
			animObject.GetComponent<MeshRenderer>().enabled = true;
		}
		animObject.animation.Play (anim);
		animObject.animation.Sample ();
		animObject = null;
	}
	
	/// <summary>
	/// The camera and the AudioListener are swapped together, so only one listener stays enabled.
	/// </summary>
	IEnumerator camSwitch(float wait, Transform camOff, Transform camOn) {
		yield return new WaitForSeconds(wait);
		camOff.GetComponent<AudioListener>().enabled = false;
		camOff.GetComponent<Camera>().enabled = false;
		camOn.GetComponent<AudioListener>().enabled = true;
		camOn.GetComponent<Camera>().enabled = true;
	}
	
	/// <summary>
	/// The smoke is parented to the ship so it follows the animation. animObject is reassigned
	/// before each PlayAnim call because PlayAnim clears it.
	/// </summary>
	IEnumerator crash () {
		yield return new WaitForSeconds (14.83f);
		jetEngine.emit = false;
		GameObject toonSmoke = (GameObject)Instantiate(Resources.Load("_Prefabs/Ship_broken_smoke"), GameObject.Find("GrL_Ship").transform.position, GameObject.Find("GrL_Ship").transform.rotation); 
		toonSmoke.transform.parent = GameObject.Find("GrL_Ship").transform;
		animObject = star;
		PlayAnim("intro_cutScene_starFall");
		animObject = cam2;
		PlayAnim("intro_cutScene_cam2");
		PlaySound (bass, cam2, 0.2f, false);
		PlaySound (explosion, cam2, 0.2f, false);
	}
	
	IEnumerator fadeOut () {
		yield return new WaitForSeconds (21.0f);
		// Resetting t restarts the lerp. The alpha values are reversed from Start, so the plane
		// fades in.
		t = 0;
		fade = true;
		fadePlane = GameObject.Find("fadePlane").transform;
		colorStart = 			fadePlane.renderer.material.color;
		colorEnd = 				fadePlane.renderer.material.color;
		colorStart.a = 			0;
		colorEnd.a = 			1;
		PlaySound (bass, cam2, 0.4f, false);
	}
	
	/// <summary>
	/// Plays the clip on a temporary object placed at and parented to tf. A non-looping 2 s clip is
	/// destroyed at 2.1 s. Looping sources are never destroyed here.
	/// </summary>
	private void PlaySound (AudioClip sound, Transform tf, float clipVolume, bool loop) {
		GameObject go 				= new GameObject("Temporary GameObject (Sound)"); 
		AudioSource auSource 		= go.AddComponent("AudioSource") as AudioSource;
		auSource.clip 				= sound; 
		auSource.audio.volume 		= clipVolume;
		auSource.audio.pitch  		= 1.0f;
		auSource.loop		 		= loop;
		go.transform.parent 		= tf;
		go.transform.position 		= tf.position;
		auSource.Play();

		if (!loop) {
			Destroy (go, sound.length + 0.1f);
		}
	}
}
