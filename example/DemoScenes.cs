using UnityEngine;
using UnityEngine.UI;
using CrazyMinnow.SALSA;
using static SceneKit;
using static LevelScenes;

// DemoNN and DemoNNT for each typical-list button. DemoNN: a plain reverse park into a bay on the
// right; the car starts at the origin facing +z, drives forward, backs round on full lock and
// straight into the bay (centre x = 10, z = -1.2, car facing -x). DemoNNT, the test: a bay straight
// behind the start (centre z = -6, wall at z = -11.5), to back into with S then Space.
public static class DemoScenes
{
	public const float BayX = 10f, BayZ = -1.2f, BayHeading = 270f, TestBayZ = -6f;

	public static void Register()
	{
		for (uint i = 0; i < DemoCount; i++) {
			EngineHost.RegisterScene(SceneName.DemoName(i), Demo);
			EngineHost.RegisterScene(SceneName.DemoTestName(i), () => Play(0, TestBayZ, 0, -5.5f));
		}
	}

	// Checkpoints of the 3D run, met in name order (listed out of order: the list sorts them). The
	// box is the area (x0, x1, z0, z1) whose entering fires it; then the inputs to apply after the
	// step, its guide (action, 2D path) and whether it explains (message and voice Demo_N_M).
	struct Check
	{
		public string name; public float x0, x1, z0, z1; public AutoMaticState gear; public float power, brake, wheel;
		public DemoActionType action; public bool back, path, explain; public float dis;
	}
	const float F = 40;
	static readonly Check[] Checks = {
		new Check { name = "3-Mirror", x0 = 1.5f, x1 = F, z0 = -F, z1 = F, gear = AutoMaticState.Back, power = 0.2f, wheel = 1, action = DemoActionType.Line3D, back = true, dis = 1.2f, explain = true },
		new Check { name = "0-Start", gear = AutoMaticState.Forword, power = 0.3f, explain = true },
		new Check { name = "1-Reverse", x0 = -F, x1 = F, z0 = 5, z1 = F, gear = AutoMaticState.Back, power = 0.2f, action = DemoActionType.Line3DGlobal, explain = true },
		new Check { name = "6-Park", x0 = 11.8f, x1 = F, z0 = -F, z1 = F, gear = AutoMaticState.Length, brake = 1 },
		new Check { name = "2-Turn", x0 = -F, x1 = F, z0 = -F, z1 = 0.6f, gear = AutoMaticState.Back, power = 0.2f, wheel = 1, action = DemoActionType.Angle, path = true, explain = true },
		new Check { name = "5-Back", x0 = 8, x1 = F, z0 = -F, z1 = F, gear = AutoMaticState.Back, power = 0.15f, action = DemoActionType.Line3D, back = true, dis = 0.6f, explain = true },
		new Check { name = "4-Straight", x0 = 5.2f, x1 = F, z0 = -F, z1 = F, gear = AutoMaticState.Back, power = 0.2f, action = DemoActionType.Line3DGlobal, back = true, explain = true },
	};

	// 2D steps: the car's marker (x, z, heading, action) then the arrow's points (x, z pairs): the
	// drive forward, the turn into the bay, the car at the bay (a marker only, no arrow), the last
	// metres back in. The 3D run draws the first two as its paths.
	static readonly float[][] Steps = {
		new float[] { 0, 0, 0, (float)DemoActionType.Line3DGlobal, 0, 0.5f, 0, 2f, 0, 3.75f },
		new float[] { 0, 2.5f, 0, (float)DemoActionType.Angle, 0, 2.5f, 0.5f, 0.65f, 1.86f, -0.71f, 3.71f, -1.2f, 9.7f, -1.2f },
		new float[] { 9.7f, -1.2f, BayHeading, (float)DemoActionType.Normal },
		new float[] { 9.7f, -1.2f, BayHeading, (float)DemoActionType.Normal, 9.7f, -1.2f, 10.6f, -1.2f, 11.5f, -1.2f },
	};

	static void Demo()
	{
		DemoUIManager manager = UI("DemoUI", null).AddComponent<DemoUIManager>();
		manager.gameObject.AddComponent<Canvas>();
		Transform c = manager.transform;

		UIDemoLayer layer = UI("DemoLayer", c).AddComponent<UIDemoLayer>();
		Transform l = layer.transform;
		DemoVoiceController voice = UI("Voice", l).AddComponent<DemoVoiceController>();
		voice.m_Salsa2D = voice.gameObject.AddComponent<Salsa2D>();
		voice.m_RandomEyes2D = Image("TalkingHead", voice.transform).gameObject.AddComponent<RandomEyes2D>();
		layer.m_DemoVoiceController = voice;
		layer.m_ButtonPause = Button("ButtonPause", l, "Pause");
		layer.m_ButtonStart3D = Button("ButtonStart3D", l, "3D");
		layer.m_ButtonStartTest = Button("ButtonStartTest", l, "Start Test");
		Image msg = Image("Message", l);
		msg.rectTransform.sizeDelta = new Vector2(900, 160);
		msg.rectTransform.anchoredPosition3D = new Vector3(0, -80, 0);
		UIDemoLayerMessage message = msg.gameObject.AddComponent<UIDemoLayerMessage>();
		Text msgText = Text("Text", msg.transform);
		message.m_Localize = msgText.gameObject.AddComponent<UILocalize>();
		layer.m_UIDemoLayerMessage = message;
		layer.m_Button2DStepPre = Button("Button2DStepPre", l, "Pre");
		layer.m_Button2DStepNext = Button("Button2DStepNext", l, "Next");
		layer.m_Text2DNextCountDown = Text("Text2DNextCountDown", l, "3");
		layer.m_ImageWheel = Image("ImageWheel", l);
		layer.m_TextWheel = Text("TextWheel", l);

		manager.m_PauseLayer = PauseLayer(c);
		Transform bg;
		UIFinishLayer finish = Panel("FinishLayer", c, out bg).gameObject.AddComponent<UIFinishLayer>();
		finish.winBG = bg;
		finish.m_TextMessage = Text("TextMessage", bg);
		finish.m_ButtonMainMenu = Button("ButtonMainMenu", bg, "Main menu");
		finish.m_ButtonRestart = Button("ButtonRestart", bg, "Restart");
		finish.m_ButtonStartTest = Button("ButtonStartTest", bg, "Start Test");
		manager.m_FinishLayer = finish;

		ParkingDemoLine line = UI("Canvas - 3DLine", null).AddComponent<ParkingDemoLine>();
		line.m_TextLine = Text("TextLine", line.transform);

		// The 2D overview: top camera, the blinking space, the steps with their markers.
		DemoManager dm = Add<DemoManager>("DemoManager");
		GameObject cam = At("DemoCamera", dm.transform, 5, 30, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		dm.m_DemoCamera = cam.AddComponent<Camera>();
		dm.m_DemoCamera.orthographic = true;
		dm.m_DemoCamera.orthographicSize = 15;
		dm.m_ParkingSpace = At("ParkingSpaceMark", null, BayX, 0.02f, BayZ);
		dm.m_ParkingSpace.AddComponent<CanvasRenderer>();
		dm.TexLine2 = Tex(); dm.TexFront = Tex(); dm.TexBack = Tex();
		Transform steps = Add<ParkingDemoArrow>("Steps", dm.transform).transform;
		for (int s = 0; s < Steps.Length; s++) {
			float[] d = Steps[s];
			Transform step = Obj("Step" + (s + 1), steps).transform;
			GameObject marker = At("Marker", step, d[0], 0, d[1]);
			marker.transform.rotation = Quaternion.Euler(0, d[2], 0);
			ParkingDemoAction a = marker.AddComponent<ParkingDemoAction>();
			a.m_ActionType = (DemoActionType)(int)d[3];
			a.m_3DLineBack = true;
			a.m_3DLineDis = 1.2f;
			for (int p = 4; p < d.Length; p += 2) At("P" + (p / 2 - 1), step, d[p], 0, d[p + 1]);
		}

		Add<ParkingDemoObject>("ParkingDemoObject");
		Transform list = Add<ParkingDemoTriggerList>("ParkingDemoTriggerList").transform;
		foreach (Check k in Checks) {
			GameObject go = At(k.name, list, (k.x0 + k.x1) / 2, 1, (k.z0 + k.z1) / 2, "Trigger");
			ParkingDemoAction a = go.AddComponent<ParkingDemoAction>();
			a.m_Gear = k.gear; a.m_Power = k.power; a.m_Brake = k.brake; a.m_Wheel = k.wheel;
			a.m_ActionType = k.action; a.m_3DLineBack = k.back; a.m_3DLineDis = k.dis; a.m_3DLineAngleNum = 45;
			a.m_2DLine = k.path; a.m_Explain = k.explain;
			if (k.x1 == k.x0) continue;
			Box(go, k.x1 - k.x0, 2, k.z1 - k.z0, true);
			go.AddComponent<ParkingDemoTrigger>();
		}
	}
}
