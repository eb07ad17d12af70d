using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static LevelPlayTests;

// The rules level play rests on: EVP.VehicleController's speeds and braking (in this process),
// the parking space's checks, the crash layers and the countdown's branches (through the host).
[Collection("Engine")]
public class VehicleControllerRulesTests
{
	// A scene with ground and a bare car body, loaded fresh; the car's inputs are set directly.
	static VehicleController Car()
	{
		EngineHost.RegisterScene("VehicleRules", () => {
			LevelScenes.Box(LevelScenes.At("Ground", null, 0, -0.5f, 0, "Ground"), 2000, 1, 2000);
			LevelScenes.CarBody("Car", "Default", "Default");
		});
		Time.timeScale = 1;
		SceneManager.LoadScene("VehicleRules");
		EngineHost.Frame();
		return GameObject.Find("Car").GetComponent<VehicleController>();
	}

	static void Run(float seconds) { for (int i = 0; i < seconds * 60; i++) EngineHost.Frame(); }

	// Full throttle either way ends at that way's limit: 100 km/h forward, 12 m/s back.
	[Theory]
	[InlineData(1f, 27.78f)]
	[InlineData(-1f, -12f)]
	public void FullThrottleEndsAtTheSpeedLimit(float throttle, float limit)
	{
		VehicleController car = Car();
		car.throttleInput = throttle;
		Run(10);
		Assert.Equal(limit, car.speed, 2);
		Assert.Equal(limit, car.GetComponent<Rigidbody>().velocity.z, 2);
	}

	// Braking from either way slows, comes to rest and stays there: it never rolls the other way.
	[Theory]
	[InlineData(1f)]
	[InlineData(-1f)]
	public void BrakingStopsTheCarWithoutReversing(float throttle)
	{
		VehicleController car = Car();
		car.throttleInput = throttle;
		Run(2);
		car.throttleInput = 0;
		car.brakeInput = 1;
		Run(0.5f);
		Assert.True(car.speed * throttle > 0 && car.speed * throttle < 8);
		Run(1.5f);
		float z = car.transform.position.z;
		Assert.Equal(0f, car.speed);
		Run(1);
		Assert.Equal(z, car.transform.position.z, 4);
	}
}

public class LevelRulesTests
{
	// The car stopped over the far border, parked facing backwards, or backed out of the space
	// again: no level-up, still playing.
	[Theory]
	[InlineData("key W 1.7\nkey Space 1.5", "pos=(0,0,7.5")]
	[InlineData("set PlayerCar(Clone) Transform.eulerAngles 0,180,0\nkey S 1.5\nkey Space 1.5", "pos=(0,0,5.8")]
	[InlineData("key W 1.5\nkey Space 1.5\nkey S 2\nkey Space 1.5", "pos=(0,0,-4.")]
	public void NoLevelUpUnlessWhollyInsideFacingTheSpace(string drive, string at)
	{
		HostResult r = HostRun.Run(Level1 + drive + "\nshow PlayerCar(Clone)\nwait 3\nshow GameStateManager\n");
		InOrder(r, "PlayerCar(Clone): active=True " + at, "speed=0", "gameState=Playing");
	}

	// A solid box in the way crashes the car unless it is on NoCrash (14), Trigger (15) or
	// ParkingSpace (16); then the car goes on to park.
	[Theory]
	[InlineData(0, "Fail")]
	[InlineData(14, "LevelUp")]
	[InlineData(15, "LevelUp")]
	[InlineData(16, "LevelUp")]
	public void ObstaclesCrashTheCarUnlessOnAnExemptLayer(int layer, string state)
	{
		HostResult r = HostRun.Run(Level1 + "new Post BoxCollider\nset Post GameObject.layer " + layer
			+ "\nset Post BoxCollider.size 3,1,0.4\nset Post Transform.position 0,0.9,3\nkey W 1.5\nkey Space 1.5\nwait 1\nshow GameStateManager\n");
		InOrder(r, "set Transform.position", "gameState=" + state);
	}

	// A tick while the crash image plays is skipped; the sound starts at 10, the flashing below 10
	// and only while playing.
	[Fact]
	public void CountdownTicksSoundsAndFlashesOnlyWhilePlaying()
	{
		HostResult r = HostRun.Run(Level1 + @"
wait 2.4
show GameUI/GameLayer/CountDown
click GameUI/GameLayer/Debug_Crash
wait 1.5
show GameStateManager
show GameUI/GameLayer/CountDown
click GameUI/FailLayer/WinBG/ButtonRestart
wait 3
click GameUI/StudyLayer/ButtonClose
wait 49.6
show GameUI/GameLayer/CountDown
show SoundControl
wait 1
show GameUI/GameLayer/CountDown
show SoundControl
wait 1
show GameUI/GameLayer/CountDown
click GameUI/GameLayer/ButtonPause
wait 0.5
show GameUI/GameLayer/CountDown
");
		InOrder(r, "text=\"58\"", "gameState=Fail", "text=\"58\"", "text=\"11\"", "text=\"10\" fontSize=14 color=(1,1,1,1)",
			"clip=CountDown", "text=\"9\"", "clicked GameUI/GameLayer/ButtonPause", "text=\"9\" fontSize=14 color=(1,1,1,1)");
		int at11 = r.Out.IndexOf("text=\"11\""), at10 = r.Out.IndexOf("text=\"10\"");
		Assert.DoesNotContain("clip=CountDown", r.Out.Substring(at11, at10 - at11));
		Assert.DoesNotContain("text=\"9\" fontSize=14 color=(1,1,1,1)\n  UIGameCountDown\n> click", r.Out);
	}
}
