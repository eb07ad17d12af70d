using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes through LoadingScene. Callers are often layers that stopped time, so time is set
/// back to normal before leaving.
/// </summary>
public class GameTools
{
	/// <summary>
	/// Opens LoadingScene, which loads scene; uiState is the menu layer MainScene shows next.
	/// </summary>
	public static void LoadLevel(string scene, MainUIManager.UIState uiState)
	{
		LoadingScene.curScene = scene;
		MainUIManager.uiState = uiState;
		Time.timeScale = 1f;
		SceneManager.LoadScene(SceneName.nLoading);
	}

	/// <summary>
	/// Loads the scene last opened through LoadLevel again; if none was (the game started in a
	/// level), the scene loaded last, which is the level on top of LevelBase.
	/// </summary>
	public static void ReLoadLevel()
	{
		string scene = LoadingScene.curScene;
		if (string.IsNullOrEmpty(scene)) {
			scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name;
		}
		LoadLevel(scene, MainUIManager.uiState);
	}
}
