/*
 * Drives the in-game screen flow. On start it shows either the tutorial layer or the play layer;
 * after that it turns pause, level-up, crash and time-up events into GameStateManager state
 * changes and the matching overlay. Each event handler returns early unless the state is Playing,
 * so the first event wins and later ones are dropped until a layer sets Playing again. Level-up
 * and time-up freeze Time.timeScale at once, while a crash first plays a two-step tween on the
 * crash image and freezes time only when that ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour {
    private static GameUIManager _instance;
    public static GameUIManager instance {
        get {
            return _instance;
        }
    }

    public UIStudyLayer m_StudyLayer;
    public UIGameLayer m_GameLayer;
    public UIPauseLayer m_PauseLayer;
    public UIFailLayer m_FailLayer;
    public UILevelupLayer m_LevelupLayer;

    /// <summary>
    /// Every layer starts hidden, so Start alone decides which one the player sees first.
    /// </summary>
    void Awake() {
        _instance = this;

        m_StudyLayer.gameObject.SetActive(false);
        m_PauseLayer.gameObject.SetActive(false);
        m_FailLayer.gameObject.SetActive(false);
        m_LevelupLayer.gameObject.SetActive(false);

        m_GameLayer.gameObject.SetActive(false);
    }

    void Start () {
        // Only the first level in Play mode gets the tutorial; its close button later calls
        // OnStart.
        if (GameConfig.nGameMode == GameMode.Play && GameConfig.nLevel == 0) {
            m_StudyLayer.gameObject.SetActive(true);
            m_GameLayer.gameObject.SetActive(false);
            m_StudyLayer.startArrow();
            GameStateManager.instance.gameState = GameStateManager.GameState.Study;
        } else {
            OnStart();
        }
    }

    public void OnStart() {
        m_StudyLayer.gameObject.SetActive(false);
        m_GameLayer.gameObject.SetActive(true);
        GameStateManager.instance.gameState = GameStateManager.GameState.Playing;
    }

    public void OnPause() {
        if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing) return;

        GameStateManager.instance.gameState = GameStateManager.GameState.Pause;
        m_PauseLayer.showLayer();
    }

    public void OnLevelUp() {
        if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing) return;

        SoundControl.instance.PlaySound(SoundEnum.LevelUp);

        GameStateManager.instance.gameState = GameStateManager.GameState.LevelUp;
        Time.timeScale = 0f;
        Player.Instance().GamePause();

        m_LevelupLayer.showLayer();
    }

    /// <summary>
    /// Unlike OnLevelUp, this does not freeze time; the freeze and the fail layer wait until the
    /// tween chain finishes.
    /// </summary>
    public void OnCrash() {
        if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing) return;

        SoundControl.instance.PlaySound(SoundEnum.Crash);

        GameStateManager.instance.gameState = GameStateManager.GameState.Crash;
        Player.Instance().GamePause();

        m_GameLayer.m_ImageCrash.transform.localScale = Vector3.zero;
        m_GameLayer.m_ImageCrash.gameObject.SetActive(true);

        // The tween calls back by the method name in callWhenFinished, so renaming
        // callback_CrashUIScale without changing this string breaks the chain with no compile
        // error.
        TweenScale tween = TweenScale.Begin(m_GameLayer.m_ImageCrash.gameObject, 0.3f, Vector3.one);
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "callback_CrashUIScale";
    }

    /// <summary>
    /// Skips the crash animation: time freezes at once, the state ends as Fail and the fail layer
    /// is shown.
    /// </summary>
    public void OnTimeUp() {
        if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing) return;

        GameStateManager.instance.gameState = GameStateManager.GameState.Crash;
        Time.timeScale = 0f;
        GameStateManager.instance.gameState = GameStateManager.GameState.Fail;
        m_FailLayer.showLayer();
    }

    void callback_CrashUIScale() {
        // The image is already at full scale, so this 0.5 s tween only keeps it on screen before
        // the next step.
        TweenScale tween = TweenScale.Begin(m_GameLayer.m_ImageCrash.gameObject, 0.5f, Vector3.one);
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "callback_CrashUIScale1";
    }

    void callback_CrashUIScale1() {
        m_GameLayer.m_ImageCrash.gameObject.SetActive(false);

        // Goes on only while the state is still the Crash that OnCrash set; any other state leaves
        // the fail layer hidden.
        if (GameStateManager.instance.gameState != GameStateManager.GameState.Crash) return;

        Time.timeScale = 0f;
        GameStateManager.instance.gameState = GameStateManager.GameState.Fail;
        m_FailLayer.showLayer();
    }
}
