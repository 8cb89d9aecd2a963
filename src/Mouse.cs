/*
 * Moves a physics-driven cursor toward the point under the mouse and handles clicks according to
 * the hit collider's tag. Depending on the tag, a click picks up an object, plays the monster
 * animation, cracks rocks or starts stalactites falling. The cursor is taken from the debug source
 * or the cutscene once one is available. Update computes the ray, and FixedUpdate reuses it to
 * steer the cursor.
 */
using UnityEngine;
using System.Collections;

public class Mouse : MonoBehaviour {

	Ray ray;
	RaycastHit hit;

	public ParticleEmitter particle;
		
	public Transform			heldObject;

	public GameObject cursor;
	
	public Transform cursorRotTarget;
	
	public Transform cameraT;
	CameraSwitchTrigger camScript;


	Vector3 rayHit;

	
	AnimationClip				monsterBox;
	Transform animObject;
	
	float pushForce;
	
	CutScene cutScene;
	int rockHP;
	int ancientRockHP;
	
	private SoundPlayer soundPlayer;
	public AudioClip clickSound;
	public AudioClip owl;
	
	void Start () {
		Screen.showCursor = false;
		cutScene = GameObject.Find("cutScene01_trigger").GetComponent<CutScene>();
		camScript = GameObject.Find("moveArea").GetComponent<CameraSwitchTrigger>();
		
		soundPlayer = GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
	}
	
	void FixedUpdate() {
		if (cursor) {
			// This uses the ray stored by the latest Update, and rayHit holds the last point it
			// struck.
			if (Physics.Raycast (ray, out hit)) {
				// Speed is proportional to distance: a cursor 2 units from the target moves at 20
				// along its forward axis, which LookAt aimed at the hit point.
				pushForce = Vector3.Distance(cursor.transform.position, rayHit);
				cursor.rigidbody.velocity = cursor.transform.forward * pushForce * 10;
			}
			else {
				cursor.rigidbody.velocity = new Vector3(0, 0, 0);
			}
		}
	}

	void Update () {
		if (cursor == null && camScript.Debug) {
			cursor = camScript.debugCursor;
			// The light prefab is spawned at this component's position and is not stored.
			Instantiate(Resources.Load("_Prefabs/Cursor_light"), transform.position, transform.rotation); 
			particle = cursor.transform.GetChild (0).GetComponent<ParticleEmitter>();
		}
		else if (cursor == null && cutScene != null && cutScene.cutScene01) {
			cursor = cutScene.playableCursor.gameObject;
			Instantiate(Resources.Load("_Prefabs/Cursor_light"), transform.position, transform.rotation); 
			particle = cursor.transform.GetChild (0).GetComponent<ParticleEmitter>();
		}

		
		if (cursor) {
			ray = cameraT.camera.ScreenPointToRay (Input.mousePosition);
		
			if (Physics.Raycast (ray, out hit)) {
				rayHit = hit.point;
				cursorRotTarget.position = hit.point;
				cursor.transform.LookAt(cursorRotTarget);
				
				if (Input.GetButtonDown("Fire1")) {
					// A click widens the particle spread for a single frame, and clickIE restores
					// it to 0.5 on the next frame.
					particle.rndVelocity = new Vector3(5,5,5);
					soundPlayer.PlaySound (clickSound, cursor.transform, 0.3f, false, false, 1, 500);
					StartCoroutine(clickIE());
					if (hit.collider.tag == "Dragable" || hit.collider.tag == "Both") {
						
						heldObject = hit.collider.transform;
						ConfigurableJoint joint = heldObject.GetComponent<ConfigurableJoint>();
						if (heldObject.GetComponent<SetZtoZero>()) {
							Destroy (heldObject.gameObject.GetComponent("SetZtoZero"));
						}
						// Removing the joint, collider and rigidbody stops physics from working
						// against the position set each frame below.
						Destroy (joint);
						Destroy (heldObject.collider);
						Destroy (heldObject.rigidbody);
					}
					else if (hit.collider.tag == "Monster") {
						animObject = hit.transform.GetChild(0);
						PlayAnim ("monsterBox");
						soundPlayer.PlaySound (owl, hit.transform, 0.8f, false, false, 1, 500);
					}
					else if (hit.collider.tag == "RockBreakable" && rockHP != 2) {
						if (rockHP == 0) {
							hit.collider.GetComponent<RockBreakable>().Crack1();
						}
						else if (rockHP == 1) {
							hit.collider.GetComponent<RockBreakable>().Crack2();
						}
						rockHP += 1;
					}
					else if (hit.collider.tag == "RockBreakable" && rockHP == 2) {
						hit.collider.GetComponent<RockBreakable>().Break();
					}
					else if (hit.collider.tag == "Stalactite") {
						hit.collider.GetComponent<Stalactite>().startFall();
					}
					else if (hit.collider.tag == "FallingRock") {
						hit.collider.GetComponent<Stalactite>().startFall();
						hit.collider.GetComponent<Stalactite>().goPhysics();
					}
					else if (hit.collider.tag == "AncientStone" && ancientRockHP != 2) {
						if (ancientRockHP == 0) {
							hit.collider.GetComponent<AncientRock>().Crack1();
						}
						else if (ancientRockHP == 1) {
							hit.collider.GetComponent<AncientRock>().Crack2();
						}
						ancientRockHP += 1;
					}
					else if (hit.collider.tag == "AncientStone" && ancientRockHP == 2) {
						hit.collider.GetComponent<AncientRock>().Break();
					}
				}
				else if (Input.GetButtonUp("Fire1") && heldObject) {
					DropObject();
				}
				else if (heldObject && hit.collider.tag == "MoveArea") {
					heldObject.transform.position = cursor.transform.position + new Vector3 (0, -1, 0);
				}
			}
			else if (Input.GetButtonUp("Fire1") && heldObject) {
				DropObject();
			}
		}
	}
	
	/// <summary>
	/// Restores the physics removed on pickup. SetZtoZero is added only when absent, and the
	/// joint's locked zMotion and frozen rotation keep the object from moving along z or rotating.
	/// </summary>
	void DropObject () {
		if (!heldObject.GetComponent<SetZtoZero>()) {
			heldObject.gameObject.AddComponent("SetZtoZero");
		}
		heldObject.gameObject.AddComponent("BoxCollider");
		heldObject.gameObject.AddComponent("Rigidbody");
		heldObject.gameObject.AddComponent("ConfigurableJoint");
		ConfigurableJoint joint = heldObject.GetComponent<ConfigurableJoint>();
		joint.zMotion = ConfigurableJointMotion.Locked;
		heldObject.rigidbody.freezeRotation = true;
		heldObject = null;
	}
	
	/// <summary>
	/// Clears animObject after playing, so it must be assigned before each call.
	/// </summary>
	void PlayAnim (string anim) {
		if (animObject.GetComponent<MeshRenderer>()) {
			animObject.GetComponent<MeshRenderer>().enabled = true;
		}
		animObject.animation.Play (anim);
		animObject.animation.Sample ();
		animObject = null;
	}
	
	IEnumerator clickIE () {
		yield return null;
		particle.rndVelocity = new Vector3(0.5f,0.5f,0.5f);
	}
}
