using System;
using System.Reflection;
using EVP;
using UnityEngine;
using Xunit;
using static LevelScenes;

// Rules the AI traffic and the level props rest on, in small scenes of their own run in the test process.
[Collection("Engine")]
public class PropsRulesTests
{
	static int count;

	static void Scene(Action build)
	{
		string name = "PropsRules" + count++;
		EngineHost.RegisterScene(name, build);
		Time.timeScale = 1;
		EngineHost.Start(name);
	}

	static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) EngineHost.Frame(); }

	// An AI car at the origin facing +z, seeing the Default layer; WayPoints (36 km/h) at (0, z) under route.
	static AICarController AICar(Transform route, params float[] zs)
	{
		Transform t = CarBody("AICar", "Default", "Default").transform;
		At("Direction", t, 0, 0.5f, 0);
		AISensors s = t.gameObject.AddComponent<AISensors>();
		s.sensorLeft = At("L", t, -0.8f, 0.8f, 2.3f).transform;
		s.sensorCenter = At("C", t, 0, 0.8f, 2.3f).transform;
		s.sensorRight = At("R", t, 0.8f, 0.8f, 2.3f).transform;
		s.DetectionLayer = 1;
		AICarController ai = t.gameObject.AddComponent<AICarController>();
		ai.waypoints_Transform = route;
		foreach (float z in zs) WayPoint(route, z);
		return ai;
	}

	static AIWayPoint WayPoint(Transform route, float z)
	{
		GameObject p = At("WP" + route.childCount, route, 0, 1, z);
		p.transform.localScale = new Vector3(4, 2, 4);
		Mesh(p);
		AIWayPoint w = p.AddComponent<AIWayPoint>();
		w.aiCarMaxSpeed = 36;
		return w;
	}

	// At the route's end the car loops (turning back), or stops and goBackTime later stands on the first
	// point (its height, 1), or, told not to go back, is removed.
	[Theory]
	[InlineData("loop")]
	[InlineData("go back")]
	[InlineData("removed")]
	public void AtTheRouteEndTheCarLoopsGoesBackOrIsRemoved(string mode)
	{
		AICarController ai = null;
		Scene(() => {
			ai = AICar(new GameObject("WayPoints").transform, 10, 20);
			ai.b_isLoop = mode == "loop";
			ai.goBackTime = 1;
			typeof(AICarController).GetField("b_isGoBack", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ai, mode != "removed");
		});
		float turn = 0, still = 0, stillBefore = -1, backAt = 0;
		for (int i = 0; i < 480 && ai != null; i++) {
			EngineHost.Frame();
			float h = ai.transform.eulerAngles.y;
			turn = Math.Max(turn, Math.Min(h, 360 - h));
			still = Math.Abs(ai.GetComponent<VehicleController>().speed) < 0.21f ? still + 1 / 60f : 0;
			if (stillBefore < 0 && ai.transform.position.y > 0.5f) { stillBefore = still; backAt = ai.transform.position.z; }
		}
		Assert.Equal(mode == "removed", ai == null);
		Assert.True(mode == "loop" ? turn > 90 : turn < 1, "turned " + turn);
		if (mode == "go back") Assert.True(stillBefore > 0.95f && backAt == 10, "went back to " + backAt + " after " + stillBefore);
		else Assert.True(stillBefore < 0, "went back");
	}

	// Entering a WayPoint of its route sets the car's speed limit for its mode and the wait (braked,
	// released after it); a GoBack point reverses it; a point of another route changes nothing.
	[Theory]
	[InlineData("Drive")]
	[InlineData("GoBack")]
	[InlineData("other route")]
	public void AWayPointSetsSpeedWaitAndModeOnlyForItsRoute(string point)
	{
		AICarController ai = null;
		Scene(() => {
			Transform route = new GameObject("WayPoints").transform;
			ai = AICar(route);
			AIWayPoint w = WayPoint(point == "other route" ? new GameObject("Other").transform : route, 6);
			WayPoint(route, 60);
			w.aiCarMaxSpeed = 18;
			w.aiCarWaitTime = 2;
			w.aiCarAutoDriverMode = point == "GoBack" ? AutoDriverMode.GoBack : AutoDriverMode.Drive;
		});
		Run(1.5f);
		VehicleController vc = ai.GetComponent<VehicleController>();
		Assert.Equal(point == "GoBack" ? AutoDriverMode.GoBack : AutoDriverMode.Drive, ai.AICarDriverMode);
		Assert.Equal(point == "Drive" ? 5 : 27.78f, vc.maxSpeedForward, 2);
		Assert.Equal(point == "GoBack" ? 5 : 12, vc.maxSpeedReverse, 2);
		Assert.Equal(point == "other route" ? 0 : 1, vc.brakeInput);
		Run(2);
		Assert.Equal(point == "GoBack" ? -1 : 1, vc.throttleInput);
		Assert.Equal(0, vc.brakeInput);
	}

	// The car brakes for a solid box on its DetectionLayer ahead, not for a trigger there nor a box on
	// another layer.
	[Theory]
	[InlineData("solid", true)]
	[InlineData("trigger", false)]
	[InlineData("other layer", false)]
	public void SensorsBrakeOnlyForSolidsOnTheirLayer(string thing, bool brakes)
	{
		AICarController ai = null;
		Scene(() => {
			ai = AICar(new GameObject("WayPoints").transform, 60);
			GameObject box = At("Box", null, 0, 1, 9, thing == "other layer" ? "Ground" : null);
			Box(box, 3, 2, 1, thing == "trigger");
		});
		Run(1);
		VehicleController vc = ai.GetComponent<VehicleController>();
		Assert.Equal(brakes ? 0 : 1, vc.throttleInput);
		Assert.Equal(brakes ? 1 : 0, vc.brakeInput);
	}

	// In fixedDriver mode it drives to the point not flagged isFront, reverses to the flagged one (a
	// little off to one side: a small correction keeps it near the line), and forward again.
	[Fact]
	public void FixedDriverShuttlesBetweenItsPoints()
	{
		AICarController ai = null;
		Scene(() => {
			GameObject car = CarBody("AICar", "Default", "Default");
			At("Direction", car.transform, 0, 0.5f, 0);
			ai = car.AddComponent<AICarController>();
			ai.AICarMode = CarMode.fixedDriver;
			ai.waypoints_Transform = new GameObject("WayPoints").transform;
			for (int i = 0; i < 2; i++) {
				GameObject p = At("BF" + i, ai.waypoints_Transform, i == 0 ? 0 : -1.5f, 1, i == 0 ? 12 : -12);
				p.transform.localScale = new Vector3(4, 2, 4);
				Mesh(p);
				CarBF bf = p.AddComponent<CarBF>();
				bf.isFront = i == 1;
				bf.target = car.transform.Find("Cube-Body");
			}
		});
		// Turns: past +8 (0), past -8 (1), past +8 again (2).
		int turns = 0;
		float off = 0;
		for (int i = 0; i < 1200 && turns < 3; i++) {
			EngineHost.Frame();
			if (turns % 2 == 0 ? ai.transform.position.z > 8 : ai.transform.position.z < -8) turns++;
			off = Math.Max(off, Math.Abs(ai.transform.position.x));
		}
		Assert.Equal(3, turns);
		Assert.True(off < 2.5f, "off the line by " + off);
	}

	// The rear radar gives the nearest of its three rays' hits (left, centre or right), else infinity.
	[Theory]
	[InlineData(2f, 3f, 4f, 2f)]
	[InlineData(3f, 1.5f, 4f, 1.5f)]
	[InlineData(3f, 2f, 1f, 1f)]
	[InlineData(0f, 0f, 0f, float.PositiveInfinity)]
	public void RadarGivesTheNearestHit(float left, float centre, float right, float nearest)
	{
		ParkingRaderForLine rader = null;
		Scene(() => {
			rader = new GameObject("Rader").AddComponent<ParkingRaderForLine>();
			float[] d = { left, centre, right };
			Transform[] rays = new Transform[3];
			for (int i = 0; i < 3; i++) {
				rays[i] = At("Ray" + i, rader.transform, 0.7f * (i - 1), 0.6f, -2.2f).transform;
				if (d[i] > 0) Box(At("Post" + i, null, 0.7f * (i - 1), 0.6f, -2.3f - d[i]), 0.4f, 0.4f, 0.2f);
			}
			rader.m_Left = rays[0]; rader.m_Center = rays[1]; rader.m_Right = rays[2];
			rader.m_DetectionLayer = 1;
		});
		Run(0.05f);
		Assert.Equal(nearest, rader.distanse, 3);
		Assert.Equal(nearest < 5, rader.isHaveSomething);
	}

	// Only the player's car breaks a Break: its debris starts 4 m ahead with the car's mass
	// and velocity; debris bursts (an effect playing) only on the Break layer.
	[Fact]
	public void BreakAndDebrisReactOnlyToTheirLayers()
	{
		Rigidbody car = null;
		Scene(() => {
			GameObject fx = new GameObject("Fx");
			fx.AddComponent<ParticleSystem>();
			GameObject debris = new GameObject("Debris");
			debris.AddComponent<Rigidbody>();
			Box(debris, 1, 1, 1);
			debris.AddComponent<BreakParticle>().particlePrefab = EngineHost.Prefab(fx);
			Box(At("Break", null, 0, 1, 0, "Break"), 3, 2, 1, true).gameObject.AddComponent<Break>().bulletPrefab = EngineHost.Prefab(debris);
			Box(At("Floor", null, 0, 0.5f, 4), 6, 1, 6);
			Box(At("BreakFloor", null, 0, -1, 5, "Break"), 6, 1, 20);
			car = At("Car", null, 0, 0, -3).AddComponent<Rigidbody>();
			car.mass = 1200;
			car.useGravity = false;
			car.velocity = new Vector3(0, 0, 2);
			Box(At("Body", car.transform, 0, 1, 0), 1, 1, 1);
		});
		Run(2);
		Assert.NotNull(GameObject.Find("Break"));
		car.transform.position = new Vector3(0, 0, -3);
		car.transform.Find("Body").gameObject.layer = LayerMask.NameToLayer("PlayerCar");
		for (int i = 0; i < 90 && GameObject.Find("bullet") == null; i++) EngineHost.Frame();
		Rigidbody bullet = GameObject.Find("bullet").GetComponent<Rigidbody>();
		Assert.Null(GameObject.Find("Break"));
		Assert.Equal(1200, bullet.mass);
		Assert.Equal(4, bullet.transform.position.z - car.transform.position.z, 2);
		Assert.Equal(2, bullet.velocity.z, 3);
		Run(0.4f);
		Assert.NotNull(GameObject.Find("bullet"));
		Run(0.5f);
		Assert.Null(GameObject.Find("bullet"));
		Assert.True(GameObject.Find("particle").GetComponent<ParticleSystem>().isPlaying);
	}

	// The green material pulses: alpha bounces off 1 and 0 at 2 a second; passing the last circle only
	// hides it; the door strips' shared offset scrolls at offsetShiftY a second and wraps past 1.
	[Fact]
	public void CirclesPulseAndEndAndTheDoorStripWraps()
	{
		PathCircleManager m = null;
		Scene(() => {
			m = new GameObject("PathCircles").AddComponent<PathCircleManager>();
			m.m_MatGreen = Mat("Green");
			m.m_MatRed = Mat("Red");
			for (int i = 0; i < 2; i++) Mesh(At("C" + i, m.transform, 0, 0, i)).gameObject.AddComponent<PathCirclePoint>();
			At("Door", m.transform, 0, 0, 0).AddComponent<PathDoorChange>().offsetShiftY = 1.5f;
		});
		PathDoorChange.offsetX = 0;
		Run(0.25f);
		Assert.Equal(0.5f, m.m_MatGreen.GetColor("_TintColor").a, 1);
		Run(0.55f);
		Assert.Equal(0.55f, m.m_MatGreen.GetColor("_TintColor").a, 1);
		Assert.Equal(0.2f, PathDoorChange.offsetX, 2);
		m.SendInformation(1);
		Assert.False(m.transform.GetChild(1).GetComponent<Renderer>().enabled);
	}
}
