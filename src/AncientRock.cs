/*
 * Plays a rock breaking in three steps that are triggered from outside. Crack1 swaps in the first
 * crack material and shows two of the five ray meshes along with the light. Crack2 swaps in the
 * second material, shows the other three rays and raises the light's intensity. Break spawns fuel
 * and four physics fragments, pushes nearby falling rocks, turns the water trigger back on and
 * destroys the parent. Every method depends on the child references and scene objects that Start
 * looks up.
 */
using UnityEngine;

public class AncientRock : MonoBehaviour {
	
	private Light ancientLight;
	/// <summary>
	/// The five ray children. Crack1 turns on the renderers of rays 3 and 4, and Crack2 turns on
	/// rays 1, 2 and 5.
	/// </summary>
	private Transform gRay1;
	private Transform gRay2;
	private Transform gRay3;
	private Transform gRay4;
	private Transform gRay5;
	private Transform rock;
	
	public Material crack1Mat;
	public Material crack2Mat;
	
	
	private GlobeTrigger waterTrigger;
	
	private GameObject physicsRock;
	
	private SoundPlayer soundPlayer;
	
	public AudioClip breakSound;
	
	// Use this for initialization
	void Start () {
		//Child object 
		gRay1 = transform.GetChild(0);
		// The child order is fixed by these lookups: indices 0 to 4 are rays, 5 holds the Light
		// and 6 is the rock mesh. Reordering the children in the hierarchy breaks every method
		// below.
		gRay2 = transform.GetChild(1);
		gRay3 = transform.GetChild(2);
		gRay4 = transform.GetChild(3);
		gRay5 = transform.GetChild(4);
		ancientLight = transform.GetChild(5).GetComponent<Light>();
		rock = transform.GetChild(6);
		waterTrigger = GameObject.Find("water_globe_trigger").GetComponent<GlobeTrigger>();
		// GameObject.Find skips inactive objects, so the trigger must be active when Start runs.
		// It is hidden here and stays hidden until Break reactivates it.
		waterTrigger.gameObject.active = false;
		soundPlayer = GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
	}
	
	public void Crack1(){
		rock.renderer.material = crack1Mat;
		gRay4.GetComponent<MeshRenderer>().enabled = true;
		gRay3.GetComponent<MeshRenderer>().enabled = true;
		// Crack2 only raises the intensity and never enables the light, so the light becomes
		// visible only after Crack1 has run.
		ancientLight.enabled = true;
	}	
	
	public void Crack2(){
		rock.renderer.material = crack2Mat;
		gRay2.GetComponent<MeshRenderer>().enabled = true;
		gRay1.GetComponent<MeshRenderer>().enabled = true;
		gRay5.GetComponent<MeshRenderer>().enabled = true;
		ancientLight.intensity = 6;
	}
	
	public void Break(){
		// The fuel spawns at the rock mesh's position but takes this object's rotation.
		Instantiate(Resources.Load("_Prefabs/Fuel_prefab"), rock.position, this.transform.rotation);
		soundPlayer.PlaySound(breakSound, transform, .7f, false, false, 5, 500);
		
		// Each of the four fragments spawns 2 units past the rock in z, is shifted in x by +1.5,
		// +1, -1.5 or -1, and is shrunk by fixed amounts. For example, a prefab scale of (3,3,3)
		// gives the first fragment (2,2,1.25). Only the last fragment stays referenced in
		// physicsRock.
		physicsRock = (GameObject)Instantiate(Resources.Load("_Prefabs/Rock_physics"), 
		new Vector3(rock.position.x, rock.position.y, rock.position.z + 2), rock.rotation);
		
		physicsRock.transform.position = new Vector3(physicsRock.transform.position.x + 1.5f, 
		physicsRock.transform.position.y, physicsRock.transform.position.z);
		physicsRock.transform.localScale = new Vector3(physicsRock.transform.localScale.x - 1, 
		physicsRock.transform.localScale.y - 1, physicsRock.transform.localScale.z - 1.75f);
		
		physicsRock = (GameObject)Instantiate(Resources.Load("_Prefabs/Rock_physics"), 
		new Vector3(rock.position.x, rock.position.y, rock.position.z + 2), rock.rotation);
		
		physicsRock.transform.position = new Vector3(physicsRock.transform.position.x + 1, 
		physicsRock.transform.position.y, physicsRock.transform.position.z);
		physicsRock.transform.localScale = new Vector3(physicsRock.transform.localScale.x - 1, 
		physicsRock.transform.localScale.y - 1.5f, physicsRock.transform.localScale.z - 1.5f);
		
		physicsRock = (GameObject)Instantiate(Resources.Load("_Prefabs/Rock_physics"), 
		new Vector3(rock.position.x, rock.position.y, rock.position.z + 2), rock.rotation);
		
		physicsRock.transform.position = new Vector3(physicsRock.transform.position.x - 1.5f, 
		physicsRock.transform.position.y, physicsRock.transform.position.z);
		physicsRock.transform.localScale = new Vector3(physicsRock.transform.localScale.x - 1, 
		physicsRock.transform.localScale.y - 1, physicsRock.transform.localScale.z - 2);
		
		physicsRock = (GameObject)Instantiate(Resources.Load("_Prefabs/Rock_physics"), 
		new Vector3(rock.position.x, rock.position.y, rock.position.z + 2), rock.rotation);
		
		physicsRock.transform.position = new Vector3(physicsRock.transform.position.x - 1, 
		physicsRock.transform.position.y, physicsRock.transform.position.z);
		physicsRock.transform.localScale = new Vector3(physicsRock.transform.localScale.x - 1.5f, 
		physicsRock.transform.localScale.y, physicsRock.transform.localScale.z - 1.9f);
		
		// FallingRock bodies within 10 units get an explosion force of 0.5 from a point 5 below
		// and 2 past the rock, with radius 5 and upward modifier 3.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 10);
        foreach (Collider hit in hitColliders) {
            if(hit.collider.tag == "FallingRock" && hit.rigidbody){
				hit.rigidbody.AddExplosionForce(.5f, new Vector3(rock.position.x, rock.position.y - 5, rock.position.z + 2), 5, 3f);
			}
        }
		
		waterTrigger.gameObject.active = true;
		// Destroying the parent also removes this object and the rock children. Without a parent,
		// the rock stays in the scene.
		if(transform.parent){
			Destroy(transform.parent.gameObject);
		}
		
		
	}
}
