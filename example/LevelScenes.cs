using UnityEngine;
using UnityEngine.UI;
using EVP;
using static SceneKit;

// LevelBase (player, car/camera/controls prefabs, GUI cameras, ground) and Level01..Level11 (game
// UI layers, parking space, wall and a few props). The car starts at the origin facing +z, the
// space lies ahead (centre z = 6) and a wall stands behind it (z = 11..12).
public static class LevelScenes
{
	public const float SpaceZ = 6f, WallZ = 11.5f;

	public static void Register()
	{
		EngineHost.RegisterScene(SceneName.nLevelBase, Base);
		// The twelfth level plays in Level11's scene (SceneName.LevelName).
		for (uint i = 0; i < GameConfig.nLevelMax - 1; i++) {
			int n = (int)i + 1;
			EngineHost.RegisterScene(SceneName.LevelName(i), () => Level(n));
		}
		DemoScenes.Register();
	}

	// ---- small builders: positioned objects, boxes, layers, blank art ----
	public static GameObject At(string name, Transform parent, float x, float y, float z, string layer = null)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = new Vector3(x, y, z);
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	public static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		box.isTrigger = trigger;
		return box;
	}

	public static Texture2D Tex() { return new Texture2D(64, 64); }

	public static Material Mat(string name)
	{
		Material m = new Material((Material)null);
		m.name = name;
		return m;
	}

	public static MeshRenderer Mesh(GameObject go, Material m = null)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		if (m != null) r.sharedMaterial = m;
		return r;
	}

	public static Image Panel(string name, Transform parent, out Transform winBG)
	{
		Image layer = Image(name, parent);
		winBG = Image("WinBG", layer.transform).transform;
		return layer;
	}

	// ---- LevelBase ----
	static void Base()
	{
		Add<GameStateManager>("GameStateManager");

		// Ground under everything; the car's wheels stand on it.
		Box(At("Ground", null, 0, -0.5f, 0, "Ground"), 400, 1, 400);

		GameObject gui = Obj("GameGUI");
		Add<Camera>("Camera", gui.transform);
		UIRoot root = Add<UIRoot>(UI("UIRoot", null));
		root.m_3DCamera = Add<Camera>("Camera3D", root.transform);

		Player player = Add<Player>("Player");
		player.PlayerCarPosition = At("PlayerCarPosition", player.transform, 0, 0, 0).transform;
		player.playerCarPrefab = new Transform[] { Prefab(Car()).transform };
		player.PlayerCarModePerfab = new Transform[] { Prefab(CarModel()).transform };
		player.PlayerCameraPerfab = Prefab(FollowCam()).transform;
		player.PlayerControllerPerfab = Prefab(Controls()).transform;
		player.isHaveCarInMode = true;
		player.alpha = Mat("Alpha");
	}

	static readonly Vector3[] WheelPos = {
		new Vector3(-0.8f, 0.35f, 1.35f), new Vector3(0.8f, 0.35f, 1.35f),
		new Vector3(-0.8f, 0.35f, -1.35f), new Vector3(0.8f, 0.35f, -1.35f) };
	static readonly string[] WheelNames = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };

	// A car body: root on `layer` with Rigidbody and VehicleController, Cube-Body box, four wheels.
	public static GameObject CarBody(string name, string layer, string bodyLayer)
	{
		GameObject car = Obj(name);
		car.layer = LayerMask.NameToLayer(layer);
		car.AddComponent<Rigidbody>().mass = 1200;
		GameObject body = At("Cube-Body", car.transform, 0, 0.9f, 0, bodyLayer);
		Box(body, 1.8f, 1f, 4.2f);
		Mesh(body, Mat("CarPaint"));
		GameObject wheels = Obj("Wheels", car.transform);
		VehicleController vc = car.AddComponent<VehicleController>();
		vc.wheels = new Wheel[4];
		for (int i = 0; i < 4; i++) {
			Vector3 p = WheelPos[i];
			vc.wheels[i] = new Wheel { steer = i < 2, wheelTransform = At(WheelNames[i], wheels.transform, p.x, p.y, p.z, "Wheel").transform };
		}
		return car;
	}

	// The player's car: what Player, FollowCamera, the levels and the demos look up.
	static GameObject Car()
	{
		GameObject car = CarBody("PlayerCar", "PlayerCar", "PlayerCar");
		Transform t = car.transform;
		car.AddComponent<VehicleAudio>();
		Add<Projector>("Projector", t);

		// Inside view: camera point and the two mirror cameras, parked off screen.
		GameObject carIn = At("CarIn", t, 0, 0, 0, "CarIn");
		carIn.AddComponent<CarIn>();
		At("CarInPoint", carIn.transform, -0.4f, 1.25f, 0.1f);
		Add<Camera>("Camera_Left", carIn.transform).rect = new Rect(-0.2f, 0.55f, 0.2f, 0.4f);
		Add<Camera>("Camera_Right", carIn.transform).rect = new Rect(1f, 0.55f, 0.2f, 0.4f);

		// Guide-line points: rear and front axle, the 45° marker (with its "Cube" label point).
		PlayerCarLines lines = car.AddComponent<PlayerCarLines>();
		Transform l = Obj("Lines", t).transform;
		lines.nBackStart = At("BackStart", l, 0.9f, 0.05f, -1.35f).transform;
		lines.nBackEnd = At("BackEnd", l, 0.9f, 0.05f, -1.35f).transform;
		lines.nFrontStart = At("FrontStart", l, 0.9f, 0.05f, 1.35f).transform;
		lines.nFrontEnd = At("FrontEnd", l, 0.9f, 0.05f, 1.35f).transform;
		lines.nAngle45 = At("Angle45", l, 0, 0.05f, -1.35f).transform;
		At("Cube", lines.nAngle45, 1f, 0, 1f);

		// Lights: headlights start off and CarLightManager turns them on.
		Transform lights = Obj("Lights", t).transform;
		GameObject front = Obj("FrontLights", lights), brake = Obj("BrakeLights", lights), back = Obj("BackLights", lights);
		front.SetActive(false);
		PlayerCarLights pcl = car.AddComponent<PlayerCarLights>();
		pcl.m_BackLights = back;
		pcl.m_BrakeLights = brake;
		CarLightManager clm = car.AddComponent<CarLightManager>();
		clm.frontLights = front;
		clm.brakeLights = brake;
		clm.rearLights = back;

		// Rear radar: three rays backwards from the bumper onto walls.
		ParkingRaderForLine rader = Add<ParkingRaderForLine>("Rader", t);
		rader.m_Center = At("RaderC", rader.transform, 0, 0.6f, -2.2f).transform;
		rader.m_Left = At("RaderL", rader.transform, -0.7f, 0.6f, -2.2f).transform;
		rader.m_Right = At("RaderR", rader.transform, 0.7f, 0.6f, -2.2f).transform;
		rader.m_DetectionLayer = 1 << LayerMask.NameToLayer("Default");

		Driver(t);
		return car;
	}

	// The seated driver: steering-wheel meshes, hand/elbow/IK targets, pedals, foot, head aim.
	static void Driver(Transform car)
	{
		Transform d = At("Driver", car, -0.4f, 0, 0.3f).transform;
		WheelHandChange h = d.gameObject.AddComponent<WheelHandChange>();
		d.gameObject.AddComponent<InputConnector>().m_wheelHandChange = h;
		h.m_WheelController = At("SteeringWheel", d, 0, 1f, 0.3f).AddComponent<WheelController>();
		At("CarInWheel", d, 0, 1f, 0.3f).AddComponent<CarInWheel>()._carInWheelAxie = CarInWheelAxie.Z;
		DirectWheelRotation direct = At("DirectWheel", d, 0, 1f, 0.3f).AddComponent<DirectWheelRotation>();
		direct.wheel = Obj("Mesh", direct.transform).transform;

		h.bip002LHand = At("LHand", d, -0.2f, 1f, 0.3f).transform;
		h.bip002RHand = At("RHand", d, 0.2f, 1f, 0.3f).transform;
		h.bip002LHand_1 = At("LHand_1", d, -0.15f, 1.15f, 0.3f).transform;
		h.bip002RHand_1 = At("RHand_1", d, 0.15f, 1.15f, 0.3f).transform;
		h.bip002LHand_2 = At("LHand_2", d, -0.2f, 1f, 0.3f).transform;
		h.bip002RHand_2 = At("RHand_2", d, 0.2f, 1f, 0.3f).transform;
		h.bip002LHand_3 = At("LHand_3", d, -0.2f, 0.95f, 0.3f).transform;
		h.bip002RHand_3 = At("RHand_3", d, 0.2f, 0.95f, 0.3f).transform;
		h.bip002RHand_4 = At("GearLever", d, 0.45f, 0.7f, 0.1f).transform;
		h.throllePadel = At("ThrottlePedal", d, 0.15f, 0.3f, 0.8f).transform;
		h.brakePadel = At("BrakePedal", d, -0.05f, 0.3f, 0.8f).transform;
		h.IKFootTransform = At("Foot", d, -0.05f, 0.35f, 0.7f).transform;
		h.throlleFoot = At("ThrottleFoot", d, 0.15f, 0.35f, 0.7f).transform;
		h.brakeFoot = At("BrakeFoot", d, -0.05f, 0.35f, 0.7f).transform;
		h.aimTargetTransform = At("AimTarget", d, 0, 1.25f, 2f).transform;
		h.centerTarget = At("CenterTarget", d, 0, 1.25f, 2f).transform;
		h.leftMirrorTransform = At("LeftMirror", d, -0.6f, 1.15f, 0.5f).transform;
		h.rightMirrorTransform = At("RightMirror", d, 1.4f, 1.15f, 0.5f).transform;
	}

	// Replay model: the plain car with its four wheels.
	static GameObject CarModel()
	{
		GameObject model = Obj("PlayerCarMode");
		PlayerCarMode mode = model.AddComponent<PlayerCarMode>();
		Mesh(At("Body", model.transform, 0, 0.9f, 0), Mat("CarPaint"));
		mode.wheels = new Transform[4];
		for (int i = 0; i < 4; i++) mode.wheels[i] = At(WheelNames[i], model.transform, WheelPos[i].x, WheelPos[i].y, WheelPos[i].z).transform;
		return model;
	}

	static GameObject FollowCam()
	{
		GameObject cam = Obj("PlayerCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("CarIn"));
		cam.AddComponent<FollowCamera>();
		return cam;
	}

	// Touch controls: TouchUIManager's eight named children plus MyPadelDrag, the pedal whose events
	// move the driver's foot; it starts disabled (setEnable) because, released, it pushes throttle
	// 0 every frame. Places in inches from the screen edges, doubled on big screens (the host's
	// 1280x720 at 160 dpi is one): touch centres, origin bottom left, are the wheel (1088, 192), the
	// pedal (112, 256), the brake (304, 144), the gear (496, 176; forward above, back below) and
	// MyPadelDrag (672, 160).
	static GameObject Controls()
	{
		GameObject root = Obj("PlayerControls");
		Transform t = root.transform;
		MyCarWheel wheel = Add<MyCarWheel>("MyCarWheel", t);
		wheel.currentTexture = Tex();
		wheel.pointx = 0.6f; wheel.pointy = 0.6f; wheel.wheelRadius = 0.4f;
		MyCarGear gear = Add<MyCarGear>("MyCarGear", t);
		gear.bgTexture = Tex(); gear.gearTexture = Tex();
		gear.pointx = 1.55f; gear.pointy = 0.55f; gear.width = 0.25f; gear.height = 0.6f;
		MyCarBrake brake = Add<MyCarBrake>("MyCarBrake", t);
		brake.brakeTexture = Tex();
		brake.pointx = 0.95f; brake.pointy = 0.45f; brake.width = 0.4f; brake.height = 0.4f;
		MyCarPadel padel = Add<MyCarPadel>("MyCarPadel", t);
		padel.padelCurTexture = new Texture2D(64, 32); padel.bgTexture = new Texture2D(32, 128);
		padel.pointx = 0.35f; padel.pointy = 0.8f; padel.width = 0.2f; padel.height = 0.8f;
		Add<HandDragTurn>("MyCarSteerButton", t);
		Add<TiltInput>("MyCarTiltController", t);
		Add<HandDrag>("FlyHand", t);
		Add<HandDrag>("MoveHand", t);
		MyPadelDrag drag = Add<MyPadelDrag>("MyPadelDrag", t);
		drag.padelTexture = Tex();
		drag.pointx = 2.1f; drag.pointy = 0.5f; drag.width = 0.5f; drag.height = 0.5f;
		drag.IsEnable = false;
		root.AddComponent<TouchUIManager>();
		return root;
	}

	// ---- Level01..Level11 ----
	[System.Flags] enum Props { None = 0, AI = 1, Break = 2, Elevator = 4, Markers = 8, Shuttle = 16 }
	static readonly Props[] LevelProps = {
		Props.None, Props.AI, Props.Break, Props.Elevator, Props.Markers, Props.Shuttle,
		Props.AI, Props.Break, Props.Elevator, Props.Markers, Props.Shuttle };

	static void Level(int n)
	{
		Play(0, SpaceZ, 0, WallZ - SpaceZ);
		Props p = LevelProps[n - 1];
		if ((p & Props.AI) != 0) AICar(false);
		if ((p & Props.Shuttle) != 0) AICar(true);
		if ((p & Props.Break) != 0) Breakable();
		if ((p & Props.Elevator) != 0) Elevator();
		if ((p & Props.Markers) != 0) Markers();
	}

	// What a playable scene holds: the game UI with its five layers, the parking space at (x, z)
	// for a car heading `heading` with its five colliders, and a wall across the road `wall` metres
	// from the space's centre along that heading.
	public static void Play(float x, float z, float heading, float wall)
	{
		GameUIManager ui = UI("GameUI", null).AddComponent<GameUIManager>();
		ui.gameObject.AddComponent<Canvas>();
		Transform c = ui.transform;

		UIStudyLayer study = UI("StudyLayer", c).AddComponent<UIStudyLayer>();
		study.m_ButtonClose = Button("ButtonClose", study.transform, "Close");
		study.m_ImageHand = Image("ImageHand", study.transform);
		study.m_ImageGearArrow = Image("ImageGearArrow", study.transform);
		ui.m_StudyLayer = study;

		UIGameLayer game = UI("GameLayer", c).AddComponent<UIGameLayer>();
		game.m_ButtonPause = Button("ButtonPause", game.transform, "Pause");
		game.m_ImageCrash = Image("ImageCrash", game.transform);
		Text time = Text("CountDown", game.transform, "60");
		game.m_CountDown = time.gameObject.AddComponent<UIGameCountDown>();
		game.m_CountDown.m_TextTime = time;
		Button("Debug_Crash", game.transform, "Crash").gameObject.AddComponent<Debug_Crash>();
		Button("Debug_LevelUp", game.transform, "LevelUp").gameObject.AddComponent<Debug_LevelUp>();
		ui.m_GameLayer = game;

		ui.m_PauseLayer = PauseLayer(c);

		Transform bg;
		UIFailLayer fail = Panel("FailLayer", c, out bg).gameObject.AddComponent<UIFailLayer>();
		fail.winBG = bg;
		fail.m_ButtonMainMenu = Button("ButtonMainMenu", bg, "Main menu");
		fail.m_ButtonRestart = Button("ButtonRestart", bg, "Restart");
		ui.m_FailLayer = fail;

		UILevelupLayer up = Panel("LevelupLayer", c, out bg).gameObject.AddComponent<UILevelupLayer>();
		up.winBG = bg;
		up.m_ButtonNext = Button("ButtonNext", bg, "Next");
		up.m_ButtonMainMenu = Button("ButtonMainMenu", bg, "Main menu");
		up.m_ButtonRestart = Button("ButtonRestart", bg, "Restart");
		ui.m_LevelupLayer = up;

		// Space 3.4 x 6 m. ParkingSpace wants its angle + 90 to be the car's heading; the colliders
		// sit in a frame turned to that heading: the space (0), the side and end borders (1-4).
		Quaternion rot = Quaternion.Euler(0, heading, 0);
		GameObject space = At("ParkingSpace", null, x, 0, z, "ParkingSpace");
		space.transform.rotation = Quaternion.Euler(0, heading - 90, 0);
		space.AddComponent<ParkingSpace>();
		GameObject frame = At("Frame", space.transform, 0, 0, 0);
		frame.transform.rotation = rot;
		float[,] cols = { { 0, 0, 3.4f, 6f }, { -1.8f, 0, 0.2f, 6.4f }, { 1.8f, 0, 0.2f, 6.4f }, { 0, -3.1f, 3.8f, 0.2f }, { 0, 3.1f, 3.8f, 0.2f } };
		for (int i = 0; i < 5; i++) {
			GameObject col = At(i == 0 ? "Space" : "Border" + i, frame.transform, cols[i, 0], 0.75f, cols[i, 1], "ParkingSpace");
			Box(col, cols[i, 2], 1.5f, cols[i, 3], true);
			col.AddComponent<ParkingSpaceCollider>().index = i;
		}

		// Tall enough (12 m) that the follow camera's rays, rising at 30°, meet it from the far side.
		GameObject w = At("Wall", null, 0, 0, 0);
		w.transform.position = new Vector3(x, 6, z) + rot * new Vector3(0, 0, wall);
		w.transform.rotation = rot;
		Box(w, 20, 12, 1);
		PathCircles(new Vector3(x, 0.05f, z));
		// Camera points for FollowCamera.setElevatorStop and Player.SetGroundPos.
		At("ElevatorCameraPos", null, 8, 4, 0);
		At("GroundCameraPos", null, x, 2.5f, z).transform.position += rot * new Vector3(6, 0, 0);
	}

	public static UIPauseLayer PauseLayer(Transform parent)
	{
		Transform bg;
		UIPauseLayer pause = Panel("PauseLayer", parent, out bg).gameObject.AddComponent<UIPauseLayer>();
		pause.winBG = bg;
		pause.m_ButtonResume = Button("ButtonResume", bg, "Resume");
		pause.m_ButtonMainMenu = Button("ButtonMainMenu", bg, "Main menu");
		pause.m_ButtonRestart = Button("ButtonRestart", bg, "Restart");
		pause.m_DropdownQuality = Dropdown("DropdownQuality", bg);
		pause.m_DropdownLanguage = Dropdown("DropdownLanguage", bg);
		return pause;
	}

	// Three path circles with trigger boxes on the way to the space, ahead of the car's nose at the
	// start, first green; the door strip scrolls.
	static void PathCircles(Vector3 space)
	{
		PathCircleManager m = Add<PathCircleManager>("PathCircles");
		m.m_MatGreen = Mat("Green");
		m.m_MatRed = Mat("Red");
		for (int i = 0; i < 3; i++) {
			GameObject circle = At("Circle" + i, m.transform, space.x * (i + 2) / 5, space.y, space.z * (i + 2) / 5, "Trigger");
			Box(circle, 2, 1, 0.4f, true);
			Mesh(circle).gameObject.AddComponent<PathCirclePoint>();
		}
		Add<PathDoorChange>("DoorStrip", m.transform).over01 = Mat("Over01");
	}

	// An AI car on the WayPoints to the right of the road: aiCar loops a square; fixedDriver
	// shuttles between its two CarBF points.
	static void AICar(bool shuttle)
	{
		GameObject car = CarBody("AICar", "Default", "Default");
		car.transform.position = new Vector3(30, 0, -10);
		Transform t = car.transform;
		At("Direction", t, 0, 0.5f, 0);
		AISensors s = car.AddComponent<AISensors>();
		s.sensorLeft = At("SensorLeft", t, -0.8f, 0.8f, 2.3f).transform;
		s.sensorCenter = At("SensorCenter", t, 0, 0.8f, 2.3f).transform;
		s.sensorRight = At("SensorRight", t, 0.8f, 0.8f, 2.3f).transform;
		s.DetectionLayer = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("PlayerCar");
		AICarController ai = car.AddComponent<AICarController>();
		ai.AICarMode = shuttle ? CarMode.fixedDriver : CarMode.aiCar;
		ai.b_isLoop = true;

		Transform wp = Obj("WayPoints").transform;
		ai.waypoints_Transform = wp;
		float[,] pts = shuttle ? new float[,] { { 30, 20 }, { 30, -20 } } : new float[,] { { 30, 10 }, { 30, 40 }, { 60, 40 }, { 60, 10 } };
		for (int i = 0; i < pts.GetLength(0); i++) {
			GameObject p = At("WP" + (i + 1), wp, pts[i, 0], 1, pts[i, 1]);
			p.transform.localScale = new Vector3(8, 3, 8);
			Mesh(p);
			if (shuttle) {
				CarBF bf = p.AddComponent<CarBF>();
				bf.isFront = i == 1;
				bf.target = t.Find("Cube-Body");
			} else {
				AIWayPoint w = p.AddComponent<AIWayPoint>();
				w.aiCarMaxSpeed = 20 + 10 * i;
				w.aiCarWaitTime = i == 1 ? 1 : 0;
			}
		}
	}

	// A breakable on the road: the car through it throws debris (Default layer, Rigidbody) ahead,
	// which bursts on the Break-layer floor beyond.
	static void Breakable()
	{
		GameObject particle = Obj("BreakEffect");
		particle.AddComponent<ParticleSystem>();
		particle.AddComponent<DestroyAdsParticle>();
		GameObject bullet = Obj("Debris");
		bullet.AddComponent<Rigidbody>();
		Box(bullet, 1, 1, 1);
		bullet.AddComponent<BreakParticle>().particlePrefab = Prefab(particle);

		GameObject brk = At("Break", null, 0, 1, 3.5f, "Break");
		Box(brk, 3, 2, 1, true);
		brk.AddComponent<Break>().bulletPrefab = Prefab(bullet);
		Box(At("BreakFloor", null, 0, 0.1f, 8.5f, "Break"), 6, 0.2f, 6);
		At("BreakPiece", null, -8, 0.5f, 4).AddComponent<BreakDestroy>();
	}

	// Elevator to the left: its trigger carries what enters; E and R open and close the doors.
	static void Elevator()
	{
		GameObject lift = At("Elevator", null, -12, 0, 0);
		GameObject hall = At("HallFrame", null, -12, 0, 3);
		foreach (GameObject go in new[] { lift, hall }) {
			Animation a = go.AddComponent<Animation>();
			foreach (string clip in new[] { "OpenDoors", "CloseDoors" }) {
				AnimationClip ac = new AnimationClip();
				ac.name = clip;
				a.AddClip(ac, clip);
			}
		}
		GameObject trigger = At("ElevatorTrigger", lift.transform, 0, 1, 0, "Trigger");
		Box(trigger, 4, 2, 5, true);
		trigger.AddComponent<PlayerInElevatorTrigger>().m_Elevator = lift.transform;
		demo d = Add<demo>("ElevatorDemo");
		d.elevator = lift.transform;
		d.hallFrame = hall.transform;
	}

	// Ground click markers: three sliding planes, and the turning arrow with its pulsing plane.
	static void Markers()
	{
		ClickOnGround click = Add<ClickOnGround>("ClickOnGround");
		click.m_Plane = new Transform[3];
		for (int i = 0; i < 3; i++) {
			GameObject plane = At("Plane" + i, click.transform, 0, 0, 0);
			plane.transform.rotation = Quaternion.Euler(0, 120 * i, 0);
			Mesh(plane).enabled = false;
			click.m_Plane[i] = plane.transform;
		}
		ClickOnGround3D click3 = Add<ClickOnGround3D>("ClickOnGround3D");
		click3.isStart = false;
		Mesh(Obj("Arrow", click3.transform)).enabled = false;
		Mesh(Obj("Plane", click3.transform)).enabled = false;
	}
}
