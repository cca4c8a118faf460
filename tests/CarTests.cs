/*
 * xUnit tests that build a car through Program.BuildCar, drive it with Program.Frame or direct
 * calls, and check input, wheel and engine values and captured console and error output. Output
 * points standard output at a StringWriter for the length of one action so that GUI.Box and
 * PlayClipAtPoint text from the stub can be compared. Expected values follow from BuildCar's
 * settings: steering up to 30 degrees, brake torque up to 1500 and the engine's curves.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's input axes and the console are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CarTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with its own car that has
	/// already been sent Start.
	/// </summary>
	private readonly GameObject car = Program.BuildCar();
	private CarControl control { get { return car.GetComponent<CarControl>(); } }
	private EngineController engine { get { return car.GetComponent<EngineController>(); } }

	private static string Output(Action action) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		action();
		return output.ToString();
	}

	[Fact]
	public void InputDrivesWheelsAndEngine() {
		Program.Frame(car, "0.6 1 0 0 0");
		Assert.Equal(1, control.gearInput);
		Assert.Equal(1, control.motorInput);
		Assert.Equal(0, control.steerWheels[0].steerAngle);
		Assert.True(engine.throttleWheels[1].motorTorque < 0);

		// Steer −1 × 30 gives −30 and Jump 1 × 1500 gives the handbrake torque through CarControl;
		// from rest, Vertical −1 is expected to select reverse with full motor input.
		Program.Frame(car, "-1 -1 1 0 0");
		Assert.Equal(-1, control.gearInput);
		Assert.Equal(1, control.motorInput);
		Assert.Equal(-30, control.steerWheels[1].steerAngle);
		Assert.Equal(1500, control.handbrakeWheels[0].brakeTorque);
		Assert.True(engine.throttleWheels[0].motorTorque > 0);

		// Moving forward at speed 10, Vertical −1 is expected to return to forward gear and brake
		// at 1 × 1500, while Jump 0 clears the handbrake.
		Program.Frame(car, "0 -1 0 10 -400");
		Assert.Equal(1, control.gearInput);
		Assert.Equal(1500, control.brakeWheels[0].brakeTorque);
		Assert.Equal(0, control.handbrakeWheels[0].brakeTorque);
	}

	[Fact]
	public void StopToReverseWaitsForReleaseAndSwapsPedals() {
		CarController controller = car.GetComponent<CarController>();
		// The test expects no reverse until a call with every input released, and, once the car
		// moves backwards at z −5, the pedal that drove it to act as the brake.
		Assert.False(controller.SendInput(true, false, 0, 0, 1, 0));
		Assert.Equal(0, control.gearInput);
		Assert.True(controller.SendInput(true, false, 0, 0, 0, 0));
		Assert.True(controller.SendInput(true, true, 0, 0, 1, 0));
		Assert.Equal(-1, control.gearInput);
		Assert.Equal(1, control.motorInput);

		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -5);
		Assert.False(controller.SendInput(true, true, 0, 1, 0, 0));
		Assert.Equal(-1, control.gearInput);
		Assert.Equal(0, control.motorInput);
		Assert.Equal(1, control.brakeInput);
	}

	[Fact]
	public void EngineShiftsSplitsTorqueAndSetsPitchAndSmoke() {
		Assert.Contains("Gear = 2", Output(() => Program.Frame(car, "0 1 0 5 -300")));
		// rpm 0.625 in second gear: 400 * 0.9875 * 2.5 / 2 per wheel.
		Assert.Equal(-493.75f, engine.throttleWheels[0].motorTorque, 2);
		Assert.Equal(engine.throttleWheels[0].motorTorque, engine.throttleWheels[1].motorTorque);
		Assert.Equal(0.9f, engine.engineSource.pitch, 4);
		Assert.True(engine.smoke.activeSelf);

		Program.Frame(car, "0 0 0 0 600");
		Assert.Equal(0.2f, engine.engineSource.pitch);
		Assert.False(engine.smoke.activeSelf);

		engine.throttleWheels = new WheelCollider[0];
		// The stub invokes with DoNotWrapExceptions, so Start's exception arrives unwrapped, and
		// Assert.Throws<Exception> passes only for that exact type, not a subclass.
		Assert.Throws<Exception>(() => car.SendMessage("Start"));
	}

	[Fact]
	public void GearButtons() {
		Assert.Equal(-1, engine.GearDown());
		Assert.Equal(0, engine.GearUp());
		for (int i = 0; i < 5; i++) engine.GearUp();
		// After repeated presses GearUp is expected to stop at 4.
		Assert.Equal(4, engine.GearUp());
	}

	[Fact]
	public void OverlayOnlyWhenEnabled() {
		Assert.Equal("Engine rpm = 0\nGear ratio = 3.5\nGear = 1\nTorque = 0\n", Output(() => car.SendMessage("OnGUI")));
		engine.GUIenabled = false;
		Assert.Equal("", Output(() => car.SendMessage("OnGUI")));
	}

	[Fact]
	public void MissingPartsAreLogged() {
		StringWriter errors = new StringWriter();
		// The stub's Debug.LogError writes to standard error, so redirecting it captures both
		// messages.
		Console.SetError(errors);
		GameObject bare = new GameObject("Bare");
		bare.AddComponent<CarController>();
		bare.AddComponent<CarControl>();
		// The EngineController message is the one CarControl's Start logs when the engine is
		// absent.
		bare.SendMessage("Start");
		Assert.Contains("CarControl component is not specified.", errors.ToString());
		Assert.Contains("EngineController component is not specified.", errors.ToString());
	}

	[Fact]
	public void CrashPlaysOneOfTheClipsAtTheCar() {
		car.transform.position = new Vector3(1, 2, 3);
		string played = Output(() => Program.Frame(car, "crash"));
		// Either clip may be chosen; the stub's Vector3.ToString prints whole floats without
		// decimals, and \s* absorbs the newline from WriteLine.
		Assert.Matches(@"^Play crash[12] at \(1, 2, 3\)\s*$", played);
	}
}
