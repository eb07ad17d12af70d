/*
 * Pause screen with resume, main-menu and restart buttons plus dropdowns for graphics quality and
 * language. GameUIManager.OnPause sets the Pause state and calls showLayer, which stops the player
 * (or hides the demo's RandomEyes2D object), freezes time and shows the buttons only after the
 * background tween. hideLayer undoes all of that. Both dropdowns are rebuilt in Awake and after
 * each language change, so the quality labels follow GameConfig.nLanguage and each language name
 * is written in its own language.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseLayer : MonoBehaviour {
    public Button m_ButtonResume;
    public Button m_ButtonMainMenu;
    public Button m_ButtonRestart;

    public Dropdown m_DropdownQuality;
    public Dropdown m_DropdownLanguage;

    public Transform winBG;
    private const float TIME = 0.4f;

    /// <summary>
    /// The row is (int)GameConfig.nLanguage and the column is the quality index, so the language
    /// value must be 0 to 3 and the saved quality must be 0 or 1.
    /// </summary>
    private string[,] QualityNames = new string[,] {
        {"High Quality", "Low Quality"},
        {"高质量", "低质量"},
        {"高质量", "低质量"},
        {"高质量", "低质量"}
    };

    void Awake() {
        try {
            m_ButtonResume.onClick.AddListener(onClickResume);
            m_ButtonMainMenu.onClick.AddListener(onClickMainMenu);
            m_ButtonRestart.onClick.AddListener(onClickRestart);

            updateDropdowns();
        } catch (System.Exception e) {
            Debug.LogError("e = " + e);
        }
    }

    #region Dropdown
    private void updateDropdowns() {
        m_DropdownQuality.ClearOptions();
        // GetLength(1) is 2, so there is one option per column.
        for (int i = 0; i < QualityNames.GetLength(1); ++i ) {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = QualityNames[(int)GameConfig.nLanguage, i];
            m_DropdownQuality.options.Add(option);
        }
        // The dropdown index and (int)GameSave.Quality are used as the same number in both
        // directions.
        m_DropdownQuality.value = (int)GameSave.instance.quality;
        m_DropdownQuality.onValueChanged.RemoveListener(onClickDropdownQuality);
        m_DropdownQuality.onValueChanged.AddListener(onClickDropdownQuality);
        m_DropdownQuality.captionText.text = m_DropdownQuality.options[(int)GameSave.instance.quality].text;

        m_DropdownLanguage.ClearOptions();
        string currLanguage = Localization.language;
        // If the current language is not in knownLanguages, the dropdown falls back to index 0.
        int dropdownIndex = 0;
        // Each option is labelled by switching Localization.language to that language and reading
        // its "Language" key; the original language is restored after the loop.
        for (int i = 0; i < Localization.knownLanguages.Length; ++i ) {
            Dropdown.OptionData option = new Dropdown.OptionData();

            Localization.language = Localization.knownLanguages[i];
            option.text = Localization.Get("Language");
            
            m_DropdownLanguage.options.Add(option);
            if (Localization.knownLanguages[i].Equals(currLanguage)) {
                dropdownIndex = i;
            }
        }
        Localization.language = currLanguage;

        // Set while the listener is off: ClearOptions put the value at 0, and this change must not
        // run the language change (and this method) again.
        m_DropdownLanguage.onValueChanged.RemoveListener(onClickDropdownLanguage);
        m_DropdownLanguage.value = dropdownIndex;
        m_DropdownLanguage.onValueChanged.AddListener(onClickDropdownLanguage);
        // The caption uses the restored current language.
        m_DropdownLanguage.captionText.text = Localization.Get("Language");
    }

    private void onClickDropdownQuality(int index) {
        GameSave.instance.quality = (GameSave.Quality)index;
    }

    /// <summary>
    /// Only CN, JP and KR map to their own values; any other code counts as English for
    /// GameConfig.nLanguage.
    /// </summary>
    private void onClickDropdownLanguage(int index) {
        Localization.language = Localization.knownLanguages[index];
        if (Localization.language.Equals("CN")) {
            GameConfig.nLanguage = Language.Chinese;
        } else if (Localization.language.Equals("JP")) {
            GameConfig.nLanguage = Language.Japanese;
        } else if (Localization.language.Equals("KR")) {
            GameConfig.nLanguage = Language.Korean;
        } else {
            GameConfig.nLanguage = Language.English;
        }
        // Rebuilding takes the quality labels from the new language's row.
        updateDropdowns();
    }
    #endregion

    private void onClickResume() {
        // Shows again the object that showLayer hid in Demo mode.
        if (GameConfig.nGameMode == GameMode.Demo) {
            UIDemoLayer.instance.m_DemoVoiceController.m_RandomEyes2D.gameObject.SetActive(true);
        }
        hideLayer();
    }

    private void onClickMainMenu() {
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
        // Play and PlayInDemo stop the player; Demo hides the RandomEyes2D object instead.
        if (GameConfig.nGameMode == GameMode.Play || GameConfig.nGameMode == GameMode.PlayInDemo) {
            Player.Instance().GamePause();
        } else if (GameConfig.nGameMode == GameMode.Demo) {
            UIDemoLayer.instance.m_DemoVoiceController.m_RandomEyes2D.gameObject.SetActive(false);
        }

        // The buttons stay hidden until callback_Finish1, so none can be pressed while the panel
        // unfolds over 0.2 s.
        m_ButtonMainMenu.gameObject.SetActive(false);
        m_ButtonRestart.gameObject.SetActive(false);
        m_ButtonResume.gameObject.SetActive(false);

        winBG.localScale = new Vector3(0f, 1f, 1f);
        TweenScale tween = TweenScale.Begin(winBG.gameObject, 0.2f, Vector3.one);
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "callback_Finish1";

        Time.timeScale = 0f;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets Playing first so that GameUIManager's handlers accept events again, then restores
    /// normal time and resumes the player in the play modes.
    /// </summary>
    public void hideLayer() {
        GameStateManager.instance.gameState = GameStateManager.GameState.Playing;
        Time.timeScale = 1f;

        gameObject.SetActive(false);

        if (GameConfig.nGameMode == GameMode.Play || GameConfig.nGameMode == GameMode.PlayInDemo) {
            Player.Instance().GameContinue();
        }
    }

    void callback_Finish0() {
        TweenScale tween = TweenScale.Begin(winBG.gameObject, TIME, new Vector3(1f, 1f, 1f));
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "callback_Finish1";
    }

    void callback_Finish1() {
        m_ButtonMainMenu.gameObject.SetActive(true);
        m_ButtonRestart.gameObject.SetActive(true);
        m_ButtonResume.gameObject.SetActive(true);
    }
}
