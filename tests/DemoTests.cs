using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The typical demos, opened from the typical list and played through the host.
public class DemoTests
{
	internal const string English = "wait 1\nclick Canvas/Cover/Options\nselect Canvas/Options/Language 0\nclick Canvas/Options/Return\n";

	internal static void Has(HostResult r, params string[] parts)
	{
		string missing = HostRun.MissingInOrder(r.Out, parts);
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
	}

	// x, z and heading of the car at each `show PlayerCar(Clone)`.
	internal static List<float[]> Car(HostResult r)
	{
		return Regex.Matches(r.Out, @"PlayerCar\(Clone\): active=True pos=\(([-\d.]+),[-\d.]+,([-\d.]+)\) rot=\([-\d.]+,([-\d.]+),")
			.Select(m => new[] { 1, 2, 3 }.Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray()).ToList();
	}

	// Held at the start while the first explanation runs, then driven through the checkpoints by
	// the demo's inputs into the bay, where it stops before the finish; pause hides the talking head
	// until Resume; the finish layer names the demo and Start Test opens the test scene, driven by
	// the keys.
	[Fact]
	public void ThreeDRunDrivesIntoTheBayThenStartTestOpensTheTest()
	{
		HostResult r = HostRun.Run(English + @"click Canvas/Cover/Typical
click Canvas/TypicalList/Demo1
wait 5
show PlayerCar(Clone)
show DemoUI/DemoLayer/Message/Text
click DemoUI/DemoLayer/ButtonPause
wait 0.5
show DemoUI/DemoLayer/Voice/TalkingHead
click DemoUI/PauseLayer/WinBG/ButtonResume
show DemoUI/DemoLayer/Voice/TalkingHead
wait 3
show PlayerCar(Clone)
wait 40
show DemoUI/FinishLayer/WinBG/TextMessage
show DemoUI/DemoLayer/TextWheel
show PlayerCar(Clone)
click DemoUI/FinishLayer/WinBG/ButtonStartTest
wait 3
scenes
key S 1
show PlayerCar(Clone)
");
		Has(r, "brakeInput=1 speed=0", "text=\"Drive alongside the space, about half a metre away.\"",
			"TalkingHead: active=False", "TalkingHead: active=True", "throttleInput=0.3",
			"text=\"You finished the Parallel parking demo. Now try the test!\"", "text=\"Straight\"",
			"Rigidbody: velocity=(0,0,0)", "scene Demo01T:", "throttleInput=-1");
		List<float[]> car = Car(r);
		Assert.True(car[0][1] == 0 && car[1][1] > 0.5f, r.ToString());
		Assert.True(System.Math.Abs(car[2][0] - 10) < 0.5f && System.Math.Abs(car[2][1] + 1.2f) < 0.5f
			&& System.Math.Abs(car[2][2] - 270) < 5, r.ToString());
		Assert.True(car[3][1] < -1, r.ToString());
	}

	// A knowledge-content button opens its demo the same way (no menu shows that layer, so the
	// host shows it as the menu would).
	[Fact]
	public void KnowledgeContentButtonOpensItsDemo()
	{
		HostResult r = HostRun.Run("wait 1\ncall Canvas showLayer Mode_KnowledgeContent\nclick Canvas/KnowledgeContent/Demo2\nwait 6\nscenes\n");
		Has(r, "clicked Canvas/KnowledgeContent/Demo2", "scene LevelBase (active):", "scene Demo02:");
	}

	// The space blinks then hides; Next puts the car on each step's marker with its message, the
	// first visit's 3-2-1 presses Next itself, on the marker-only step too; the last step's arrow is
	// drawn (the buttons wait for it) and Next stops there; Pre goes back onto the marker-only step,
	// its message, without a countdown.
	[Fact]
	public void TwoDStepThroughPutsTheCarOnEachMarker()
	{
		HostResult r = HostRun.Run(English + @"click Canvas/Cover/Typical
click Canvas/TypicalList/Demo0
wait 3
call DemoUI/DemoLayer OnStart2D
call DemoManager OnStart2D
wait 0.5
show ParkingSpaceMark
wait 2
show ParkingSpaceMark
show DemoUI/DemoLayer/Button2DStepPre
click DemoUI/DemoLayer/Button2DStepNext
show PlayerCar(Clone)
show DemoUI/DemoLayer/Message/Text
wait 3
show DemoUI/DemoLayer/Text2DNextCountDown
wait 3
show PlayerCar(Clone)
show DemoUI/DemoLayer/Message/Text
wait 2.5
click DemoUI/DemoLayer/Button2DStepNext
show PlayerCar(Clone)
show DemoUI/DemoLayer/Message/Text
wait 1.5
show DemoUI/DemoLayer/Text2DNextCountDown
click DemoUI/DemoLayer/Button2DStepNext
wait 0.1
show DemoUI/DemoLayer/Button2DStepPre
wait 2
show DemoUI/DemoLayer/Button2DStepPre
show DemoUI/DemoLayer/Button2DStepNext
click DemoUI/DemoLayer/Button2DStepPre
show DemoUI/DemoLayer/Message/Text
wait 3
show PlayerCar(Clone)
show DemoUI/DemoLayer/Text2DNextCountDown
show DemoUI/DemoLayer/Button2DStepNext
");
		Has(r, "ParkingSpaceMark: active=True", "ParkingSpaceMark: active=False", "Button2DStepPre: active=True", "interactable=False",
			"clicked DemoUI/DemoLayer/Button2DStepNext", "text=\"Drive forward until your shoulder passes the far line of the bay.\"",
			"Text2DNextCountDown: active=True", "text=\"2\"", "text=\"Stop and shift into reverse.\"",
			"text=\"Turn the wheel fully toward the bay and back slowly.\"", "Text2DNextCountDown: active=True",
			"Button2DStepPre: active=True", "interactable=False", "Button2DStepPre: active=True", "interactable=True",
			"Button2DStepNext: active=True", "interactable=False", "clicked DemoUI/DemoLayer/Button2DStepPre",
			"text=\"Turn the wheel fully toward the bay and back slowly.\"", "Text2DNextCountDown: active=False",
			"Button2DStepNext: active=True", "interactable=True");
		List<float[]> car = Car(r);
		Assert.Equal(new[] { 0f, 0f, 0f }, car[0]);
		Assert.Equal(new[] { 0f, 2.5f, 0f }, car[1]);
		Assert.Equal(new[] { 9.7f, -1.2f, 270f }, car[2]);
		Assert.Equal(new[] { 9.7f, -1.2f, 270f }, car[3]);
	}
}
