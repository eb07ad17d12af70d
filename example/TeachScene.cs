using UnityEngine;
using UnityEngine.UI;
using CrazyMinnow.SALSA;
using static SceneKit;

// TeachScene: the lesson layer with its car, ghost cars, ten lesson panels and the talking tutor.
public static class TeachScene
{
	// Start positions of the car per lesson, in canvas units, so that each step machine's
	// position checks are crossed.
	static readonly Vector2[] Positions = {
		new Vector2(0, 0), new Vector2(100, -50), new Vector2(0, 0), new Vector2(0, -100), new Vector2(50, -100),
		new Vector2(0, -250), new Vector2(-200, 0), new Vector2(-200, 0), new Vector2(-200, 0), new Vector2(-200, 150) };

	public static void Register()
	{
		EngineHost.RegisterScene(SceneName.nTeach, Build);
	}

	static void Build()
	{
		// A camera-space canvas: one world unit is 200 canvas units, the scale the car's moves are in.
		Transform canvas = UI("Canvas", null).transform;
		canvas.localScale = new Vector3(0.005f, 0.005f, 0.005f);
		UITeachLayer layer = UI("TeachLayer", canvas).AddComponent<UITeachLayer>();
		Transform t = layer.transform;
		layer.m_ButtonReturn = Button("Return", t);
		layer.m_ButtonPre = Button("Pre", t);
		layer.m_ButtonNext = Button("Next", t);
		Text caption = Text("Caption", t);
		layer.m_LocalizeMessage = caption.gameObject.AddComponent<UILocalize>();
		layer.m_Positions = Positions;

		UICarController car = UI("Car", t).AddComponent<UICarController>();
		car.mBody = Image("Body", car.transform);
		car.mWheel_FL = Image("Wheel_FL", car.transform);
		car.mWheel_FR = Image("Wheel_FR", car.transform);
		car.mWheel_BL = Image("Wheel_BL", car.transform);
		car.mWheel_BR = Image("Wheel_BR", car.transform);
		layer.m_CarController = car;
		layer.m_CircularWheelBL = Image("CircleWheelBL", car.transform);
		layer.m_CircularBodyFR = Image("CircleBodyFR", car.transform);

		UITeachCarShadows shadows = UI("Shadows", t).AddComponent<UITeachCarShadows>();
		shadows.m_Cars = new UITeachACar[3];
		for (int i = 0; i < 3; i++) {
			UITeachACar ghost = Image("Shadow" + i, shadows.transform).gameObject.AddComponent<UITeachACar>();
			ghost.mWheel_FL = Image("Wheel_FL", ghost.transform);
			ghost.mWheel_FR = Image("Wheel_FR", ghost.transform);
			shadows.m_Cars[i] = ghost;
		}
		layer.m_CarShadows = shadows;

		layer.m_DemoUI = new GameObject[10];
		for (int i = 0; i < 10; i++) layer.m_DemoUI[i] = UI("Lesson" + i, t);
		layer.m_ImageOrbit_BL = Image("OrbitBL", layer.m_DemoUI[1].transform);
		layer.m_ImageOrbit_FL = Image("OrbitFL", layer.m_DemoUI[1].transform);
		layer.m_ImageCrash3 = Image("Crash", layer.m_DemoUI[3].transform);
		layer.m_ImageCrash7 = Image("Crash", layer.m_DemoUI[7].transform);
		layer.m_ImageCrash8 = Image("Crash", layer.m_DemoUI[8].transform);
		layer.m_ImageCrash9 = Image("Crash", layer.m_DemoUI[9].transform);

		// The tutor: SALSA lip sync on its own AudioSource, eyes held looking down.
		GameObject tutor = UI("Tutor", t);
		TeachVoiceController voice = tutor.AddComponent<TeachVoiceController>();
		Salsa2D salsa = tutor.AddComponent<Salsa2D>();
		salsa.audioSrc = tutor.AddComponent<AudioSource>();
		voice.m_Salsa2D = salsa;
		voice.m_RandomEyes2D = tutor.AddComponent<RandomEyes2D>();
		layer.m_TeachVoiceController = voice;
	}
}
