using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rules the menu jobs rest on: GameSave's progress and persistence, the language choice's mapping,
// the level cell's stars.
public class SaveRulesTests
{
	// Passing level 1 and switching sound off are kept in PlayerPrefs: after a restart level 2 is
	// open, level 3 still locked, and the menu music stays silent.
	[Fact]
	public void ProgressAndSoundAreKeptAcrossAHostRestart()
	{
		HostResult r = HostRun.Run(@"
wait 1
call Canvas/Cover OnClickSound
click Canvas/Cover/Prove
click Canvas/ProveList/00-AButton
wait 3
click GameUI/StudyLayer/ButtonClose
wait 0.5
click GameUI/GameLayer/Debug_LevelUp
");
		Assert.Contains("clicked GameUI/GameLayer/Debug_LevelUp", r.Out);
		HostResult again = HostRun.Run(@"
wait 1
show MusicControl
click Canvas/Cover/Prove
show Canvas/ProveList/01-AButton
show Canvas/ProveList/02-AButton
", r.DataDir);
		Assert.True(HostRun.MissingInOrder(again.Out, "AudioSource: playing=False", "01-AButton:", "interactable=True",
			"02-AButton:", "interactable=False") == null, again.ToString());
	}

	// Each language takes its own branch to GameConfig.nLanguage; the cover's font is 64 for
	// English (and Korean: MenuTests), 80 for Japanese and Chinese.
	[Fact]
	public void LanguageChoiceSetsTheCoverFont()
	{
		HostResult r = HostRun.Run(@"
wait 1
click Canvas/Cover/Options
select Canvas/Options/Language 0
show Canvas/Cover/Principle/Text
select Canvas/Options/Language 2
show Canvas/Cover/Principle/Text
select Canvas/Options/Language 1
show Canvas/Cover/Principle/Text
");
		Assert.True(HostRun.MissingInOrder(r.Out, "selected 0 = English", "fontSize=64", "selected 2 = 日本語", "fontSize=80",
			"selected 1 = 中文", "fontSize=80") == null, r.ToString());
	}
}

[Collection("Engine")]
public class GameSaveRulesTests
{
	// Passing again with fewer stars keeps the best; passing opens the next level, but none past
	// the last. (The keys are set back to locked first: the test process keeps one save.)
	[Fact]
	public void PassingKeepsTheBestStarsAndOpensOnlyAnExistingNextLevel()
	{
		PlayerPrefs.SetInt("LevelState10", 0);
		PlayerPrefs.SetInt("LevelState12", 0);
		GameSave save = GameSave.instance;
		save.setLevelPass(9, 3);
		save.setLevelPass(9, 1);
		Assert.Equal(3u, save.getStarNum(9));
		Assert.Equal(GameSave.LevelState.Pass, save.getLevelState(9));
		Assert.Equal(GameSave.LevelState.Open, save.getLevelState(10));
		save.setLevelPass(11, 0);
		Assert.Equal(GameSave.LevelState.Lock, save.getLevelState(12));
	}

	// A level cell shows its own level's stars: level 1 passed with three, level 2 just opened
	// with none.
	[Fact]
	public void LevelCellShowsItsOwnLevelsStars()
	{
		GameSave.instance.setLevelPass(0, 3);
		Assert.Equal(3, ActiveStars(0));
		Assert.Equal(0, ActiveStars(1));
	}

	static int ActiveStars(uint level)
	{
		GameObject go = SceneKit.UI("LevelButton", null);
		go.SetActive(false);
		LevelButton cell = go.AddComponent<LevelButton>();
		cell.m_Button = go.AddComponent<Button>();
		cell.m_Level = SceneKit.Text("Level", go.transform);
		cell.m_Lock = SceneKit.Image("Lock", go.transform);
		cell.m_Stars = new Image[3];
		for (int i = 0; i < 3; i++) cell.m_Stars[i] = SceneKit.Image("Star" + i, go.transform);
		go.SetActive(true);
		cell.init(level);
		int shown = 0;
		foreach (Image star in cell.m_Stars) if (star.gameObject.activeSelf) shown++;
		Object.Destroy(go);
		return shown;
	}
}
