using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CrazyMinnow.SALSA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rules the typical demos rest on: checkpoint order, the 2D steps and their first visits, the step
// buttons, the wheel label, the voice clips whose end counts as a completion.
[Collection("Engine")]
public class DemoRulesTests
{
	// Each test in an empty scene of its own, so what it makes is live (awakes on activation).
	public DemoRulesTests()
	{
		EngineHost.RegisterScene("DemoRules", () => { });
		EngineHost.Start("DemoRules");
	}

	static GameObject Inactive(string name)
	{
		GameObject go = SceneKit.UI(name, null);
		go.SetActive(false);
		return go;
	}

	// The lowest number is the start; the rest follow by number ("10-" after "3-"), equal numbers in
	// child order; past the last there is no current checkpoint.
	[Fact]
	public void CheckpointsAreMetInTheOrderOfTheNumberInTheirNames()
	{
		GameObject go = Inactive("List");
		foreach (string n in new[] { "3-C", "10-J", "1-A", "0-S", "3-D", "2-B" }) SceneKit.Obj(n, go.transform);
		ParkingDemoTriggerList list = go.AddComponent<ParkingDemoTriggerList>();
		go.SetActive(true);
		Assert.Equal("0-S", list.startTrans().name);
		var names = new List<string>();
		do names.Add(list.curTrans().name); while (list.next());
		Assert.Equal(new[] { "1-A", "2-B", "3-C", "3-D", "10-J" }, names);
		Assert.Null(list.curTrans());
	}

	// Each child is a step holding its marker then the arrow's points; a step's first visit counts once.
	[Fact]
	public void StepsHoldTheirMarkersAndAFirstVisitCountsOnce()
	{
		GameObject go = Inactive("Steps");
		Transform one = SceneKit.Obj("Step1", go.transform).transform, two = SceneKit.Obj("Step2", go.transform).transform;
		SceneKit.Obj("Marker", one);
		foreach (string n in new[] { "Marker", "P0", "P1" }) SceneKit.Obj(n, two);
		ParkingDemoArrow arrow = go.AddComponent<ParkingDemoArrow>();
		go.SetActive(true);
		Assert.Equal(2, arrow.mStepArray.Count);
		ArrayList second = (ArrayList)arrow.mStepArray[1];
		Assert.Equal(new[] { "Marker", "P0", "P1" }, new[] { 0, 1, 2 }.Select(i => ((Transform)second[i]).name));
		Assert.True(arrow.isFirst(1));
		Assert.False(arrow.isFirst(1));
		Assert.True(arrow.isFirst(0));
		Assert.False(arrow.isFirst(2));
	}

	static UIDemoLayer Layer()
	{
		GameObject go = Inactive("DemoLayer");
		UIDemoLayer l = go.AddComponent<UIDemoLayer>();
		l.m_ButtonPause = l.m_ButtonStart3D = l.m_ButtonStartTest = SceneKit.Button("Button", go.transform);
		l.m_Button2DStepPre = SceneKit.Button("Pre", go.transform);
		l.m_Button2DStepNext = SceneKit.Button("Next", go.transform);
		l.m_Text2DNextCountDown = SceneKit.Text("CountDown", go.transform);
		l.m_Text2DNextCountDown.gameObject.SetActive(false);
		l.m_TextWheel = SceneKit.Text("TextWheel", go.transform);
		go.SetActive(true);
		return l;
	}

	// Pre is off on step 0, Next past the last step; only a first visit starts the 3-2-1.
	[Theory]
	[InlineData(0, true, false, true, true)]
	[InlineData(2, false, true, true, false)]
	[InlineData(3, false, true, false, false)]
	public void StepButtonsFollowTheStep(int step, bool first, bool pre, bool next, bool countdown)
	{
		UIDemoLayer l = Layer();
		l.update2DStepButtons(step, 3, first);
		Assert.Equal(pre, l.m_Button2DStepPre.interactable);
		Assert.Equal(next, l.m_Button2DStepNext.interactable);
		Assert.Equal(countdown, l.m_Text2DNextCountDown.gameObject.activeSelf);
		if (countdown) Assert.Equal("3", l.m_Text2DNextCountDown.text);
	}

	// Near full lock or centre the wheel's label is a word, in between the degrees (1 = 540°).
	[Theory]
	[InlineData(1f, "WheelRight")]
	[InlineData(-0.7f, "WheelLeft")]
	[InlineData(0.05f, "WheelMiddle")]
	[InlineData(0.5f, "270°")]
	[InlineData(-0.3f, "-162°")]
	public void WheelLabelNamesTheLockOrTheDegrees(float wheel, string label)
	{
		UIDemoLayer l = Layer();
		l.SetWheelAngle(wheel);
		Assert.Equal(label.EndsWith("°") ? label : Localization.Get(label), l.m_TextWheel.text);
		Assert.True(l.m_TextWheel.gameObject.activeSelf);
	}

	// Each step's explanation plays Audio/<language>/Demo_N_M, a clip of a second whose end completes
	// the step: one for every language, demo and step the demos use.
	[Fact]
	public void EveryLanguageHasASecondLongVoiceForEachDemoStep()
	{
		GameObject go = Inactive("Voice");
		DemoVoiceController voice = go.AddComponent<DemoVoiceController>();
		voice.m_Salsa2D = go.AddComponent<Salsa2D>();
		voice.m_RandomEyes2D = SceneKit.Image("Head", go.transform).gameObject.AddComponent<RandomEyes2D>();
		go.SetActive(true);
		GameSave.instance.sound = true;
		Language keep = GameConfig.nLanguage;
		foreach (Language lang in Enum.GetValues(typeof(Language)))
			for (int n = 0; n < SceneKit.DemoCount; n++)
				for (int m = 0; m <= 6; m++) {
					GameConfig.nLanguage = lang;
					voice.m_Salsa2D.SetAudioClip(null);
					voice.PlayVoice(n, m);
					AudioClip clip = voice.m_Salsa2D.audioSrc.clip;
					Assert.True(clip != null && Math.Abs(clip.length - 1) < 0.01f, lang + " Demo_" + n + "_" + m);
				}
		GameConfig.nLanguage = keep;
	}
}

// The finish layer's Main menu in a demo (Demo mode) reopens the typical list; the run gets there
// through a checkpoint that only explains (no gear change, line or path) after one with a line.
public class DemoFinishTests
{
	[Fact]
	public void FinishLayerMainMenuReopensTheTypicalList()
	{
		HostResult r = HostRun.Run(@"wait 1
click Canvas/Cover/Typical
click Canvas/TypicalList/Demo4
wait 3
set ParkingDemoTriggerList/4-Straight ParkingDemoAction.m_ActionType Normal
wait 60
click DemoUI/FinishLayer/WinBG/ButtonMainMenu
wait 3
show Canvas/TypicalList
");
		DemoTests.Has(r, "clicked DemoUI/FinishLayer/WinBG/ButtonMainMenu", "Canvas/TypicalList: active=True");
	}
}
