/*
 * Simulates an engine that drives a set of WheelColliders. On each physics step, FixedUpdate
 * derives a normalized rpm from the first throttle wheel and the gear ratio, then shifts up at 0.7
 * or down at 0.4 when the gearbox is automatic. It next sets the sound pitch and smoke and spreads
 * torque evenly across the throttle wheels. setThrottle, setReverse, GearUp and GearDown change
 * the state that this step reads.
 */
using UnityEngine;

public class EngineController : MonoBehaviour {
	
	public float maxTorque;
	public float maxRpm;
	public AnimationCurve engineTorqueCurve;
	public AnimationCurve gearBox;
	public WheelCollider[] throttleWheels;
    public float reverseGearRatio = 2.5f;
    public bool isAutomaticGearBox = true;
	public bool GUIenabled;
	public AudioSource engineSource;
	public GameObject smoke;
	private WheelCollider mainWheel;

	private float torqueCoef = 1;
	private float gearCoef = 5f;
	private bool reverse = false;
	private int currentGear = 0;
	private float currentRpmValue;
	private float throttle ;
	private float torque;

	void Start () {
		if(throttleWheels.Length < 1){
			throw new System.Exception("Set throttle wheels");
		}
		mainWheel = throttleWheels[0];
	}

    public float CalcRPMValue()
    {
        // The gear ratio is the value of gearBox key number currentGear, or the negated reverse
        // ratio. For example, wheel rpm -100, ratio 3, gearCoef 5 and maxRpm 1500 give 1.
        return -(mainWheel.rpm * (reverse ? -1 * reverseGearRatio : 1 * gearBox.keys[currentGear].value) * gearCoef) / maxRpm;
    }

	void FixedUpdate () {
        currentRpmValue = CalcRPMValue();

        // At most one shift happens per step; rpm is recomputed so that pitch and torque use the
        // new gear.
        if (currentRpmValue > 0.7f && currentGear < gearBox.length - 1 && isAutomaticGearBox)
		{
			this.currentGear ++;
            currentRpmValue = CalcRPMValue();
        }else if (currentRpmValue < 0.4f && currentGear > 0 && isAutomaticGearBox)
		{
			this.currentGear --;
            currentRpmValue = CalcRPMValue();
		}
		if (engineSource != null) {
			engineSource.pitch = (currentRpmValue)*0.8f+0.2f + (throttle*0.2f);
			if (engineSource.pitch < 0.2f){
				engineSource.pitch = 0.2f;
			}
		}
		if (smoke != null) {
			smoke.SetActive (throttle > 0.5f);
		}
		// Dividing by the wheel count keeps total torque the same however many wheels are listed.
		torque = (throttle * maxTorque * engineTorqueCurve.Evaluate(currentRpmValue) * torqueCoef) * ((reverse?-1 * reverseGearRatio : 1 * gearBox.keys[currentGear].value) * (1f/throttleWheels.Length));

		foreach (WheelCollider wheelCollider in throttleWheels) {
			wheelCollider.motorTorque = torque * -1;	
		}
	}

	public void setThrottle(float throttle) {
		this.throttle = throttle;
	}
		
	public void setReverse(bool isReverse) {
		this.reverse = isReverse;
	}
	
	void OnGUI () {
		if (GUIenabled) {
			GUI.color = UnityEngine.Color.blue ;
			GUI.Box(new Rect(48, 10, 500, 30), "Engine rpm = " + mainWheel.rpm + "");

			GUI.Box(new Rect(48,48,500,30),"Gear ratio = " + (reverse?-1 * reverseGearRatio:1 * gearBox.keys[currentGear].value));
			GUI.color = UnityEngine.Color.red;
			GUI.Box(new Rect(48, 125, 500, 30), "Gear = " + (currentGear + 1) + "");
			GUI.Box(new Rect(48, 85, 500, 30), "Torque = " + torque + "");
		}
	}
	
	/// <summary>
	/// Leaving reverse returns 0 without changing currentGear; otherwise the returned value is the
	/// gear index.
	/// </summary>
	public int GearUp(){
		if(reverse){
			reverse = !reverse;
			return 0;
		}
		if(currentGear < gearBox.length-1){
			currentGear ++;
		}
		return currentGear;
	}
	
	/// <summary>
	/// Below the first gear, this switches to reverse and returns -1, keeping currentGear at 0.
	/// </summary>
	public int GearDown(){
		if(currentGear > 0){
			currentGear --;
		}else{
			reverse = true;
			return -1;
		}
		return currentGear;
	}
}
