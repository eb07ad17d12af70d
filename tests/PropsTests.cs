using System.IO;
using System.Linq;
using Xunit;

// AI traffic and the level props, each group played in its level (opened in the save, chosen on
// the level grid) or put into it with the host's new/set/call.
public class PropsTests
{
	static HostResult Level(int n, string body)
	{
		string dir = HostRun.NewDataDir();
		File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), Enumerable.Range(1, 11).Select(i => "LevelState" + i + "\ti\t1"));
		HostResult r = HostRun.Run("wait 1\nclick Canvas/Cover/Prove\nclick Canvas/ProveList/" + (n - 1).ToString("00")
			+ "-AButton\nwait 3\n" + body, dir);
		Assert.DoesNotContain("exception", r.Out.ToLowerInvariant());
		return r;
	}

	static void Has(string output, HostResult r, params string[] parts)
	{
		string missing = HostRun.MissingInOrder(output, parts);
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
	}

	// Level 2: the AI car stands braked before a block its sensors see, drives on once it is gone, takes
	// WP1's 20 km/h, waits a second at WP2 and after WP4 starts the square again.
	[Fact]
	public void AICarBrakesForWhatItSeesAndLoopsItsWayPoints()
	{
		HostResult r = Level(2, @"
new Block BoxCollider
set Block Transform.position 30,1,0
wait 1
show AICar
set Block Transform.position 0,-50,0
wait 3.5
show AICar
wait 5.1
show AICar
wait 16
show AICar
");
		Has(r.Out, r, "throttleInput=0 brakeInput=1 speed=0", "centerHave=True", "AICar: active=True pos=(30,0,1",
			"maxSpeedForward=5.556", "speed=5.556", "AISensors: rightHave=False centerHave=False", "AICar: active=True pos=(30,0,3",
			"maxSpeedForward=8.333", "speed=0", "AiCarWaitTime=0.", "AICar: active=True pos=(3");
		Has(r.Err, r, "num = 1", "num = 2", "num = 3", "num = 4", "num = 1");
	}

	// Level 4: the first circle green, the rest red; driving over circle 0 hides it and turns 1 green.
	// The car driven through the lift is its child inside and free again after, its body still on it.
	[Fact]
	public void DrivenCarTurnsTheNextCircleGreenAndGoesThroughTheLiftWhole()
	{
		HostResult r = Level(4, @"
show PathCircles/Circle0
show PathCircles/Circle1
show PathCircles/Circle2
key W 0.6
show PathCircles/Circle0
show PathCircles/Circle1
show PathCircles/Circle2
set PlayerCar(Clone) Transform.position -12,0,-6
key W 1.5
show Elevator
key W 1
show PlayerCar(Clone)
");
		Has(r.Out, r, "Circle0:", "material=Green", "Circle1:", "material=Red", "Circle2:", "material=Red",
			"Circle0:", "enabled=False", "Circle1:", "MeshRenderer: material=Green", "Circle2:", "material=Red",
			"Elevator: active=True pos=(-12,0,0) rot=(0,0,0) children=ElevatorTrigger,PlayerCar(Clone)",
			"PlayerCar(Clone): active=True pos=(-12,0,", "children=Cube-Body,");
	}

	// Level 4: a crate falling through the lift's trigger is its child while inside and free again below;
	// R and E put the close and open clips on the lift and the hall frame.
	[Fact]
	public void ElevatorCarriesWhatIsInsideAndWorksItsDoors()
	{
		HostResult r = Level(4, @"
new Crate Rigidbody BoxCollider
set Crate Transform.position -12,4,0
wait 0.7
show Elevator
wait 0.7
show Crate
key R 0.1
show Elevator
show HallFrame
key E 0.1
show Elevator
show HallFrame
");
		Has(r.Out, r, "Elevator: active=True pos=(-12,0,0) rot=(0,0,0) children=ElevatorTrigger,Crate", "Crate: active=True pos=(-12,-",
			"Elevator:", "clip=CloseDoors", "HallFrame:", "clip=CloseDoors", "Elevator:", "clip=OpenDoors", "HallFrame:", "clip=OpenDoors");
		Assert.Contains("Elevator: active=True pos=(-12,0,0) rot=(0,0,0) children=ElevatorTrigger\n", r.Out.Replace("\r", ""));
	}

	// Level 3: driving through the Break throws debris ahead at the car's speed, which bursts on the
	// floor into an effect that goes after 5 s; the piece told to go goes a second later.
	[Fact]
	public void CarThroughABreakThrowsDebrisThatBurstsAndGoes()
	{
		HostResult r = Level(3, @"
key W 0.8
show bullet
key Space 1
show particle
wait 4
scenes
wait 0.5
scenes
set BreakPiece BreakDestroy.destroy true
wait 0.9
show BreakPiece
wait 0.2
show BreakPiece
");
		Has(r.Out, r, "bullet: active=True pos=(0,1.9", "velocity=(0,-0.981,2.52)", "particle: active=True", "playing=True",
			"PlayerControls(Clone), particle\nscene Level03: GameUI, ParkingSpace, Wall, PathCircles, ElevatorCameraPos, GroundCameraPos, BreakFloor",
			"PlayerControls(Clone)\n", "BreakPiece: active=True", "no such object: BreakPiece");
	}

	// The car's rear radar: nothing behind gives infinity; a post 1.3 m behind the right ray is reported, and
	// not once moved beyond its 5 m.
	[Fact]
	public void RadarReportsWhatIsBehindTheCar()
	{
		HostResult r = Level(1, @"
show PlayerCar(Clone)/Rader
new Post BoxCollider
set Post Transform.position 0.7,0.6,-4
wait 0.1
show PlayerCar(Clone)/Rader
set Post Transform.position 0.7,0.6,-9
wait 0.1
show PlayerCar(Clone)/Rader
");
		Has(r.Out, r, "distanse=Infinity isHaveSomething=False", "distanse=1.3 isHaveSomething=True", "distanse=Infinity isHaveSomething=False");
	}

	// Level 5: the click marker's planes slide out and hide; the 3D one turns, shrinks and hides at 2.4 s.
	[Fact]
	public void GroundMarkersShowWhereClickedThenHide()
	{
		HostResult r = Level(5, @"
call ClickOnGround SetPosition 3,0,4
show ClickOnGround
wait 0.1
show ClickOnGround/Plane0
wait 0.3
show ClickOnGround/Plane0
call ClickOnGround3D SetPosition -3,0,4
wait 0.3
show ClickOnGround3D
show ClickOnGround3D/Arrow
show ClickOnGround3D/Plane
wait 2.2
show ClickOnGround3D/Plane
");
		Has(r.Out, r, "ClickOnGround: active=True pos=(3,0.01,4)", "Plane0: active=True pos=(0,0,1.", "MeshRenderer\n",
			"Plane0: active=True pos=(0,0,1.", "enabled=False", "ClickOnGround3D: active=True pos=(-3,0.01,4)",
			"Arrow: active=True pos=(0,0,0) rot=(0,54,0)", "scale=(0.85,0.85,0.85)\n  MeshRenderer\n", "MeshRenderer: enabled=False");
	}

	// A CameraFade put into a level: FadeIn calls back after 1 s, FadeOut after 0.5 s, FadeInAndOut both.
	[Fact]
	public void CameraFadeCallsBackAfterItsTimes()
	{
		HostResult r = Level(1, @"
new CameraFade CameraFade
call CameraFade FadeIn in
wait 0.95
call CameraFade FadeOut out
wait 0.1
wait 0.45
call CameraFade FadeInAndOut in2 out2
wait 1.05
wait 0.5
");
		Has(r.Out.Replace("\r", ""), r, "> wait 0.95\nwaited", "> wait 0.1\ncallback in\nwaited", "> wait 0.45\ncallback out\nwaited",
			"> wait 1.05\ncallback in2\nwaited", "> wait 0.5\ncallback out2\nwaited");
	}
}
