/*
 * Drives levels through the host child process as a player would: from the cover, through the
 * level grid, then with key, touch and click commands. Each script prints object states, and
 * InOrder checks that the expected fragments appear in that order with no exception in the output.
 * Car parses the car snapshots into z, heading and speed, and Turn compares headings. Level1 is
 * the shared prefix: it leaves level 1 in the Playing state, and most tests append their steps to
 * it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Playing a level, each part through the host as a player goes (from the level grid).
public class LevelPlayTests
{
	// Level 1 from the grid, its study overlay closed: playing.
	internal const string Level1 = "wait 1\nclick Canvas/Cover/Prove\nclick Canvas/ProveList/00-AButton\nwait 3\n"
		+ "click GameUI/StudyLayer/ButtonClose\nwait 0.1\n";

	/// <summary>
	/// Besides the ordered fragments, any "exception" in the output, in any case, fails the test.
	/// </summary>
	internal static void InOrder(HostResult r, params string[] parts)
	{
		string missing = HostRun.MissingInOrder(r.Out, parts);
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
		Assert.DoesNotContain("exception", r.Out.ToLowerInvariant());
	}

	/// <summary>
	/// Parses with the invariant culture so that "." is always the decimal separator, whatever the
	/// machine's locale.
	/// </summary>
	static float F(Group g) { return float.Parse(g.Value, CultureInfo.InvariantCulture); }

	// z, heading and speed of the car at each `show PlayerCar(Clone)`.
	static List<float[]> Car(string output)
	{
		// Captures z and the y rotation from the car's own line, then lazily skips its indented
		// component lines up to the VehicleController line and takes its speed, giving [z,
		// heading, speed] for each snapshot.
		return Regex.Matches(output, @"PlayerCar\(Clone\): active=True pos=\([-\d.]+,[-\d.]+,([-\d.]+)\) rot=\([-\d.]+,([-\d.]+),[-\d.]+\)"
			+ @"[^\n]*\n(?:  [^\n]*\n)*?  VehicleController:[^\n]* speed=([-\d.]+)")
			.Select(m => new[] { F(m.Groups[1]), F(m.Groups[2]), F(m.Groups[3]) }).ToList();
	}

	/// <summary>
	/// Signed heading change in [-180, 180). C# % keeps the sign of the dividend, so +540 makes it
	/// positive: from 350 to 10, -340 % 360 = -340, +540 = 200, % 360 = 200, -180 = 20.
	/// </summary>
	static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

	[Fact]
	public void Level1StudiesUntilClosedOtherLevelsPlayAtOnce()
	{
		// Level 1 opens in Study with the game layer hidden and the pedal disabled; closing the
		// study overlay switches to Playing. Debug_LevelUp then Next opens Level02, which is
		// Playing at once with no study layer.
		HostResult r = HostRun.Run(@"
wait 1
click Canvas/Cover/Prove
click Canvas/ProveList/00-AButton
wait 3
scenes
show GameStateManager
show GameUI/GameLayer
show PlayerControls(Clone)/MyCarPadel
show GameUI/StudyLayer/ImageHand
wait 0.1
show GameUI/StudyLayer/#1
click GameUI/StudyLayer/ButtonClose
show GameStateManager
show GameUI/GameLayer
show PlayerControls(Clone)/MyCarPadel
wait 0.1
click GameUI/GameLayer/Debug_LevelUp
wait 0.5
click GameUI/LevelupLayer/WinBG/ButtonNext
wait 3
scenes
show GameStateManager
show GameUI/StudyLayer
");
		InOrder(r, "Player, PlayerCar(Clone), PlayerCamera(Clone), PlayerControls(Clone)", "scene Level01",
			"gameState=Study", "GameUI/GameLayer: active=False", "MyCarPadel: enabled=False",
			"clicked GameUI/StudyLayer/ButtonClose", "gameState=Playing", "GameUI/GameLayer: active=True",
			"MyCarPadel: showDebugArea", "scene Level02", "gameState=Playing", "GameUI/StudyLayer: active=False");
		// The hand is shown twice, 0.1 s apart, and must sit at a different y each time, so it is
		// moving.
		var hand = Regex.Matches(r.Out, @"StudyLayer/(?:ImageHand|#1): active=True pos=\(0,([-\d.]+)").Select(m => m.Groups[1].Value).ToList();
		Assert.Equal(2, hand.Count);
		Assert.NotEqual(hand[0], hand[1]);
	}

	// S back and A, W forward and D, Space; then touch: gear back, pedal and wheel, brake, gear forward and pedal.
	[Fact]
	public void KeysAndTouchControlsDriveTheCar()
	{
		// Each show is one snapshot, nine in all. The touch coordinates match, in order, the gear,
		// pedal, wheel and brake the header names.
		HostResult r = HostRun.Run(Level1 + @"
key S 1
show PlayerCar(Clone)
key A 0.5
show PlayerCar(Clone)
key Space 1.5
show PlayerCar(Clone)
key UpArrow 1
show PlayerCar(Clone)
key D 0.5
show PlayerCar(Clone)
key Space 1.5
show PlayerCar(Clone)
touch 3 down 496 176
touch 3 move 496 100
touch 3 up 496 100
touch 0 down 112 300
touch 0 move 112 140
touch 1 down 1050 280
touch 1 move 1180 170
wait 1
show PlayerCar(Clone)
touch 1 up 1180 170
touch 0 up 112 140
touch 2 down 304 144
wait 1.5
show PlayerCar(Clone)
touch 2 up 304 144
touch 3 down 496 176
touch 3 move 496 250
touch 3 up 496 250
touch 0 down 112 300
touch 0 move 112 140
wait 1
show PlayerCar(Clone)
");
		List<float[]> c = Car(r.Out);
		Assert.True(c.Count == 9, r.ToString());
		// Indices are [z, heading, speed]: after S both z and speed are negative.
		Assert.True(c[0][2] < 0 && c[0][0] < 0, "S reverses");
		Assert.True(Turn(c[0][1], c[1][1]) > 5, "A while reversing");
		Assert.True(c[2][2] == 0 && c[3][2] > 0 && c[3][0] > c[2][0], "Space stops, Up drives forward");
		Assert.True(Turn(c[3][1], c[4][1]) > 5 && c[5][2] == 0, "D while going forward, Space");
		// A heading change below -1 while the speed is negative checks the wheel turn made by
		// touch 1 while reversing.
		Assert.True(c[6][2] < 0 && Turn(c[5][1], c[6][1]) < -1, "touch gear back, pedal, wheel right");
		Assert.True(c[7][2] == 0 && c[8][2] > 0, "touch brake, gear forward, pedal");
	}

	// Fingers lifted while their controls are deactivated still let go: the wheel recentres (its
	// steering model too), brake, pedal and MyPadelDrag drop their finger; MyPadelDrag, deactivated,
	// leaves no area of its pressed sizes reserved, so a swipe starting there turns the camera; hiding
	// the wheel while it is turned puts its steering model back.
	[Fact]
	public void TouchControlsLetGoOfLiftedFingersAndOfTheirPlaces()
	{
		// The four controls whose finger state is checked once the fingers have been lifted.
		const string c = "PlayerControls(Clone)/";
		string[] controls = { "MyCarWheel", "MyCarBrake", "MyCarPadel", "MyPadelDrag" };
		string activated(bool on) => string.Concat(controls.Select(n => "set " + c + n + " " + n + ".isActivated " + on + "\n"));
		// Every control is deactivated while its finger is down, the fingers are lifted, and then
		// the controls are reactivated. Knob stands in as the wheel's steering model, so its
		// rotation shows what the wheel applied.
		HostResult r = HostRun.Run(Level1 + "new Knob\nset " + c + "MyCarWheel MyCarWheel.SteerWheel Knob\n" + CameraReplayTests.Wheel(0, 3)
			+ "touch 2 down 304 144\ntouch 4 down 112 300\ncall " + c + "MyPadelDrag setEnable true\ntouch 3 down 672 160\nwait 0.5\n" + activated(false)
			+ "touch 0 up 1107 146\ntouch 2 up 304 144\ntouch 4 up 112 300\ntouch 3 up 672 160\nwait 1\n" + activated(true)
			+ string.Concat(controls.Select(n => "show " + c + n + "\n")) + "show Knob\nset " + c + "MyPadelDrag MyPadelDrag.isActivated false\nwait 0.1\n"
			+ "touch 5 down 672 100\ntouch 5 move 972 100\ntouch 5 up 972 100\nshow PlayerCamera(Clone)\n"
			+ CameraReplayTests.Wheel(1, 3) + "show Knob\ncall PlayerControls(Clone) SetWheelControlShow false\nshow Knob\n");
		// Shown collects each control's own line and its component lines, so isDraged is found
		// whichever line prints it.
		foreach (string n in controls) Assert.Contains("isDraged=False", string.Join(" ", HostRun.Shown(r.Out, c + n)));
		// In order: the wheel output back at 0, the knob recentred, the camera turned by the swipe
		// over the deactivated MyPadelDrag's area, the knob turned again by the second wheel
		// gesture, then reset once the wheel is hidden.
		InOrder(r, "outputValue=0 ", "Knob: active=True pos=(0,0,0) rot=(0,0,0)", "rotationX=90 rotationY=30",
			"Knob: active=True pos=(0,0,0) rot=(0,0,13", "Knob: active=True pos=(0,0,0) rot=(0,0,0)");
	}

	[Fact]
	public void CountdownRunsOutIntoTheFailLayerAndAsksForAnAd()
	{
		// The countdown starts at 60; after 51 s it reads 9 and the countdown clip plays, and it
		// reaches 0 within another 9.5 s.
		HostResult r = HostRun.Run(Level1 + @"
show GameUI/GameLayer/CountDown
wait 51
show GameUI/GameLayer/CountDown
show SoundControl
wait 9.5
show GameUI/GameLayer/CountDown
show GameStateManager
show GameUI/FailLayer/WinBG/ButtonRestart
");
		InOrder(r, "text=\"60\"", "text=\"9\"", "clip=CountDown", "text=\"0\"", "gameState=Fail",
			"ButtonRestart: active=True pos");
		// By the time it shows 9, the text no longer uses the plain 14-point white style.
		Assert.DoesNotContain("text=\"9\" fontSize=14 color=(1,1,1,1)", r.Out);
		// The request for an ad is logged on stderr, not stdout.
		Assert.Contains("XQInsert.showAD", r.Err);
	}

	[Fact]
	public void DrivingIntoTheWallCrashesIntoTheFailLayerAndRestartReloads()
	{
		// Driving forward for 2.5 s from the start hits the wall: the crash image, the Crash
		// state, then Fail a second later. Restart reloads Level01 with the car back at the
		// origin.
		HostResult r = HostRun.Run(Level1 + @"
key W 2.5
show GameUI/GameLayer/ImageCrash
show GameStateManager
wait 1
show GameStateManager
show GameUI/FailLayer/WinBG/ButtonMainMenu
click GameUI/FailLayer/WinBG/ButtonRestart
wait 3
scenes
show PlayerCar(Clone)
");
		InOrder(r, "ImageCrash: active=True", "gameState=Crash", "gameState=Fail", "ButtonMainMenu: active=True pos",
			"clicked GameUI/FailLayer/WinBG/ButtonRestart", "scene Level01", "PlayerCar(Clone): active=True pos=(0,0,0)");
		Assert.Contains("XQInsert.showAD", r.Err);
	}

	// Parked in the space on level 1 (restart, park again, Next) and on level 2 (Main menu): both saved.
	[Fact]
	public void ParkingLevelsUpSavesProgressAndTheLayersButtonsGoOn()
	{
		// Parking sequence: drive in and stop. Right after stopping the level-up layer is still
		// hidden, and 3 s later its Next button is up.
		const string park = "key W 1.5\nkey Space 1.5\nshow GameUI/LevelupLayer\nwait 3\nshow GameUI/LevelupLayer/WinBG/ButtonNext\n";
		HostResult r = HostRun.Run(Level1 + park + @"
click GameUI/LevelupLayer/WinBG/ButtonRestart
wait 3
click GameUI/StudyLayer/ButtonClose
" + park + @"
click GameUI/LevelupLayer/WinBG/ButtonNext
wait 3
scenes
" + park + @"
click GameUI/LevelupLayer/WinBG/ButtonMainMenu
wait 3
show Canvas/ProveList/01-AButton
show Canvas/ProveList/02-AButton
show Canvas/ProveList/03-AButton
");
		// After levels 1 and 2 are cleared, the grid unlocks the buttons for the second and third
		// levels, while 03-AButton stays locked.
		InOrder(r, "LevelupLayer: active=False", "ButtonNext: active=True pos", "clicked GameUI/LevelupLayer/WinBG/ButtonRestart",
			"clicked GameUI/StudyLayer/ButtonClose", "LevelupLayer: active=False", "ButtonNext: active=True pos",
			"clicked GameUI/LevelupLayer/WinBG/ButtonNext", "scene Level02", "LevelupLayer: active=False", "ButtonNext: active=True pos",
			"clicked GameUI/LevelupLayer/WinBG/ButtonMainMenu", "01-AButton:", "interactable=True", "02-AButton:", "interactable=True",
			"03-AButton:", "interactable=False");
	}

	// Language (Japanese: the cover's font 80, the pause's quality names from its Japanese row) and
	// quality chosen in the pause layer take effect as the options' do.
	[Fact]
	public void PauseStopsTimeAndControlsItsButtonsAndDropdownsWork()
	{
		// Paused 1.5 s into play, the countdown still reads 59 two seconds later, and W does not
		// move the car. After Resume, W does.
		HostResult r = HostRun.Run(Level1 + @"
wait 1.5
click GameUI/GameLayer/ButtonPause
wait 2
show GameStateManager
show GameUI/GameLayer/CountDown
show PlayerControls(Clone)/MyCarPadel
show GameUI/PauseLayer/WinBG/ButtonResume
key W 1
show PlayerCar(Clone)
select GameUI/PauseLayer/WinBG/DropdownLanguage 2
select GameUI/PauseLayer/WinBG/DropdownQuality 1
click GameUI/PauseLayer/WinBG/ButtonResume
key W 1
show GameStateManager
show PlayerCar(Clone)
click GameUI/GameLayer/ButtonPause
wait 0.5
click GameUI/PauseLayer/WinBG/ButtonRestart
wait 3
scenes
show PlayerCar(Clone)
click GameUI/StudyLayer/ButtonClose
wait 0.1
click GameUI/GameLayer/ButtonPause
wait 0.5
click GameUI/PauseLayer/WinBG/ButtonMainMenu
wait 3
click Canvas/ProveList/Return
show Canvas/Cover/Principle/Text
click Canvas/Cover/Options
show Canvas/Options/Quality
");
		// The quality dropdown's options come back in Japanese after returning to the menu, so the
		// choices made while paused are kept.
		InOrder(r, "gameState=Pause", "text=\"59\"", "MyCarPadel: enabled=False", "ButtonResume: active=True pos",
			"PlayerCar(Clone): active=True pos=(0,0,0)", "selected 2 = 日本語", "selected 1 = 低质量",
			"clicked GameUI/PauseLayer/WinBG/ButtonResume", "gameState=Playing", "speed=3.6",
			"clicked GameUI/PauseLayer/WinBG/ButtonRestart", "scene Level01", "PlayerCar(Clone): active=True pos=(0,0,0)",
			"clicked GameUI/PauseLayer/WinBG/ButtonMainMenu", "clicked Canvas/ProveList/Return", "fontSize=80",
			"Dropdown: value=1 options=[高画質|低画質] caption=\"低画質\"");
	}

	// Debug_LevelUp and Next through all twelve levels (the twelfth, in Level11's scene, stays there), then Debug_Crash.
	[Fact]
	public void DebugButtonsLevelUpAndCrashThroughTheSamePath()
	{
		// One level-up cycle: force the level-up, confirm the state, press Next and let the next
		// scene load.
		string up = "click GameUI/GameLayer/Debug_LevelUp\nwait 0.3\nshow GameStateManager\nclick GameUI/LevelupLayer/WinBG/ButtonNext\nwait 3\n";
		// Eleven cycles reach Level11's scene; the twelfth level-up leaves the game in that scene,
		// then Debug_Crash goes through the crash and fail path.
		HostResult r = HostRun.Run(Level1 + string.Concat(Enumerable.Repeat(up, 11)) + "scenes\n" + up + @"
scenes
click GameUI/GameLayer/Debug_Crash
show GameUI/GameLayer/ImageCrash
wait 1.5
show GameStateManager
show GameUI/FailLayer/WinBG/ButtonMainMenu
click GameUI/FailLayer/WinBG/ButtonMainMenu
wait 3
show Canvas/ProveList/11-AButton
");
		InOrder(r, "gameState=LevelUp", "scene Level11", "gameState=LevelUp", "scene Level11", "ImageCrash: active=True",
			"gameState=Fail", "ButtonMainMenu: active=True pos", "11-AButton:", "interactable=True");
		// Exactly twelve LevelUp states, one per cycle, so no cycle was skipped or repeated.
		Assert.Equal(12, Regex.Matches(r.Out, "gameState=LevelUp").Count);
	}
}
