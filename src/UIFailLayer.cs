/*
 * Fail screen. showLayer unfolds the background, plays the game-over sound and calls showAD; the
 * main-menu and restart buttons appear only when the tween's callback_Finish1 runs. Main menu
 * returns to the list that matches the game mode, and restart reloads the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFailLayer : MonoBehaviour {
    public Button m_ButtonMainMenu;
    public Button m_ButtonRestart;

    public Transform winBG;
    private const float TIME = 0.2f;

    void Awake() {
        try {
            m_ButtonMainMenu.onClick.AddListener(onClickMainMenu);
            m_ButtonRestart.onClick.AddListener(onClickRestart);
        } catch (System.Exception e) {
            Debug.LogError("e = " + e);
        }
    }

    private void onClickMainMenu() {
        // Demo and PlayInDemo go back to the typical list and Play goes to the prove list; any
        // other mode does nothing.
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

        // An X scale of 0 makes the panel start as a vertical line and widen to full size over
        // TIME (0.2 s).
        winBG.localScale = new Vector3(0f, 1f, 1f);
        TweenScale tween = TweenScale.Begin(winBG.gameObject, TIME, new Vector3(1f, 1f, 1f));
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "callback_Finish1";

        SoundControl.instance.PlaySound(SoundEnum.GameOver);

        gameObject.SetActive(true);
        XQPlugins.XQInsert.instance.showAD();
    }

    public void hideLayer() {

    }

    void callback_Finish1() {
        m_ButtonMainMenu.gameObject.SetActive(true);
        m_ButtonRestart.gameObject.SetActive(true);
    }
}
