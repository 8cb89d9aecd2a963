/*
 * Runs a breakable rock: Crack1 and Crack2 swap in damage materials, and the first Break call
 * removes the ground piece's collider, hides the rock, plays a sound, throws four physics rock
 * pieces and blasts nearby falling rocks. After that, Update fades the ground piece's alpha from 1
 * to 0 and then destroys this object.
 */
using UnityEngine;

public class RockBreakable : MonoBehaviour {
	private bool broken;
	public Transform fadeGround;
	private float t;
	Color colorStart = Color.grey;
	Color colorEnd = Color.grey;
	public Material crack1Mat;
	public Material crack2Mat;
	private GameObject physicsRock;
	public AudioClip breakSound;
	private SoundPlayer soundPlayer;
	
	void Start () {
		// Both colors start from the ground material's color and differ only in alpha, so the fade
		// changes transparency alone.
		colorStart = fadeGround.renderer.material.color;
		colorEnd = fadeGround.renderer.material.color;
		colorStart.a = 1;
		colorEnd.a = 0;
		soundPlayer = GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
	}
	
	void Update () {
		if (broken) {
			t += Time.deltaTime;
		    // t*2 reaches 1 after 0.5 s; Lerp clamps there, so alpha lands on exactly 0 and the
		    // destroy check passes.
		    fadeGround.renderer.material.SetColor("_Color", Color.Lerp(colorStart, colorEnd, t*2));
			if (fadeGround.renderer.material.color.a == 0) {
				Destroy(gameObject);
			}
		}
	}
	
	public void Break() {
		// Only the first call does the breaking work.
		if (!broken) {
			Destroy (fadeGround.GetComponent<BoxCollider>());
			gameObject.GetComponent<MeshRenderer>().enabled = false;
			soundPlayer.PlaySound(breakSound, transform, 0.7f, false, false, 1, 500);
			
			// Four Rock_physics copies are placed 7 units toward +z, shifted in x by +7.5, +5,
			// -7.5 and -5 with different scale changes; physicsRock ends up holding only the last
			// one.
			physicsRock = Instantiate(Resources.Load("_Prefabs/Rock_physics"), new Vector3(transform.position.x, transform.position.y, transform.position.z+7), transform.rotation) as GameObject;
			physicsRock.transform.position = new Vector3(physicsRock.transform.position.x + 7.5f, physicsRock.transform.position.y, physicsRock.transform.position.z);
			physicsRock.transform.localScale = new Vector3(physicsRock.transform.localScale.x + 3, physicsRock.transform.localScale.y + 2, physicsRock.transform.localScale.z);
			
			physicsRock = Instantiate(Resources.Load("_Prefabs/Rock_physics"), new Vector3(transform.position.x, transform.position.y, transform.position.z+7), transform.rotation) as GameObject;
			physicsRock.transform.position = new Vector3(physicsRock.transform.position.x + 5, physicsRock.transform.position.y, physicsRock.transform.position.z);
			physicsRock.transform.localScale = new Vector3(physicsRock.transform.localScale.x - 1, physicsRock.transform.localScale.y - 2, physicsRock.transform.localScale.z);
			
			physicsRock = Instantiate(Resources.Load("_Prefabs/Rock_physics"), new Vector3(transform.position.x, transform.position.y, transform.position.z+7), transform.rotation) as GameObject;
			physicsRock.transform.position = new Vector3(physicsRock.transform.position.x - 7.5f, physicsRock.transform.position.y, physicsRock.transform.position.z);
			physicsRock.transform.localScale = new Vector3(physicsRock.transform.localScale.x + 1, physicsRock.transform.localScale.y, physicsRock.transform.localScale.z);
			
			physicsRock = Instantiate(Resources.Load("_Prefabs/Rock_physics"), new Vector3(transform.position.x, transform.position.y, transform.position.z+7), transform.rotation) as GameObject;
			physicsRock.transform.position = new Vector3(physicsRock.transform.position.x - 5, physicsRock.transform.position.y, physicsRock.transform.position.z);
			
			// Rigidbodies tagged FallingRock within 10 units get an explosion of force 40000 from
			// a point 1 below and 7 toward +z, radius 5, upward modifier 3.
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 10);
		    foreach (var hitCollider in hitColliders) {
		        if (hitCollider.collider.tag == "FallingRock" && hitCollider.rigidbody) {
		            hitCollider.rigidbody.AddExplosionForce(40000, new Vector3(transform.position.x, transform.position.y-1, transform.position.z+7), 5, 3);
		        }
		    }
		}
		broken = true;
	}
	
	public void Crack1() {
		renderer.material = crack1Mat;
	}
	
	public void Crack2() {
		renderer.material = crack2Mat;
	}
}
