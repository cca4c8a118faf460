// The start: does the engine's part for one car. It builds the car as a scene would, sends Start, then
// reads one frame a line from standard input, "Horizontal Vertical Jump speed wheelRpm", or one of
// "crash", "up" and "down".
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main() {
		GameObject car = BuildCar();
		string line;
		// Each line is one frame; the loop ends when ReadLine returns null at end of input.
		while ((line = Console.ReadLine()) != null) {
			Frame(car, line);
		}
	}

	public static GameObject BuildCar() {
		GameObject car = new GameObject("Car");
		car.AddComponent<Rigidbody>();
		CarControl control = car.AddComponent<CarControl>();
		// brakeWheels shares the steerWheels array, so the front pair both steers and brakes; the
		// rear pair serves as handbrake wheels and, below, as the engine's throttle wheels.
		control.steerWheels = new[] { Wheel("FrontLeft"), Wheel("FrontRight") };
		control.brakeWheels = control.steerWheels;
		control.handbrakeWheels = new[] { Wheel("RearLeft"), Wheel("RearRight") };
		control.maxSteerAngle = 30;
		control.maxBrakeTorque = 1500;
		car.AddComponent<CarController>().ReadInput = true;
		EngineController engine = car.AddComponent<EngineController>();
		engine.maxTorque = 400;
		engine.maxRpm = 6000;
		// Taking 0.625 as an example, the stub's curve gives 1 + (0.8 − 1) × (0.625 − 0.6) / (1 −
		// 0.6) = 0.9875.
		engine.engineTorqueCurve = new AnimationCurve(new Keyframe(0, 0.6f), new Keyframe(0.6f, 1), new Keyframe(1, 0.8f));
		engine.gearBox = new AnimationCurve(new Keyframe(0, 3.5f), new Keyframe(1, 2.5f), new Keyframe(2, 1.8f), new Keyframe(3, 1.3f), new Keyframe(4, 1));
		engine.throttleWheels = control.handbrakeWheels;
		engine.GUIenabled = true;
		engine.engineSource = car.AddComponent<AudioSource>();
		engine.smoke = new GameObject("Smoke");
		car.AddComponent<CrashSoundController>().CrashSounds = new[] { new AudioClip { name = "crash1" }, new AudioClip { name = "crash2" } };
		// Start goes out only after every component is added, since the stub's AddComponent runs
		// Awake alone; each Start can then find components added after its own.
		car.SendMessage("Start");
		return car;
	}

	private static WheelCollider Wheel(string name) {
		return new GameObject(name).AddComponent<WheelCollider>();
	}

	public static void Frame(GameObject car, string line) {
		EngineController engine = car.GetComponent<EngineController>();
		// Runs of spaces split cleanly, and a blank line leaves no fields and skips the frame.
		string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (fields.Length == 0) return;
		if (fields[0] == "crash") {
			car.SendMessage("OnTriggerEnter", new GameObject("Wall").AddComponent<Collider>());
		} else if (fields[0] == "up") {
			Console.WriteLine("GearUp returns " + engine.GearUp());
		} else if (fields[0] == "down") {
			Console.WriteLine("GearDown returns " + engine.GearDown());
		} else {
			// Invariant culture makes the decimal point a dot in any locale; fewer than five
			// numbers makes the v indexes throw, and extra ones are ignored.
			float[] v = Array.ConvertAll(fields, f => float.Parse(f, CultureInfo.InvariantCulture));
			Input.SetAxis("Horizontal", v[0]);
			Input.SetAxis("Vertical", v[1]);
			Input.SetAxis("Jump", v[2]);
			car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, v[3]);
			foreach (WheelCollider wheel in engine.throttleWheels) {
				wheel.rpm = v[4];
			}
			// Within each message the components run in the order BuildCar added them, so
			// CarControl's FixedUpdate comes before EngineController's.
			car.SendMessage("Update");
			car.SendMessage("FixedUpdate");
			car.SendMessage("OnGUI");
			CarControl c = car.GetComponent<CarControl>();
			// Only the first wheel of each group is printed.
			Console.WriteLine($"gear {c.gearInput} motor {c.motorInput} brake {c.brakeInput} steer {c.steerInput} | steerAngle {c.steerWheels[0].steerAngle} brakeTorque {c.brakeWheels[0].brakeTorque} handbrakeTorque {c.handbrakeWheels[0].brakeTorque} | motorTorque {engine.throttleWheels[0].motorTorque:0.##} | pitch {engine.engineSource.pitch:0.###} smoke {engine.smoke.activeSelf}");
		}
	}
}
