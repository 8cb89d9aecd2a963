/*
 * Turns the wheel's turning into stored power. Backward turns add to it and forward turns spend
 * it, and power is clamped to 0..1000. At 10 or more the motor drives the wheel, and below 10 it
 * slows to a stop. Power also sets the squeak's pitch and volume.
 */
using UnityEngine;

public class WheelPower : MonoBehaviour {

    float wheelRot;
    float wheelLastRot;
    public float wheelPower;
    JointMotor wheelMotor;
    AudioSource squeak;
	// Use this for initialization
	void Start () 
    {
        squeak = transform.GetComponent<AudioSource>();
	    // JointMotor is a struct, so this is a copy; ChangeVel and ChangeForce edit it and write
	    // it back to the joint.
	    wheelMotor = transform.hingeJoint.motor;
	}	
	void FixedUpdate () 
    {
        wheelRot = transform.eulerAngles.z;

        squeak.pitch = 0.5f + (wheelPower / 1000);
        // The squeak only gets louder when the wheel moved more than 5 degrees since the last
        // physics step.
        if (wheelRot > wheelLastRot + 5 || wheelRot < wheelLastRot -5)
        {
            squeak.volume = squeak.volume + (wheelPower / 10000);
        }
        else
        {
            squeak.volume = squeak.volume - (wheelPower / 10000);

        }
        if (squeak.pitch < 0.6)
        {
            squeak.volume = 0;
        }
        // Angles near 0/360 are skipped so the wrap from 359 to 0 is not read as a large turn, and
        // the motor keeps its last settings there.
        if(wheelRot >= 345)
        {
            wheelLastRot = transform.eulerAngles.z;
            return;
        }
        else if(wheelRot <= 15)
        {
            wheelLastRot = transform.eulerAngles.z;
            return;
        }
        else if(wheelRot > wheelLastRot)
        {
            // For example, going from 100 to 110 degrees spends 10 power.
            wheelPower = wheelPower - (Mathf.Max(wheelRot,wheelLastRot) - (Mathf.Min(wheelRot,wheelLastRot)));
        }
        else if(wheelRot < wheelLastRot)
        {
            wheelPower = wheelPower + (Mathf.Max(wheelRot, wheelLastRot) - (Mathf.Min(wheelRot, wheelLastRot)));
        }
        if (wheelPower >= 10)
        {
            // From 10 power up the motor is set to velocity 500 and force 10.
            wheelPower = Mathf.Clamp(wheelPower, 0, 1000);
            ChangeVel(500);
            ChangeForce(10);
        }
        else if (wheelPower < 0)
        {
            wheelPower = Mathf.Clamp(wheelPower, 0, 1000);
        }
        if (wheelPower < 10)
        {
            // With a 0.02 s step, t is 0.2, and SmoothStep moves about 10% of the way toward zero
            // each step.
            ChangeVel(Mathf.SmoothStep(wheelMotor.targetVelocity, 0, Time.deltaTime*10));
        }
        wheelLastRot = transform.eulerAngles.z;
	}
    void ChangeVel(float value)
    {
        wheelMotor.targetVelocity = value;
        hingeJoint.motor = wheelMotor;
    }
    void ChangeForce(float value)
    {
        wheelMotor.force = value;
        hingeJoint.motor = wheelMotor;
    }
}
