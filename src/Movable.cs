/*
 * Spawns a stone particle emitter at start, parents it to this object with emission off, and
 * exposes the emitter through partParticle.
 */
using UnityEngine;

public class Movable : MonoBehaviour {

	private GameObject 			part;
	
	public ParticleEmitter 		partParticle;
	
	public bool						inTrigger;

	void Start () {
		part = (GameObject)Instantiate(Resources.Load("_Prefabs/Stone_particle"), transform.position, transform.rotation);
		partParticle = part.GetComponent<ParticleEmitter>();
		part.transform.parent = transform;
		partParticle.emit = false;
	}
}
