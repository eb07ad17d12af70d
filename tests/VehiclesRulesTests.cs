using Xunit;
using static VehiclesTests;

// The rules the other vehicles and controls rest on: the nitro's two modes and its cap, the impulse's direction,
// the helicopter's take-off threshold, descent floor and level-up stop, the mouse-look modes,
// the fly input's sign and the thrusters' mix of throttle and steer.
public class VehiclesRulesTests
{
	// Acceleration adds 10 m/s² each physics step while N is held, until the speed reaches
	// maxVelocity; Impulse adds 10 m/s once a press, and only below maxVelocity (checked before
	// adding, so 45 becomes 55).
	[Theory]
	[InlineData("Acceleration", "", 1, 10)]
	[InlineData("Acceleration", "set Nitro VehicleNitro.maxVelocity 5", 2, 5.2f)]
	[InlineData("Impulse", "", 1, 10)]
	[InlineData("Impulse", "set Nitro Rigidbody.velocity 0,0,45", 0.1f, 55)]
	[InlineData("Impulse", "set Nitro Rigidbody.velocity 0,0,50", 0.1f, 50)]
	public void NitroAddsWhileHeldOrOnceAPressBelowItsCap(string mode, string setup, float hold, float speed)
	{
		HostResult r = HostRun.Run($"wait 1\nnew Nitro Rigidbody VehicleNitro\nset Nitro Rigidbody.useGravity false\n"
			+ $"set Nitro VehicleNitro.mode {mode}\n{setup}\nkey N {hold}\nshow Nitro");
		float[] v = V(r, "Nitro", "velocity");
		Assert.Equal(speed, v[2], 3);
	}

	// The change is along the normalized direction, whatever the body's mass.
	[Fact]
	public void ImpulseIsAVelocityChangeAlongItsDirection()
	{
		HostResult r = HostRun.Run(@"wait 1
new Imp Rigidbody EVP.RigidbodyImpulse
set Imp Rigidbody.useGravity false
set Imp Rigidbody.mass 1000
set Imp EVP.RigidbodyImpulse.direction 3,0,4
set Imp EVP.RigidbodyImpulse.velocity 5
key E 0.5
show Imp");
		Assert.Equal(new float[] { 3, 0, 4 }, V(r, "Imp", "velocity"));
	}

	// W adds 935 a second: below the 330 take-off force nothing moves, above it the body climbs;
	// S on the ground leaves the force at 0 (the 770 floor holds only airborne); after OnLevelUp no
	// key is read.
	[Theory]
	[InlineData("key W 0.3", 0, 250, 330)]
	[InlineData("key W 0.5", 1, 330, 500)]
	[InlineData("key S 0.5", 0, 0, 0)]
	[InlineData("call Heli OnLevelUp\nkey W 1", 0, 0, 0)]
	public void HelicopterTakesOffPastItsThresholdAndStopsAfterLevelUp(string input, int climb, float min, float max)
	{
		HostResult r = HostRun.Run($"wait 1\nnew Heli Rigidbody HeliPhysics\nset Heli Rigidbody.useGravity false\n{input}\nshow Heli");
		Assert.Equal(climb, System.Math.Sign(V(r, "Heli", "pos")[1]));
		float force = V(r, "Heli", "CurEngineForce")[0];
		Assert.True(force >= min && force <= max, r.ToString());
	}

	// Half a second of Mouse X 1 and Mouse Y -1 (15° a frame each): both axes turn the yaw without
	// limit and clamp the pitch at 60°; MouseX only turns, MouseY only pitches.
	[Theory]
	[InlineData("MouseXAndY", 60, 90)]
	[InlineData("MouseX", 0, 90)]
	[InlineData("MouseY", 60, 0)]
	public void MouseLookTurnsTheAxesOfItsMode(string axes, float pitch, float yaw)
	{
		HostResult r = HostRun.Run($"wait 1\nnew Look MouseLook\nset Look MouseLook.axes {axes}\n"
			+ "axis Mouse X 1\naxis Mouse Y -1\nwait 0.5\nshow Look");
		Assert.Equal(new float[] { pitch, yaw, 0 }, V(r, "Look", "rot"));
	}

	// The fly hand's upper half climbs, its lower half sinks, none holds the car where it is.
	[Theory]
	[InlineData("400", 1)]
	[InlineData("150", -1)]
	[InlineData(null, 0)]
	public void FlyInputSignDecidesClimbHoldOrSink(string touchY, int climb)
	{
		string fly = touchY == null ? "wait 0.5" : $"touch 3 down 420 {touchY}\nwait 0.5\ntouch 3 up 420 {touchY}";
		HostResult r = HostRun.Run(Level + FlyCar() + "call PlayerControls(Clone) SetFlyHandVisible true\n" + fly + "\nshow Fly/Car");
		Assert.Equal(climb, System.Math.Sign(V(r, "Fly/Car", "velocity")[1]));
		Assert.Equal(climb, System.Math.Sign(System.Math.Round(V(r, "Fly/Car", "pos")[1] - 5, 2)));
	}

	// A thruster tilts 30° times the mean of throttle and steer: with the pedal at 0.216 and D held
	// that is 18.234° in Forword gear, and 11.766° in Back gear (after S), where the throttle counts negative.
	[Fact]
	public void ThrustersMixThrottleAndSteerAndReverseInBackGear()
	{
		HostResult r = HostRun.Run(Level + FlyCar() + @"touch 4 down 112 380
key D 0.5
show Fly/TFL/ThrusterMesh
key S 0.3
key D 0.5
show Fly/TRR/ThrusterMesh");
		Assert.Equal(new float[] { 18.234f, 0, 0 }, V(r, "Fly/TFL/ThrusterMesh", "rot"));
		Assert.Equal(new float[] { 11.766f, 0, 0 }, V(r, "Fly/TRR/ThrusterMesh", "rot"));
	}
}
