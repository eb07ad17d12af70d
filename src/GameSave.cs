using UnityEngine;

/// <summary>
/// Settings and level progress, kept in PlayerPrefs. Level indices are zero-based as in
/// GameConfig.nLevel: index 0 is "Level01". A fresh save has sound on, high quality and only
/// level index 0 open.
/// </summary>
public class GameSave
{
	public enum Quality
	{
		HighQuality,
		LowQuality
	}

	public enum LevelState
	{
		Lock,
		Open,
		Pass
	}

	private static GameSave _instance;
	public static GameSave instance
	{
		get {
			if (_instance == null) {
				_instance = new GameSave();
			}
			return _instance;
		}
	}

	public bool sound
	{
		get { return PlayerPrefs.GetInt("Sound", 1) != 0; }
		set { PlayerPrefs.SetInt("Sound", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public Quality quality
	{
		get { return (Quality)PlayerPrefs.GetInt("Quality", (int)Quality.HighQuality); }
		set { PlayerPrefs.SetInt("Quality", (int)value); PlayerPrefs.Save(); }
	}

	public LevelState getLevelState(uint index)
	{
		LevelState state = (LevelState)PlayerPrefs.GetInt("LevelState" + index, (int)LevelState.Lock);
		// The first level is always playable.
		if (index == 0 && state == LevelState.Lock) {
			return LevelState.Open;
		}
		return state;
	}

	public uint getStarNum(uint index)
	{
		return (uint)Mathf.Max(0, PlayerPrefs.GetInt("LevelStar" + index, 0));
	}

	/// <summary>
	/// Marks the level passed, keeps the best star count and opens the next level (if there is one).
	/// </summary>
	public void setLevelPass(uint index, int star)
	{
		PlayerPrefs.SetInt("LevelState" + index, (int)LevelState.Pass);
		if (star > (int)getStarNum(index)) {
			PlayerPrefs.SetInt("LevelStar" + index, star);
		}
		if (index + 1 < GameConfig.nLevelMax && getLevelState(index + 1) == LevelState.Lock) {
			PlayerPrefs.SetInt("LevelState" + (index + 1), (int)LevelState.Open);
		}
		PlayerPrefs.Save();
	}
}
