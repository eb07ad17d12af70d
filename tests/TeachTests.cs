/*
 * Opens TeachScene's lessons through the host and checks what the host prints. Every test goes
 * through Lesson, which builds the cover-to-lesson script, appends the test's commands and fails
 * on any Exception in the error stream. Has then looks for expected fragments in order, while
 * Poses and Fill read numbers from the `show` lines of the car and of orbit images. The tests
 * cover captions and voices, the car's stop threshold, Pre/Next limits, crash resets, orbit fills,
 * lesson 2's ghost, lesson 6's circle and the restarts of lessons 4 and 5.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// TeachScene's ten lessons, opened from the cover and played through the host.
public class TeachTests
{
	const string Car = "Canvas/TeachLayer/Car";

	// Opens lesson n from the cover (Principle for 0-5, Essentials for 6-9), (re)started at a known frame
	// unless it is 0, then runs body.
	static HostResult Lesson(int n, string body, string before = "")
	{
		// `before` runs on the cover ahead of the mode button, for example picking a language in
		// Options, and must end with a newline because it is joined directly onto the click.
		string script = "wait 0.5\n" + before + "click Canvas/Cover/" + (n < 6 ? "Principle" : "Essentials") + "\nwait 3\n";
		// Steps forward from the group's first lesson: n=8 calls onClickNext for i=6 and 7, two
		// calls, while n=0 and n=6 make none.
		for (int i = n < 6 ? 0 : 6; i < n; i++) script += "call Canvas/TeachLayer onClickNext\n";
		// Lesson 6 gets no onClickNext call, so init is called to give it the same known start.
		if (n == 6) script += "call Canvas/TeachLayer init\n";
		HostResult r = HostRun.Run(script + body);
		Assert.DoesNotContain("Exception", r.Err);
		return r;
	}

	static void Has(HostResult r, params string[] parts)
	{
		string missing = HostRun.MissingInOrder(r.Out, parts);
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
	}

	// x, y, heading, speed and turn of the car at each `show` of it.
	static List<float[]> Poses(HostResult r)
	{
		// Each match pairs a car `show` line with the UICarController line after it. The z
		// position is skipped, and only rotations printed with x and y at 0 match. For example,
		// pos=(100,-50,0) rot=(0,0,90) with speed=0.02 turn=35 gives {100,-50,90,0.02,35}.
		return Regex.Matches(r.Out, @"TeachLayer/Car: active=True pos=\(([-\d.]+),([-\d.]+),[-\d.]+\) rot=\(0,0,([-\d.]+)\).*\r?\n\s*UICarController:.* speed=([-\d.]+) turn=([-\d.]+)")
			.Select(m => Enumerable.Range(1, 5).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray()).ToList();
	}

	static float Fill(string output, string path)
	{
		string line = HostRun.Shown(output, path).First(l => l.Contains("fill="));
		return float.Parse(Regex.Match(line, @"fill=([-\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void LessonsPlayFromTheCoverWithCaptionVoiceAndMovingCar()
	{
		HostResult r = Lesson(0, @"
show Canvas/TeachLayer/Caption
show Canvas/TeachLayer/Tutor
show Canvas/TeachLayer/Pre
wait 0.7
show Canvas/TeachLayer/Car
wait 0.7
show Canvas/TeachLayer/Car
wait 0.7
show Canvas/TeachLayer/Car
click Canvas/TeachLayer/Next
show Canvas/TeachLayer/Tutor
wait 1
show Canvas/TeachLayer/Lesson0
show Canvas/TeachLayer/Lesson1
show Canvas/TeachLayer/Car
click Canvas/TeachLayer/Return
wait 3
show Canvas/Cover
");
		// Expected order: the caption at size 40 with voice Teach_0, Pre shown but not clickable
		// on the first lesson, then after Next voice Teach_1, Lesson1 replacing Lesson0, the car
		// at speed 0.02 and turn 35, and finally the cover after Return.
		Has(r, "Text: text=\"前轮转向，后轮跟随。\" fontSize=40", "AudioSource: playing=True clip=Teach_0",
			"Pre: active=True", "Button: interactable=False", "clicked Canvas/TeachLayer/Next", "AudioSource: playing=True clip=Teach_1",
			"Lesson0: active=False", "Lesson1: active=True", " speed=0.02 turn=35",
			"clicked Canvas/TeachLayer/Return", "Canvas/Cover: active=True");
		List<float[]> p = Poses(r);
		// Lesson 0 swings the steering both ways within ±35 with the car standing.
		Assert.Contains(p.Take(3), q => q[4] > 0);
		Assert.Contains(p.Take(3), q => q[4] < 0);
		Assert.All(p.Take(3), q => Assert.True(Math.Abs(q[4]) <= 35 && q[3] == 0));
		// Lesson 1's car has driven away from its start (100, -50).
		Assert.True(Math.Abs(p[3][0] - 100) + Math.Abs(p[3][1] + 50) > 100, r.ToString());
	}

	[Fact]
	public void EnglishCaptionIsSmallerAndItsVoicePlays()
	{
		HostResult r = Lesson(0, "show Canvas/TeachLayer/Caption\nshow Canvas/TeachLayer/Tutor\n",
			"click Canvas/Cover/Options\nselect Canvas/Options/Language 0\nclick Canvas/Options/Return\n");
		Has(r, "Text: text=\"The front wheels steer and the rear wheels follow.\" fontSize=32", "AudioSource: playing=True clip=Teach_0");
	}

	// The car counts only speeds within ±0.001 as stopped; the lessons drive at ±0.02 and 0.01.
	[Theory]
	[InlineData("0.0005", 0)]
	[InlineData("0.01", 1)]
	[InlineData("-0.01", -1)]
	public void CarStopsOnlyNearZeroSpeed(string speed, int direction)
	{
		float[] p = Poses(Lesson(0, "set " + Car + " UICarController.speed " + speed + "\nwait 0.5\nshow " + Car + "\n"))[0];
		// At 0.0005 the car's x, y and shown speed are all still 0 after 0.5 s; at ±0.01 its y has
		// moved past 20 in the speed's sign.
		if (direction == 0) Assert.Equal(new float[] { 0, 0, 0 }, new[] { p[0], p[1], p[3] });
		else Assert.True(Math.Sign(p[1]) == direction && Math.Abs(p[1]) > 20, "y=" + p[1]);
	}

	/// <summary>
	/// From lesson 0, six Next calls (one more than needed) still end on 5; from lesson 6, one Pre
	/// call stays on 6.
	/// </summary>
	[Theory]
	[InlineData(0, "onClickNext", 6, 5, "Next", "Pre")]
	[InlineData(6, "onClickPre", 1, 6, "Pre", "Next")]
	public void PreAndNextStayWithinTheirGroup(int first, string method, int calls, int lesson, string off, string on)
	{
		string body = string.Concat(Enumerable.Repeat("call Canvas/TeachLayer " + method + "\n", calls));
		// This is the neighbour just outside the group: lesson 6 after Next from 5, lesson 5 after
		// Pre on 6.
		int beyond = method == "onClickNext" ? lesson + 1 : lesson - 1;
		HostResult r = Lesson(first, body + "show Canvas/TeachLayer/Lesson" + lesson + "\nshow Canvas/TeachLayer/Lesson" + beyond
			+ "\nshow Canvas/TeachLayer/" + off + "\nshow Canvas/TeachLayer/" + on + "\n");
		Has(r, "Lesson" + lesson + ": active=True", "Lesson" + beyond + ": active=False",
			off + ": active=True", "interactable=False", on + ": active=True", "interactable=True");
	}

	// Each crash stops the car and pops its image; the tween's callback (by name) resets the lesson.
	[Theory]
	[InlineData(3, "1.75", "speed=0.01 turn=35", 0, -100)]
	[InlineData(7, "1.8", "speed=-0.02 turn=35", -200, 0)]
	[InlineData(8, "3", "speed=0 turn=0", -200, 0)]
	[InlineData(9, "2.15", "speed=-0.02 turn=0", -200, 150)]
	public void CrashImageTweenCallbackResetsTheLesson(int lesson, string crashAt, string after, float x, float y)
	{
		string crash = "Canvas/TeachLayer/Lesson" + lesson + "/Crash";
		HostResult r = Lesson(lesson, "wait " + crashAt + "\nshow " + Car + "\nshow " + crash + "\nwait 0.25\nshow " + Car + "\nshow " + crash + "\n");
		// At the crash the car shows speed 0 and the image is active with a TweenScale under it.
		// 0.25 s later the car has the lesson's start speed and turn, and the image is hidden.
		Has(r, " speed=0 turn=", crash + ": active=True", "  TweenScale", " " + after, crash + ": active=False");
		Assert.DoesNotContain(HostRun.Shown(r.Out, crash), l => l.Contains("TweenScale"));
		// The second car pose must lie within 60 of the lesson's start, measured as |dx|+|dy|; for
		// lesson 3 that start is (0,-100).
		float[] p = Poses(r)[1];
		Assert.True(Math.Abs(p[0] - x) + Math.Abs(p[1] - y) < 60, "back near the start: " + r);
	}

	[Fact]
	public void Lesson1FillsTheOrbitsWithTheHeadingAndTurnsEachLap()
	{
		HostResult r = Lesson(1, "wait 2\nshow " + Car + "\nshow Canvas/TeachLayer/Lesson1/OrbitBL\nwait 5\nshow " + Car + "\nshow Canvas/TeachLayer/Lesson1/OrbitFL\n");
		List<float[]> p = Poses(r);
		Assert.Equal(0.02f, p[0][3]);
		// Going forward at 0.02, OrbitBL's fill tracks heading/360 within 0.01, so heading 180
		// gives 0.5. Reversing at -0.02, OrbitFL fills (360-heading)/360, so heading 270 gives
		// 0.25.
		Assert.InRange(Fill(r.Out, "Canvas/TeachLayer/Lesson1/OrbitBL") - p[0][2] / 360, -0.01f, 0.01f);
		Assert.Equal(-0.02f, p[1][3]);
		Assert.InRange(Fill(r.Out, "Canvas/TeachLayer/Lesson1/OrbitFL") - (360 - p[1][2]) / 360, -0.01f, 0.01f);
	}

	[Fact]
	public void Lesson2ShowsAGhostAndSlowsTimeWhileItShows()
	{
		HostResult r = Lesson(2, "wait 4\nshow Canvas/TeachLayer/Shadows/Shadow0\nwait 1\nshow " + Car
			+ "\nshow Canvas/TeachLayer/Shadows/Shadow0\nshow Canvas/TeachLayer/Shadows/Shadow0/Wheel_FL\nwait 0.5\nshow " + Car + "\n");
		// The ghost's front wheels are turned as the car's (35°).
		Has(r, "Shadow0: active=False", "Shadow0: active=True", "Shadow0/Wheel_FL: active=True pos=(0,0,0) rot=(0,0,35)");
		List<float[]> p = Poses(r);
		// Full speed turns the car 28 degrees in 0.5 s; at time scale 0.4 about 11.
		Assert.InRange(p[0][2] - p[1][2], 8f, 15f);
	}

	[Fact]
	public void Lesson6BlinksItsCircleThreeTimesThenReverses()
	{
		string circle = "Canvas/TeachLayer/Car/CircleWheelBL";
		HostResult r = Lesson(6, "wait 1.7\nshow " + Car + "\nshow " + circle + "\nwait 0.8\nshow " + Car + "\nshow " + circle + "\n");
		// At 1.7 s the car stands with its rear-left circle showing; 0.8 s later it reverses at
		// -0.02 with turn 31.5, and the circle is hidden.
		Has(r, " speed=0 turn=0", circle + ": active=True", " speed=-0.02 turn=31.5", circle + ": active=False");
	}

	// 4 and 5 end their turns heading straight, then start over from their start positions.
	[Theory]
	[InlineData(4, "1.75", 270.6f, "0.25", 50, -100)]
	[InlineData(5, "3", 180f, "0.75", 0, -250)]
	public void TurnSequenceEndsStraightThenRestarts(int lesson, string straightAt, float heading, string later, float x, float y)
	{
		List<float[]> p = Poses(Lesson(lesson, "wait " + straightAt + "\nshow " + Car + "\nwait " + later + "\nshow " + Car + "\n"));
		// Turn 0 and a heading within 1° of the data mark the straight end. The later pose must
		// then lie within 100 of the start, measured as |dx|+|dy|.
		Assert.Equal(0f, p[0][4]);
		Assert.InRange(p[0][2], heading - 1, heading + 1);
		Assert.True(Math.Abs(p[1][0] - x) + Math.Abs(p[1][1] - y) < 100, "restarted near the start: " + string.Join(",", p[1]));
	}
}
