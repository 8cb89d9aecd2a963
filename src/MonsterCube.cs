/*
 * Once the monsterBox animation has finished, strips this object's mesh renderers and spawns a
 * Movable prefab in its place with the collider removed. After 0.4 s the prefab gets a
 * BoxCollider, and the monster objects are destroyed.
 */
using UnityEngine;
using System.Collections;

public class MonsterCube : MonoBehaviour {

	private GameObject instCube;
	private bool onceCheck;
	private bool onceCheck2;
	private MeshRenderer[] meshRend;

	void Update () {
		if (animation["monsterBox"].normalizedTime >= 1.0f) {
			// onceCheck2 ensures the prefab is spawned only once, even though the animation
			// condition stays true on every later frame.
			if (!onceCheck2){
				StartCoroutine(waitIE());
				meshRend = gameObject.GetComponentsInChildren<MeshRenderer>();
				foreach (MeshRenderer mesh in meshRend) {
					Destroy (mesh);
				} 
				instCube = (GameObject)Instantiate(Resources.Load("_Prefabs/Movable_prefab"), transform.position, transform.rotation);
				Destroy (instCube.GetComponent<Collider>());
				onceCheck2 = true;
			}
			if (onceCheck) {
				instCube.AddComponent("BoxCollider");
				Destroy(transform.parent.gameObject);
				Destroy(GameObject.Find("Monster"));
				Destroy(this.gameObject);
			}
		}
	}
	
	IEnumerator waitIE () {
		yield return new WaitForSeconds (0.4f);
		onceCheck = true;
	}
}
