/*
 * Turns off the child-1 particle emitter of Physics-tagged objects while they are inside this
 * trigger, and turns it back on when they leave.
 */
using UnityEngine;

public class WaterFallPillarTrigger : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Physics"){
        other.transform.GetChild(1).GetComponent<ParticleEmitter>().emit = false;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Physics"){
        other.transform.GetChild(1).GetComponent<ParticleEmitter>().emit = true;
        }
    }
    }
