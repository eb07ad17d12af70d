using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The follow camera, the views, replay and the driver in the cabin, in Level01 as a player gets
// there, with the calls the game's missing view and replay buttons would make.
public class CameraReplayTests
{
	public const string Level01 = "wait 1\nclick Canvas/Cover/Prove\nclick Canvas/ProveList/00-AButton\nwait 3\nclick GameUI/StudyLayer/ButtonClose\nwait 0.5\n";
	public const string Cam = "PlayerCamera(Clone)";

	// What the n-th command starting with `command` printed.
	public static string After(HostResult r, string command, int n = 0)
	{
		string[] blocks = r.Out.Split("\n> ");
		return blocks.Where(b => b.StartsWith(command)).ElementAt(n);
	}

	public static float[] Vec(string block, string name)
	{
		Match m = Regex.Match(block, @"\b" + name + @"=\(([^)]*)\)");
		Assert.True(m.Success, name + " in " + block);
		return m.Groups[1].Value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	public static void In(HostResult r, params string[] parts)
	{
		Assert.True(HostRun.MissingInOrder(r.Out, parts) == null, "missing " + HostRun.MissingInOrder(r.Out, parts) + "\n" + r);
	}

	// A finger going round the wheel (centre 1088,192) clockwise, 45° a step.
	public static string Wheel(int finger, int steps)
	{
		string s = "";
		for (int k = 0; k <= steps; k++) {
			double a = (67.5 - 45 * k) * Math.PI / 180;
			s += "touch " + finger + (k == 0 ? " down " : " move ") + (1088 + Math.Round(50 * Math.Cos(a))) + " " + (192 + Math.Round(50 * Math.Sin(a))) + "\n";
		}
		return s;
	}

	// Behind the car at 15 m and 30° up, turning with it; a 600 px swipe turns it round (a finger
	// lifted off the brake meanwhile does not end it), to the wall's side, which pulls it in front of
	// the wall; pinching zooms only within 10..40; a landing (the road left) shakes it and plays the
	// tyre sound.
	[Fact]
	public void FollowCameraOrbitsSwipesPinchesAndPullsIn()
	{
		string pinchIn = "touch 0 down 100 600\ntouch 1 down 1200 600\ntouch 0 move 600 600\ntouch 1 move 700 600\ntouch 0 up 600 600\ntouch 1 up 700 600\n";
		string pinchOut = "touch 0 down 600 600\ntouch 1 down 700 600\ntouch 0 move 100 600\ntouch 1 move 1200 600\ntouch 0 up 100 600\ntouch 1 up 1200 600\n";
		HostResult r = HostRun.Run(Level01 + "key W 1.5\nkey D 0.4\nkey Space 0.7\nwait 1\nshow PlayerCar(Clone)\nshow " + Cam
			+ "\ntouch 2 down 304 144\ntouch 0 down 340 500\ntouch 0 move 640 500\ntouch 2 up 304 144\ntouch 0 move 940 500\ntouch 0 up 940 500\nwait 1\nshow " + Cam + "\n"
			+ pinchIn + pinchIn + "show " + Cam + "\n" + pinchOut + pinchOut + "show " + Cam
			+ "\nset " + Cam + " FollowCamera.bOnRoad false\nwait 0.1\nshow " + Cam + "\nshow SoundControl\n");
		float[] car = Vec(After(r, "show PlayerCar(Clone)\n"), "pos"), carRot = Vec(After(r, "show PlayerCar(Clone)\n"), "rot");
		float[] cam = Vec(After(r, "show " + Cam), "pos"), camRot = Vec(After(r, "show " + Cam), "rot");
		Assert.True(carRot[1] > 20, r.ToString());
		Assert.InRange(camRot[1] - carRot[1], -1f, 1f);
		Assert.InRange(camRot[0], 29.9f, 30.1f);
		Assert.InRange(Math.Sqrt(Math.Pow(cam[0] - car[0], 2) + Math.Pow(cam[1] - car[1], 2) + Math.Pow(cam[2] - car[2], 2)), 14.8, 15.2);
		string turned = After(r, "show " + Cam, 1);
		Assert.Contains("rotationX=180 rotationY=30", turned);
		Assert.InRange(Vec(turned, "pos")[2], car[2], 11f);
		Assert.Contains("distance=40 ", After(r, "show " + Cam, 2));
		Assert.Contains("distance=10 ", After(r, "show " + Cam, 3));
		string landed = After(r, "show " + Cam, 4);
		Assert.Contains("isshakeCamera=True", landed);
		Assert.DoesNotContain("rect=(0,0,1,1)", landed);
		In(r, "> show SoundControl", "playing=True clip=TireImpact");
	}

	// ChangeView's angles and distances; in-car: at CarInPoint with the CarIn layer shown, CarOut
	// hidden and the mirrors slid in; back out; the ground point and back; the elevator point.
	[Fact]
	public void ViewsThroughPlayersCalls()
	{
		string views = string.Join("", new[] { "FORWARD", "LEFT", "RIGHT", "REAR", "TOP" }.Select(v => "call Player ChangeView " + v + "\nshow " + Cam + "\n"));
		HostResult r = HostRun.Run(Level01 + views + "call Player SetCarInState\nwait 0.1\nshow " + Cam
			+ "\ncall PlayerCar(Clone)/CarIn ChangeState In\nwait 0.3\nshow PlayerCar(Clone)/CarIn/Camera_Left\nshow PlayerCar(Clone)/CarIn/Camera_Right"
			+ "\ncall Player SetCarOutState\nwait 0.1\nshow " + Cam + "\ncall Player SetGroundPos GroundCameraPos\nwait 0.1\nshow " + Cam
			+ "\ncall Player OverGroundState\nwait 0.1\nshow " + Cam + "\ncall " + Cam + " setElevatorStop\nwait 0.1\nshow " + Cam + "\n");
		In(r, "rotationX=180 rotationY=30", "Distance=15 CameraViewState=FORWARD", "rotationX=90 rotationY=30", "CameraViewState=LEFT",
			"rotationX=-90 rotationY=30", "CameraViewState=RIGHT", "rotationX=0 rotationY=30", "Distance=15 CameraViewState=REAR",
			"rotationX=0 rotationY=85", "Distance=22.5 CameraViewState=TOP",
			"> show " + Cam, "pos=(0,0,0) rot=(0,0,0)", "cullingMask=-2049 near=0.1", "CameraViewState=CARIN",
			"Camera_Left: ", "rect=(0.2,0.55,0.2,0.4)", "Camera_Right: ", "rect=(0.6,0.55,0.2,0.4)",
			"> show " + Cam, "cullingMask=-1025 near=0.3", "CameraViewState=FREE",
			"> show " + Cam, "CameraViewState=Ground", "> show " + Cam, "CameraViewState=FREE",
			"> show " + Cam, "pos=(8,4,0) rot=(26.565,270,0)", "CameraViewState=ElevatorStop");
	}

	// Frames are kept while driving: the replay model starts at the last, steps back and forward a
	// frame (0.072 m at 3.6 m/s), EndReplay puts the car where the model stands and recording goes
	// on (a second replay starts where the car drove on to), GameReStart drops the frames and
	// GameLevelUp hands over to the model.
	[Fact]
	public void ReplayKeepsFramesAndStepsThroughThem()
	{
		HostResult r = HostRun.Run(Level01 + "key W 1\nshow PlayerCar(Clone)\ncall Player LaunchReplay\nwait 0.1\nscenes\nshow PlayerCarMode(Clone)"
			+ "\ncall Player lostFrameInfo\ncall Player lostFrameInfo\ncall Player LoadReplayInformation $\nshow PlayerCarMode(Clone)"
			+ "\ncall Player nextFrameInfo\ncall Player LoadReplayInformation $\nshow PlayerCarMode(Clone)"
			+ "\ncall Player EndReplay\nwait 0.1\nshow PlayerCar(Clone)\nkey W 1\nshow PlayerCar(Clone)\ncall Player LaunchReplay\nwait 0.1"
			+ "\nshow PlayerCarMode(Clone)\ncall Player EndReplay\nwait 0.1\ncall Player GameReStart\ncall Player lostFrameInfo"
			+ "\ncall Player GameLevelUp\nwait 0.1\nscenes\n");
		float driven = Vec(After(r, "show PlayerCar(Clone)\n"), "pos")[2];
		float last = Vec(After(r, "show PlayerCarMode"), "pos")[2], back = Vec(After(r, "show PlayerCarMode", 1), "pos")[2];
		float next = Vec(After(r, "show PlayerCarMode", 2), "pos")[2];
		Assert.InRange(last, 1f, driven);
		Assert.InRange(last - back, 0.12f, 0.16f);
		Assert.InRange(next - back, 0.06f, 0.08f);
		Assert.Equal(next, Vec(After(r, "show PlayerCar(Clone)\n", 1), "pos")[2]);
		float drivenOn = Vec(After(r, "show PlayerCar(Clone)\n", 2), "pos")[2];
		Assert.InRange(Vec(After(r, "show PlayerCarMode", 3), "pos")[2], drivenOn - 0.1f, drivenOn);
		Assert.DoesNotContain("PlayerCar(Clone)", After(r, "scenes"));
		In(r, "called Player.GameReStart", "called Player.lostFrameInfo = null", "called Player.GameLevelUp", "PlayerCarMode(Clone)");
		Assert.DoesNotContain("PlayerCar(Clone)", After(r, "scenes", 1));
	}

	// A quarter of the touch wheel's travel (135°) turns the three wheel meshes steer × 540° and
	// brings the right hand to its grip; the gear lever runs the hand's sequence and Back lights the
	// reverse lights; the brake moves the foot, tilts its pedal and lights the brake lights;
	// MyPadelDrag's throttle moves the foot back and tilts its pedal; the head aims at each mirror.
	// The headlights came on at start.
	[Fact]
	public void DriverAndCabinFollowTheControls()
	{
		string d = "PlayerCar(Clone)/Driver";
		HostResult r = HostRun.Run(Level01 + "show PlayerCar(Clone)/Lights/FrontLights\n" + Wheel(0, 3) + "wait 1\nshow " + d + "/SteeringWheel\nshow " + d + "/CarInWheel"
			+ "\nshow " + d + "/DirectWheel/Mesh\nshow " + d + "/RHand\ntouch 0 up 1107 146\ntouch 1 down 496 190\ntouch 1 move 496 150\ntouch 1 move 496 120\ntouch 1 up 496 120"
			+ "\nwait 0.1\nshow " + d + "\nshow PlayerCar(Clone)/Lights/BackLights\nwait 1\nshow " + d
			+ "\ntouch 2 down 304 144\nwait 0.5\nshow PlayerCar(Clone)/Lights/BrakeLights\nshow " + d + "/BrakePedal\nshow " + d + "/Foot\ntouch 2 up 304 144\nwait 0.3"
			+ "\nshow PlayerCar(Clone)/Lights/BrakeLights\ncall PlayerControls(Clone)/MyPadelDrag setEnable true\ntouch 3 down 672 160\nwait 0.5"
			+ "\nshow " + d + "/Foot\nshow " + d + "/ThrottlePedal\ncall " + d + " SetHeadLookAt Left\nwait 1\nshow " + d + "/AimTarget"
			+ "\ncall " + d + " SetHeadLookAt Right\nwait 1\nshow " + d + "/AimTarget\n");
		float steer = float.Parse(Regex.Match(r.Out, @"WheelController: steerInput=([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
		Assert.InRange(steer, 0.2f, 0.3f);
		Assert.InRange(Vec(After(r, "show " + d + "/SteeringWheel"), "rot")[2], 359.5f - steer * 540, 360.5f - steer * 540);
		Assert.InRange(Vec(After(r, "show " + d + "/CarInWheel"), "rot")[2], steer * 540 - 0.5f, steer * 540 + 0.5f);
		Assert.InRange(Vec(After(r, "show " + d + "/DirectWheel"), "rot")[1], steer * 540 - 0.5f, steer * 540 + 0.5f);
		In(r, "FrontLights: active=True", "RHand: active=True pos=(0.2,0.95,0.3)",
			"WheelHandChange: isChange=True", "BackLights: active=True", "WheelHandChange: isChange=False",
			"BrakeLights: active=True", "BrakePedal: active=True pos=(-0.05,0.3,0.8) rot=(348,0,0)", "Foot: active=True pos=(-0.05,0.35,0.7)",
			"BrakeLights: active=False", "Foot: active=True pos=(0.15,0.35,0.7)", "ThrottlePedal: active=True pos=(0.15,0.3,0.8) rot=(345,0,0)",
			"AimTarget: active=True pos=(-0.6,1.15,0.5)", "AimTarget: active=True pos=(1.4,1.15,0.5)");
		Assert.DoesNotContain("exception", r.Out);
	}
}
