using System.Text.RegularExpressions;
using Xunit;

// The menus through the host as a player goes (the five modes and their returns: StartTest).
public class MenuTests
{
	static void InOrder(HostResult r, params string[] parts)
	{
		string missing = HostRun.MissingInOrder(r.Out, parts);
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
		Assert.DoesNotContain("exception", r.Out.ToLowerInvariant());
	}

	// Share hands the message in the current language to the social stand-in; the menu music
	// plays while sound is on and stops when it is switched off.
	[Fact]
	public void CoverSharesLocalizedMessageAndPlaysMusicWhileSoundIsOn()
	{
		HostResult r = HostRun.Run(@"
wait 1
show MusicControl
click Canvas/Cover/Share
click Canvas/Cover/Options
select Canvas/Options/Language 0
click Canvas/Options/Return
click Canvas/Cover/Share
call Canvas/Cover OnClickSound
wait 0.1
show MusicControl
call Canvas/Cover OnClickSound
wait 0.1
show MusicControl
");
		InOrder(r, "AudioSource: playing=True clip=Menu", "clicked Canvas/Cover/Share", "selected 0 = English",
			"clicked Canvas/Cover/Share", "AudioSource: playing=False", "AudioSource: playing=True clip=Menu");
		Assert.True(HostRun.MissingInOrder(r.Err, "XQUMengSocial.openShare: 我在驾校学停车",
			"XQUMengSocial.openShare: I'm learning to park in Parking School.") == null, r.Err);
	}

	// Quality and language chosen in the options: both dropdowns relabelled, the cover's font
	// follows; after a restart both are still chosen and the font still follows.
	[Fact]
	public void OptionsQualityAndLanguageAreKeptAcrossARestart()
	{
		HostResult r = HostRun.Run(@"
wait 1
click Canvas/Cover/Options
select Canvas/Options/Quality 1
select Canvas/Options/Language 3
show Canvas/Options/Quality
show Canvas/Options/Language
show Canvas/Cover/Typical/Text
");
		InOrder(r, "selected 1 = 低质量", "selected 3 = 한국어",
			"Dropdown: value=1 options=[고화질|저화질] caption=\"저화질\"",
			"Dropdown: value=3 options=[English|中文|日本語|한국어] caption=\"한국어\"", "fontSize=64");
		HostResult again = HostRun.Run(@"
wait 1
show Canvas/Cover/Typical/Text
click Canvas/Cover/Options
show Canvas/Options/Quality
show Canvas/Options/Language
", r.DataDir);
		InOrder(again, "fontSize=64", "clicked Canvas/Cover/Options", "caption=\"저화질\"", "value=3 options");
	}

	// Fresh save: 1..12, only level 1 open; a locked one can't be pressed; level 1 loads through
	// LoadingScene (dots growing) into LevelBase + Level01; once passed, level 2 opens.
	[Fact]
	public void LevelGridLoadsAnOpenLevelAndPassingItOpensTheNext()
	{
		HostResult r = HostRun.Run(@"
wait 1
click Canvas/Cover/Prove
show Canvas/ProveList/00-AButton/Level
show Canvas/ProveList/11-AButton/Level
show Canvas/ProveList/01-AButton/Lock
click Canvas/ProveList/01-AButton
click Canvas/ProveList/00-AButton
wait 0.2
show Loading/Text
wait 0.3
show Loading/Text
scenes
wait 3
scenes
click GameUI/StudyLayer/ButtonClose
wait 0.5
click GameUI/GameLayer/Debug_LevelUp
wait 0.5
click GameUI/LevelupLayer/WinBG/ButtonMainMenu
wait 3
show Canvas/ProveList/01-AButton
show Canvas/ProveList/02-AButton
");
		InOrder(r, "Text: text=\"1\"", "Text: text=\"12\"", "01-AButton/Lock: active=True",
			"not interactable: Canvas/ProveList/01-AButton", "clicked Canvas/ProveList/00-AButton",
			"scene LoadingScene (active): Loading", "scene LevelBase (active)", "scene Level01:",
			"clicked GameUI/GameLayer/Debug_LevelUp", "01-AButton:", "interactable=True",
			"02-AButton:", "interactable=False");
		MatchCollection dots = Regex.Matches(r.Out, "text=\"(\\.+)\"");
		Assert.True(dots.Count == 2 && dots[1].Groups[1].Length > dots[0].Groups[1].Length, r.Out);
		string loaded = r.Out.Substring(r.Out.IndexOf("scene LevelBase (active)"));
		Assert.DoesNotContain("LoadingScene", loaded.Substring(0, loaded.IndexOf("> click")));
	}

	// Main menu from a level's pause opens the level grid, from a demo's the typical list; the
	// lessons' Return the cover.
	[Fact]
	public void LevelsDemosAndLessonsComeBackToTheirMenu()
	{
		HostResult r = HostRun.Run(@"
wait 1
click Canvas/Cover/Prove
click Canvas/ProveList/00-AButton
wait 3
click GameUI/StudyLayer/ButtonClose
click GameUI/GameLayer/ButtonPause
wait 0.5
click GameUI/PauseLayer/WinBG/ButtonMainMenu
wait 3
show Canvas/ProveList
click Canvas/ProveList/Return
click Canvas/Cover/Typical
click Canvas/TypicalList/Demo0
wait 3
click DemoUI/DemoLayer/ButtonPause
wait 0.5
click DemoUI/PauseLayer/WinBG/ButtonMainMenu
wait 3
show Canvas/TypicalList
click Canvas/TypicalList/Return
click Canvas/Cover/Principle
wait 3
click Canvas/TeachLayer/Return
wait 3
show Canvas/Cover
");
		InOrder(r, "clicked GameUI/PauseLayer/WinBG/ButtonMainMenu", "Canvas/ProveList: active=True",
			"clicked Canvas/ProveList/Return", "clicked Canvas/TypicalList/Demo0",
			"clicked DemoUI/PauseLayer/WinBG/ButtonMainMenu", "Canvas/TypicalList: active=True",
			"clicked Canvas/Cover/Principle", "clicked Canvas/TeachLayer/Return", "Canvas/Cover: active=True");
	}
}
