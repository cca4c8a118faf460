/*
 * Turns axis input, or values passed in directly, into drive commands on a sibling CarControl
 * component. When ReadInput is set, Update calls ControlFromCpi every frame, which reads the axes
 * and hands them to SendInput. SendInput picks a gear from the car's velocity along its own
 * forward and right axes, maps the pedals to motor and brake, then writes steering, motor, brake
 * and handbrake fields on CarControl. It returns the brakeRelease flag so a caller can pass it
 * back in, but Update passes true each time and discards the result.
 */
using UnityEngine;
using System;
using UnitySampleAssets.CrossPlatformInput;

public class CarController : MonoBehaviour
{
	
	private CarControl _carControl;
	public bool ReadInput = false;
	/// <summary>
	/// This threshold is compared with squared speeds, raw forward speed and pedal levels alike; as
	/// a squared speed, 0.2 is about 0.45 units per second.
	/// </summary>
	private static float GEARSPEEDMIN = 0.2f;

	private void Awake()
	{
		_carControl = GetComponent<CarControl>();
		if (_carControl == null) {
			Debug.LogError("CarControl component is not specified.");
		}
	}
	
	private void Update() {
		if (ReadInput) {
			ControlFromCpi(false,true);
        }
    }
	
	public void ControlFromCpi(bool reverseRequiresStop, bool brakeRelease)
    {
		if (_carControl) {
			float x = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Horizontal"), -1, 1);
			// Dead zone: steering is either 0 or has a magnitude between 0.7 and 1, so light stick
			// deflection does nothing.
			if (Math.Abs(x) < 0.7f) x = 0f;
			float throttle = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Vertical"), 0, 1);
			// The negative half of the vertical axis becomes a positive brake value; for example,
			// -0.6 gives brake 0.6 and throttle 0.
			float brake = -1 * Mathf.Clamp(CrossPlatformInputManager.GetAxis("Vertical"), -1, 0);
			float handBrake = Mathf.Clamp(Input.GetAxis("Jump"), 0, 1);
			SendInput (reverseRequiresStop, brakeRelease, x, throttle, brake, handBrake);
		}
	}
    
	public bool SendInput(bool reverseRequiresStop, bool brakeRelease, float x, float throttle, float brake, float handBrake) {
		
		if (_carControl == null) {
			Debug.LogError("CarControl component is not specified.");
		}
        float rbVelocity_Fwd = Vector3.Dot(_carControl.rigidbody.velocity,_carControl.transform.forward);
		float rbVelocity_Right = Vector3.Dot(_carControl.rigidbody.velocity,_carControl.transform.right);
		float rbAngularVelocity_Magnitude = _carControl.rigidbody.angularVelocity.magnitude;
		float rbVelocitySquared = rbVelocity_Fwd * rbVelocity_Fwd;
		float rbVelocityRightSquared = rbVelocity_Right * rbVelocity_Right;
		float motorInput = 0;
		float brakeInput = 0;
		
		// In this mode the direction changes only near standstill, or while moving straight
		// without spin, and only while brakeRelease is set.
		if (reverseRequiresStop) {
			if (rbVelocitySquared < GEARSPEEDMIN && throttle == 0 && brake == 0)
			{
				brakeRelease = true;
				_carControl.gearInput = 0;
			}
			if (brakeRelease){
				if (rbVelocitySquared < GEARSPEEDMIN) {
					if (brake > 0) _carControl.gearInput = -1;
					if (throttle > 0) _carControl.gearInput = 1;
				} else if (rbVelocityRightSquared < GEARSPEEDMIN && rbAngularVelocity_Magnitude < GEARSPEEDMIN) {
					if (rbVelocity_Fwd > 0 && _carControl.gearInput <= 0) {
						if (throttle > 0 || brake > 0) _carControl.gearInput = 1;
					}
					if (rbVelocity_Fwd < 0 && _carControl.gearInput >= 0) {
						if (throttle > 0 || brake > 0) _carControl.gearInput = -1;
					}
				}
			}
			// In reverse gear the pedals swap roles: the brake axis drives and the throttle axis
			// brakes.
			if (_carControl.gearInput < 0){
	        	motorInput = brake;
				brakeInput = throttle;
			}
	        else {
				motorInput = throttle;
				brakeInput = brake;
			}
			// Braking clears the flag, so a direction change needs a stop with both pedals
			// released, or a caller passing true.
			if (brakeInput > 0) brakeRelease = false;
		} else {
	        // Moving forward faster than the threshold keeps forward gear; otherwise a brake above
	        // 0.2 drives backward with no braking.
	        if (rbVelocity_Fwd > GEARSPEEDMIN)
	        {
				_carControl.gearInput = 1;
	        	motorInput = throttle;
				brakeInput = brake;
	        } else if (rbVelocity_Fwd <= GEARSPEEDMIN && brake > GEARSPEEDMIN) {
				_carControl.gearInput = -1;
	        	motorInput = brake;
				brakeInput = 0;
	        } else if (throttle > GEARSPEEDMIN && brake <= 0){
				_carControl.gearInput = 1;
				motorInput = throttle;
				brakeInput = 0;
			} else {
				// Gear is 1 if throttle is above 0.2, else -1 if brake is above 0.2, else 0; motor
				// and brake stay 0.
				_carControl.gearInput = throttle <= GEARSPEEDMIN ? brake <= GEARSPEEDMIN ? 0 : -1 : 1;
			}
			brakeRelease = false;
		}
        _carControl.steerInput = x;
        _carControl.motorInput = motorInput;
		_carControl.brakeInput = brakeInput;
		_carControl.handbrakeInput = handBrake;
		return brakeRelease;
    }
	
}
