/*
 * Level-complete screen that GameUIManager.OnLevelUp shows while time is frozen. showLayer unfolds
 * the background and, in Play mode, records the pass; the next, main-menu and restart buttons
 * appear once the tween's callback_Finish1 runs, and each one loads another scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelupLayer : MonoBehaviour {
    public Button m_ButtonNext;
    public Button m_ButtonMainMenu;
    public Button m_ButtonRestart;

    public Transform winBG;
    private const float TIME = 0.2f;

    void Awake() {
        try {
            m_ButtonNext.onClick.AddListener(onClickNext);
            m_ButtonMainMenu.onClick.AddListener(onClickMainMenu);
            m_ButtonRestart.onClick.AddListener(onClickRestart);
        } catch (System.Exception e) {
            Debug.LogError("e = " + e);
        }
    }

    private void onClickNext() {
        // Clamped to the last level: if nLevelMax were 12, level 11 goes to 12 and back to 11, so
        // Next reloads the last level.
        GameConfig.nLevel++;
        if (GameConfig.nLevel >= GameConfig.nLevelMax) {
            GameConfig.nLevel = GameConfig.nLevelMax - 1;
        }
        GameTools.LoadLevel(SceneName.LevelName(GameConfig.nLevel), MainUIManager.UIState.Cover);
    }

    private void onClickMainMenu() {
        // The same mode-to-list mapping as on the fail and pause screens; other modes do nothing.
        if (GameConfig.nGameMode == GameMode.Demo || GameConfig.nGameMode == GameMode.PlayInDemo) {
            GameTools.LoadLevel(SceneName.nMain, MainUIManager.UIState.Mode_TypicalList);
        } else if (GameConfig.nGameMode == GameMode.Play) {
            GameTools.LoadLevel(SceneName.nMain, MainUIManager.UIState.Mode_ProveList);
        }
    }

    private void onClickRestart() {
        GameTools.ReLoadLevel();
    }

    public void showLayer() {
        m_ButtonMainMenu.gameObject.SetActive(false);
        m_ButtonRestart.gameObject.SetActive(false);
        m_ButtonNext.gameObject.SetActive(false);

        winBG.localScale = new Vector3(0f, 1f, 1f);
        TweenScale tween = TweenScale.Begin(winBG.gameObject, TIME, new Vector3(1f, 1f, 1f));
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "callback_Finish1";

        gameObject.SetActive(true);

        // Only Play mode saves progress; the demo modes finish without writing to GameSave.
        if (GameConfig.nGameMode == GameMode.Play) {
            GameSave.instance.setLevelPass(GameConfig.nLevel, 0);
        }
    }

    /// <summary>
    /// Undoes what OnLevelUp set: the state goes back to Playing and time runs normally.
    /// </summary>
    public void hideLayer() {
        GameStateManager.instance.gameState = GameStateManager.GameState.Playing;
        Time.timeScale = 1f;

        gameObject.SetActive(false);
    }

    void callback_Finish1() {
        m_ButtonMainMenu.gameObject.SetActive(true);
        m_ButtonRestart.gameObject.SetActive(true);
        m_ButtonNext.gameObject.SetActive(true);
    }
}
