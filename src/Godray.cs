/*
 * Pulses the ray's tint alpha between 0.35 and 0.15 while keeping its color. Each ray gets a
 * random rate between 0.075 and 0.2, so rays drift out of step. At rate 0.1, PingPong over 0 to 1
 * gives a full cycle of 20 s.
 */
using UnityEngine;

public class Godray : MonoBehaviour {
	
	Color colorStart;
	Color colorEnd;
	float Rate;
	
	float lerp;
	
	// Use this for initialization
	void Start () {
		colorStart = renderer.material.GetColor("_TintColor");
		colorEnd = renderer.material.GetColor("_TintColor");
		Rate = Random.Range(.075f, .2f);
		
		colorStart.a = .35f;
		colorEnd.a = .15f;
	}
	
	// Update is called once per frame
	void Update () {
		lerp = Mathf.PingPong(Time.time * Rate, 1);
		renderer.material.SetColor("_TintColor", Color.Lerp(colorStart, colorEnd, lerp));
	}
}
