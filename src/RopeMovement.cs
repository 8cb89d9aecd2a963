/*
 * Animates a rope line: its texture offset is set to the wheel's wheelPower times 0.005, negated
 * when invert is set, and its endpoints follow start and end at depth 1.8.
 */
using UnityEngine;

public class RopeMovement : MonoBehaviour {
	float offset;
	float scrollSpeed = 0.005f;
	WheelPower wheelPow;
	public Transform wheel;
	public bool invert;
	public Transform start, end;
	LineRenderer line;

	void Start () {
		wheelPow = wheel.GetComponent<WheelPower>();
		line = transform.GetComponent<LineRenderer>();
	}
	
	void Update () {
		offset = wheelPow.wheelPower * scrollSpeed;
		if (invert) {
			offset = -offset;
		}
		renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
		line.SetPosition(0, new Vector3(start.position.x, start.position.y, 1.8f));
		line.SetPosition(1, new Vector3(end.position.x, end.position.y, 1.8f));
	}
}
