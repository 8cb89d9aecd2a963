/*
 * Uses the elevator's default animation clip as a position gauge. Wheel power divided by 1000
 * becomes a target normalized time, which is smoothed each physics step and then sampled. For
 * example, wheelPower 500 targets the clip's halfway pose.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {
	
	public Transform wheel;
	
	WheelPower wheelScript;
	
	Vector3 elevatorNewPos;
	
	public string elevatorAnim;
	
	AnimationClip animClip;
	
	float targetValue = 0.0f;
	float currentValue = 0.0f;
	
	// Use this for initialization
	void Start () {
		wheelScript = wheel.GetComponent<WheelPower>();
		// This overrides any value set in the inspector with the default clip's name.
		elevatorAnim = animation.clip.name;
		
	}
	
	void FixedUpdate () {
		targetValue = wheelScript.wheelPower / 1000f;
		currentValue = Mathf.SmoothStep(currentValue, targetValue, .25f);
		
		MoveTo(currentValue);
	}
	
	void MoveTo(float value){
		animation.Play();
		animation[elevatorAnim].normalizedTime = value;
		animation.Sample();
	}
}
