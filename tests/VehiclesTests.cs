using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// The other vehicles and controls, the camera helpers and the preview, put into the
// running game with `new`/`set` as an editor would and driven with keys, mouse axes and touches.
public class VehiclesTests
{
	public const string Level = "wait 1\nclick Canvas/Cover/Prove\nclick Canvas/ProveList/00-AButton\nwait 3\n"
		+ "click GameUI/StudyLayer/ButtonClose\nwait 0.5\n";

	// The numbers of NAME=... (a value or an (x,y,z)) in the last `show PATH`.
	public static float[] V(HostResult r, string path, string name)
	{
		Match m = Regex.Match(string.Join(" ", HostRun.Shown(r.Out, path)), @"\b" + name + @"=\(?([-\d.,]+)");
		Assert.True(m.Success, name + " not shown for " + path + ":\n" + r);
		return m.Groups[1].Value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	// A flying car at (20,5,0): FlyController on a 1200 kg body, four thrusters with their meshes,
	// and ControlModeManager's wheels and ejectors, made under a hidden object so its Awake finds them.
	public static string FlyCar()
	{
		var s = new StringBuilder("new Fly\ncall Fly SetActive false\nnew Fly/Car Rigidbody FlyController\n"
			+ "set Fly/Car Rigidbody.mass 1200\nset Fly/Car Transform.position 20,5,0\n");
		foreach (string c in new[] { "FL", "FR", "RL", "RR" }) {
			s.Append($"new Fly/T{c} Thruster\nnew Fly/T{c}/ThrusterMesh\nset Fly/Car FlyController.thrusters{c} Fly/T{c}\n");
			s.Append($"new Fly/W{c} MeshRenderer\nnew Fly/E{c}\nnew Fly/E{c}/Ejector_1 MeshRenderer\nnew Fly/E{c}/Ejector_2 MeshRenderer\n");
			s.Append($"new Fly/E{c}/Ejector_PSQ ParticleSystem\n");
		}
		s.Append("new Fly/Modes ControlModeManager\n");
		foreach (string c in new[] { "FL", "FR", "RL", "RR" })
			s.Append($"set Fly/Modes ControlModeManager.Wheel{c} Fly/W{c}\nset Fly/Modes ControlModeManager.EjectorParent{c} Fly/E{c}\n");
		return s.Append("call Fly SetActive true\n").ToString();
	}

	[Fact]
	public void NitroAndImpulseKeysSpeedUpTheirBodies()
	{
		HostResult r = HostRun.Run(@"wait 1
new Nitro Rigidbody VehicleNitro
set Nitro Rigidbody.useGravity false
key N 1
show Nitro
new Lift Rigidbody EVP.RigidbodyImpulse
set Lift Rigidbody.useGravity false
key E 0.2
show Lift");
		Assert.Equal(new float[] { 0, 0, 10 }, V(r, "Nitro", "velocity"));
		Assert.Equal(new float[] { 0, 6, 0 }, V(r, "Lift", "velocity"));
	}

	// W lifts once the engine passes take-off, I moves ahead, J turns left and stops soon after it is
	// let go (28 frames: in a frame without a physics step); once damaged, an airborne one sinks
	// whatever is pressed; after OnLevelUp the engine force bleeds 165 a second.
	[Fact]
	public void HelicopterFliesOnItsKeysSinksDamagedAndBleedsOnLevelUp()
	{
		HostResult r = HostRun.Run(@"wait 1
new Heli Rigidbody HeliPhysics
set Heli Rigidbody.useGravity false
key W 1
key I 1
key J 0.4667
show Heli
wait 0.5
show Heli
call Heli OnLevelUp
wait 1
show Heli
new Hurt Rigidbody HeliPhysics
set Hurt Rigidbody.useGravity false
key W 1
set Hurt HeliPhysics.heliState Damaged
call Hurt Init
key W 1
show Hurt
key W 3
show Hurt");
		float[] pos = V(r, "Heli", "pos");
		Assert.True(pos[1] > 10 && pos[2] > 5 && V(r, "Heli", "rot")[1] is > 270 and < 359, r.ToString());
		float turned = CameraReplayTests.Vec(CameraReplayTests.After(r, "show Heli\n"), "rot")[1] - CameraReplayTests.Vec(CameraReplayTests.After(r, "show Heli\n", 1), "rot")[1];
		Assert.InRange(turned, 0f, 12f);
		Assert.Equal(935, V(r, "Heli", "CurEngineForce")[0], 0);
		float sank = CameraReplayTests.Vec(CameraReplayTests.After(r, "show Hurt"), "pos")[1] - V(r, "Hurt", "pos")[1];
		Assert.True(sank > 0.5f && V(r, "Hurt", "downSpeed")[0] == -0.1f, r.ToString());
	}

	// Fly mode: the car climbs on the fly hand (upper half of its track), holds its height once
	// released; the wheels hide, the ejectors show and fire; S (Back gear) tilts the thrusters back.
	[Fact]
	public void FlyingCarClimbsHoldsAndTiltsItsThrusters()
	{
		HostResult r = HostRun.Run(Level + FlyCar() + @"new Cfg GameConfig
call Player ChangeControlMode
show Cfg
call Fly/Modes SetWheelEnable false
call Fly/Modes SetEjectorEnable true
show Fly/WRL
show Fly/ERR/Ejector_2
show Fly/ERR/Ejector_PSQ
call PlayerControls(Clone) SetFlyHandVisible true
touch 3 down 420 400
wait 0.5
touch 3 up 420 400
key W 0.5
show Fly/TFL/ThrusterMesh
key S 0.5
show Fly/TRR/ThrusterMesh
wait 0.5
show Fly/Car
call Player ChangeControlMode
show Cfg");
		Assert.True(HostRun.MissingInOrder(r.Out, "nPlayerControlMode=Fly", "Fly/WRL:", "MeshRenderer: enabled=False",
			"Fly/ERR/Ejector_2:", "  MeshRenderer\n", "playing=True", "nPlayerControlMode=Car") == null, r.ToString());
		Assert.True(V(r, "Fly/Car", "pos")[1] > 12 && V(r, "Fly/Car", "velocity")[1] is > 16 and < 18, r.ToString());
		Assert.Equal(new float[] { 15, 0, 0 }, V(r, "Fly/TFL/ThrusterMesh", "rot"));
		Assert.Equal(new float[] { 345, 0, 0 }, V(r, "Fly/TRR/ThrusterMesh", "rot"));
	}

	// In the air the flying car goes ahead on W and turns on D; CarFlyPhysics climbs on the fly
	// hand and moves ahead on W.
	[Fact]
	public void FlyingCarAndFlyPhysicsMoveOnThrottleSteerAndFlyHand()
	{
		HostResult r = HostRun.Run(Level + FlyCar() + @"key W 1
key D 1
show Fly/Car
new Hover Rigidbody HingeJoint MeshRenderer CarFlyPhysics
set Hover Rigidbody.useGravity false
set Hover Transform.position 3,5,3
call PlayerControls(Clone) SetFlyHandVisible true
touch 3 down 420 400
key W 1
show Hover");
		Assert.True(V(r, "Fly/Car", "pos")[2] > 5 && V(r, "Fly/Car", "rot")[1] > 20, r.ToString());
		float[] hover = V(r, "Hover", "pos");
		Assert.True(hover[1] > 6 && hover[2] > 4, r.ToString());
	}

	[Fact]
	public void GroundAudioLoopFollowsTheSoundSetting()
	{
		HostResult r = HostRun.Run(@"wait 1
new Tyres GroundAudio
set Tyres GroundAudio.groundAudio Sound/TireImpact
wait 0.1
show Tyres
call Canvas/Cover OnClickSound
wait 0.1
show Tyres
call Canvas/Cover OnClickSound
wait 0.1
show Tyres");
		Assert.True(HostRun.MissingInOrder(r.Out, "playing=True clip=TireImpact", "playing=False", "playing=True") == null, r.ToString());
	}

	// Mouse look: 30 frames of Mouse X 1 turn 450° (yaw has no limit), Mouse Y stops at 60° up;
	// the third-person camera sits 15 behind its target at 56°/40°; the mirror camera's
	// projection is flipped in x; the line test pins its number object to the origin.
	[Fact]
	public void CameraHelpersFollowMouseTargetMirrorAndLine()
	{
		HostResult r = HostRun.Run(@"wait 1
new Look MouseLook
axis Mouse X 1
axis Mouse Y 1
wait 0.5
axis Mouse X 0
axis Mouse Y 0
show Look
new Target
set Target Transform.position 5,0,5
new Third FollowCameraThird
set Third FollowCameraThird.Target Target
new Mirror Camera MirrorFlipCamera
new Num
set Num Transform.position 3,3,3
new Line TELDAVEL_Test0
set Line TELDAVEL_Test0.objLineNum Num
wait 0.1
show Third
call Mirror get_projectionMatrix
show Num");
		Assert.Equal(new float[] { 300, 90, 0 }, V(r, "Look", "rot"));
		Assert.Equal(new float[] { 56, 40, 0 }, V(r, "Third", "rot"));
		Assert.Equal(new float[] { -0.392f, 12.436f, -1.425f }, V(r, "Third", "pos"));
		Assert.Contains("get_projectionMatrix = -0.97428", r.Out);
		Assert.Equal(new float[] { 0, 0, 0 }, V(r, "Num", "pos"));
		Assert.DoesNotContain("Exception", r.Err);
	}

	// Each preview waits until started, then eases 2 s to the target: the first by a gear change
	// (touch the lever's lower half; the wheel hidden, as its at-rest report would start it too),
	// the second by the Debug_Preview button, the third by the wheel.
	[Fact]
	public void PreviewStartsOnGearChangeDebugButtonAndWheel()
	{
		HostResult r = HostRun.Run(Level + @"call PlayerControls(Clone) SetWheelControlShow false
new End
set End Transform.position 0,10,-20
new P1 PlayerPreview
set P1 PlayerPreview.m_Target End
wait 0.5
show P1
touch 1 down 496 100
touch 1 up 496 100
wait 2.1
show P1
new P2 PlayerPreview
set P2 PlayerPreview.m_Target End
new GameUI/GameLayer/Debug_Preview Button Debug_Preview
wait 0.5
show P2
click GameUI/GameLayer/Debug_Preview
wait 2.1
show P2
new P3 PlayerPreview
set P3 PlayerPreview.m_Target End
wait 0.5
show P3
call PlayerControls(Clone) SetWheelControlShow true
touch 2 down 1088 300
touch 2 move 1188 192
touch 2 up 1188 192
wait 2.1
show P3");
		Assert.True(HostRun.MissingInOrder(r.Out, "P1: active=True pos=(0,0,0)", "P1: active=True pos=(0,10,-20)",
			"P2: active=True pos=(0,0,0)", "P2: active=True pos=(0,10,-20)",
			"P3: active=True pos=(0,0,0)", "P3: active=True pos=(0,10,-20)") == null, r.ToString());
	}
}
