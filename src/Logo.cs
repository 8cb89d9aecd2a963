using UnityEngine;
using System.Collections;

/// <summary>
/// Fades in over 4 s (factor t * 0.25). Once fully opaque it waits 4.5 s, then fades out. At 18.5 s
/// it loads Menu if credits is set, otherwise it destroys its parent object.
/// </summary>
public class Logo : MonoBehaviour {
	float t;
	bool waiting;
	public bool credits;
	Color colorStart = Color.grey;
	Color colorEnd = Color.grey;
	
	void Start () {
		colorStart = transform.renderer.material.color;
		colorEnd = transform.renderer.material.color;
		colorStart.a = 0;
		colorEnd.a = 1;
		StartCoroutine(destroy());
		
		if (credits) {
			StartCoroutine(star());
		}
	}
	
	void Update () {
		t += Time.deltaTime;
		transform.renderer.material.SetColor ("_Color", Color.Lerp (colorStart, colorEnd, t * 0.25f));

		// Alpha reaches exactly 1 only after the lerp factor clamps, when t >= 4.
		if (!waiting && transform.renderer.material.color.a == 1) {
			waiting = true;
			StartCoroutine(wait());
		}
	}
	
	IEnumerator star () {
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("Twinkle(Clone)").GetComponent<ParticleEmitter>().emit = false;
	}
	
	IEnumerator wait () {
		yield return new WaitForSeconds(4.5f);
		t = 0;
		colorStart.a = 1;
		colorEnd.a = 0;
	}
	
	IEnumerator destroy () {
		yield return new WaitForSeconds(18.5f);
		if (credits) {
			Application.LoadLevel ("Menu");
		}
		else {
			Object.Destroy (transform.parent.gameObject);
		}
	}
}
