/*
 * Holds scene-name constants with helpers that build numbered level and demo scene names, plus
 * static settings that outlive scene loads: current level, language, control mode, teach index,
 * game mode and player state.
 */
using UnityEngine;

public struct SceneName
{
	public const string nSplash		= "SplashScene";
	public const string nMain		= "MainScene";
	public const string nLoading 	= "LoadingScene";
	public const string nTeach 		= "TeachScene";

	public const string nLevelBase	= "LevelBase";
	// Test
	public const string nGame		= "Level";

	public const string nDemo		= "Demo";

    public static string LevelName(uint index)
    {
        // Zero-based index to a one-based scene number padded to two digits: index 0 gives
        // "Level01", and index 11 gives 12, which is capped to 11 and so also loads "Level11".
        uint realIndex = index + 1;
        // 第12關在 11中出現了
        if (realIndex >= 12)
        {
            realIndex = 11;
        }

        return nGame + realIndex.ToString("D2");
    }

    public static string DemoName(uint index)
    {
        // For example, index 3 gives "Demo03"; DemoTestName below gives "Demo03T".
        return nDemo + index.ToString("D2");
    }

	public static string DemoTestName(uint index)
	{
		return nDemo + index.ToString("D2") + "T";
	}
}

public class GameConfig : MonoBehaviour 
{
    public const uint nLevelMax = 12;

    public static uint nLevel = 0;

    public static Language nLanguage = Language.Chinese;
	public static Language nLanguageOfKnowledge;

	public static ControlMode nPlayerControlMode = ControlMode.Car;

	public static int nTeachIndex = 0;

    public static GameMode nGameMode = GameMode.Play;

	public static PlayerState nPlayerState;
}
