using UnityEngine;

/// <summary>
/// Applies the steering, motor, brake, handbrake and gear inputs to the wheels and to the
/// EngineController on the same object in each physics step.
/// </summary>
public class CarControl : MonoBehaviour {
	public float steerInput;
	public float motorInput;
	public float brakeInput;
	public float handbrakeInput;
	// -1 reverse, 0 neutral, 1 forward.
	public int gearInput;

	public float maxSteerAngle;
	public float maxBrakeTorque;
	public WheelCollider[] steerWheels;
	public WheelCollider[] brakeWheels;
	public WheelCollider[] handbrakeWheels;
	private EngineController engine;

	// Looked up in Start, not Awake, so that the engine may be added after this component and its
	// FixedUpdate runs after this one's, taking this step's throttle.
	void Start () {
		engine = GetComponent<EngineController>();
		if (engine == null) {
			Debug.LogError("EngineController component is not specified.");
		}
	}

	void FixedUpdate () {
		engine.setReverse(gearInput < 0);
		engine.setThrottle(motorInput);
		foreach (WheelCollider wheel in steerWheels) {
			wheel.steerAngle = steerInput * maxSteerAngle;
		}
		foreach (WheelCollider wheel in brakeWheels) {
			wheel.brakeTorque = brakeInput * maxBrakeTorque;
		}
		foreach (WheelCollider wheel in handbrakeWheels) {
			wheel.brakeTorque = handbrakeInput * maxBrakeTorque;
		}
	}
}
