using Xunit;

// Rules the camera, replay and cabin jobs rest on.
public class ReplayRulesTests
{
	static Replay Recorded(int n, out ReplayInformation[] frames)
	{
		var replay = new Replay();
		frames = new ReplayInformation[n];
		for (int i = 0; i < n; i++) replay.AddFrame(frames[i] = new ReplayInformation { cameraDis = i });
		return replay;
	}

	// Nothing recorded: no frame either way. Recorded: replay starts on the last frame, and stepping
	// is held at the last and at the first.
	[Fact]
	public void ReplayCursorIsHeldAtBothEnds()
	{
		var empty = new Replay();
		empty.StartReplay();
		Assert.Null(empty.GetTheLastFrameInformation());
		Assert.Null(empty.LostFrame());
		Assert.Null(empty.NextFrame());

		ReplayInformation[] f;
		Replay replay = Recorded(3, out f);
		replay.StartReplay();
		Assert.Same(f[2], replay.NextFrame());
		Assert.Same(f[1], replay.LostFrame());
		Assert.Same(f[0], replay.LostFrame());
		Assert.Same(f[0], replay.LostFrame());
		Assert.Same(f[1], replay.NextFrame());
	}

	// While replaying nothing is recorded; ending it where the cursor stands drops the later frames,
	// and recording goes on from there; Clear drops them all.
	[Fact]
	public void ReplayEndsWhereItsCursorStands()
	{
		ReplayInformation[] f;
		Replay replay = Recorded(4, out f);
		replay.StartReplay();
		replay.AddFrame(new ReplayInformation());
		Assert.Equal(4, replay.CurrentTotalFrame());
		replay.LostFrame();
		replay.LostFrame();
		replay.EndReplay();
		Assert.Equal(2, replay.CurrentTotalFrame());
		var next = new ReplayInformation();
		replay.AddFrame(next);
		Assert.Same(next, replay.GetTheLastFrameInformation());
		Assert.Same(f[1], replay.LostFrame());
		replay.Clear();
		Assert.Equal(0, replay.CurrentTotalFrame());
	}

	// A swipe in a fixed view (TOP) only frees the camera, without turning it; a pinch in one (REAR)
	// frees it on its first step and zooms from the next; in the car a swipe turns the look, held
	// within ±30°, and the look eases back once the finger lifts. A CarLightManager whose
	// IsOPenFrontLight is off at start turns its headlights off.
	[Fact]
	public void FixedViewsFreeOnGesturesAndTheInCarLookIsHeld()
	{
		string cam = CameraReplayTests.Cam;
		HostResult r = HostRun.Run(CameraReplayTests.Level01 + "call Player ChangeView TOP\ntouch 0 down 340 500\ntouch 0 move 440 500\ntouch 0 up 440 500\nshow " + cam
			+ "\ncall Player ChangeView REAR\ntouch 0 down 100 600\ntouch 1 down 1200 600\ntouch 0 move 600 600\ntouch 1 move 700 600\ntouch 0 up 600 600\ntouch 1 up 700 600\nshow " + cam
			+ "\ncall Player SetCarInState\ntouch 0 down 340 500\ntouch 0 move 640 450\ntouch 0 move 840 400\nwait 1\nshow " + cam + "\ntouch 0 up 840 400\nwait 1\nshow " + cam
			+ "\nnew Lamp CarLightManager\nnew Lamp/Front\nset Lamp CarLightManager.frontLights Lamp/Front\nset Lamp CarLightManager.IsOPenFrontLight false\nwait 0.1\nshow Lamp/Front\n");
		Assert.Contains("rotationX=0 rotationY=85", CameraReplayTests.After(r, "show " + cam));
		CameraReplayTests.In(r, "CameraViewState=FREE", "called Player.ChangeView", "Distance=23.333 CameraViewState=FREE",
			"carInX=30 carInY=30", "CameraViewState=CARIN", "carInX=0", "CameraViewState=CARIN", "Lamp/Front: active=False");
		float[] look = CameraReplayTests.Vec(CameraReplayTests.After(r, "show " + cam, 2), "rot");
		Assert.InRange(look[0], 25f, 30.01f);
		Assert.InRange(look[1], 25f, 30.01f);
	}
}
