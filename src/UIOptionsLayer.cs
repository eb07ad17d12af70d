/*
 * Options layer with quality and language dropdowns and a return button. updateDropdowns rebuilds
 * both option lists from Localization and GameSave and reattaches their change listeners. A
 * language change sets Localization and GameConfig.nLanguage, rebuilds the lists in the new
 * language, and asks the cover layer to resize its button text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOptionsLayer : UIBaseLayer {

    public Button m_ButtonReturn;

    //画质
    public Dropdown m_DropdownQuality;
    /// <summary>
    /// The array order is the dropdown index, which is cast to and from GameSave.Quality, so it
    /// must match that enum's order.
    /// </summary>
    string[] QualityKeys = {"HighQuality", "LowQuality"};

    //语言
    public Dropdown m_DropdownLanguage;
	
    public UICoverLayer m_CoverLayer;

    public Text m_Text0;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void Awake()
    {
        try
        {
            m_ButtonReturn.onClick.AddListener(onClickReturn);

            updateDropdowns();
        }
        catch (System.Exception e)
        {
            Debug.LogError("e = " + e);
        }
    }

    /**
     * update dropdowns
     */ 
    void updateDropdowns()
    {
        //update quality
        m_DropdownQuality.ClearOptions();
        for (int i = 0; i < QualityKeys.Length; i++)
        {
            Dropdown.OptionData tmpOptionData = new Dropdown.OptionData();
            tmpOptionData.text = Localization.Get(QualityKeys[i]);
            m_DropdownQuality.options.Add(tmpOptionData);
        }
		
		m_DropdownQuality.value = (int)GameSave.instance.quality;
        // Removing the listener before adding it keeps repeated rebuilds from stacking duplicate
        // listeners.
        m_DropdownQuality.onValueChanged.RemoveListener(onClickDropdownQuality);
        m_DropdownQuality.onValueChanged.AddListener(onClickDropdownQuality);
        // The caption is set directly so that the shown text matches the rebuilt, localized
        // option.
        m_DropdownQuality.captionText.text = m_DropdownQuality.options[(int)GameSave.instance.quality].text;

        //update language
        m_DropdownLanguage.ClearOptions();
        string currentLanguage = Localization.language;
        int tmplan = 0;
        // Each language's own name is read by switching Localization.language to it and fetching
        // "Language", so every entry shows in its own language; the active language is restored
        // after the loop.
        for (int i = 0; i < Localization.knownLanguages.Length; i++)
        {
            Dropdown.OptionData tmpOptionData = new Dropdown.OptionData();
            
            Localization.language = Localization.knownLanguages[i];
            tmpOptionData.text = Localization.Get("Language");

            m_DropdownLanguage.options.Add(tmpOptionData);

            if (Localization.knownLanguages[i].Equals(currentLanguage))
            {
                // This is the index of the active language, which stays 0 if the active language
                // isn't in knownLanguages.
                tmplan = i;
            }
        }
        Localization.language = currentLanguage;
        // Set while the listener is off: ClearOptions put the value at 0, and this change must not
        // run the language change (and this method) again.
        m_DropdownLanguage.onValueChanged.RemoveListener(onClickDropdownLanguage);
        m_DropdownLanguage.value = tmplan;
        m_DropdownLanguage.onValueChanged.AddListener(onClickDropdownLanguage);
        m_DropdownLanguage.captionText.text = Localization.Get("Language");

        if (GameConfig.nLanguage == Language.English)
        {
            m_Text0.fontSize = 40;
        }
        else
        {
            m_Text0.fontSize = 48;
        }
    }

    /**
     * on click return
     */ 
    void onClickReturn()
    {
        MainUIManager.instance.showLayer(MainUIManager.UIState.Cover);
    }

    /**
     * on click dropdown quality
     */ 
    void onClickDropdownQuality(int index)
    {
		GameSave.instance.quality = (GameSave.Quality)index;
    }

    /**
     * on click dropdown language
     */
    void onClickDropdownLanguage(int index)
    {
        // Language codes other than CN, JP and KR fall back to English in GameConfig.
        Localization.language = Localization.knownLanguages[index];

        //switch language
        switch (Localization.language)
        {
            case "CN":
            {
                GameConfig.nLanguage = Language.Chinese;

                break;
            }
            case "JP":
            {
                GameConfig.nLanguage = Language.Japanese;

                break;
            }
            case "KR":
            {
                GameConfig.nLanguage = Language.Korean;

                break;
            }
            default:
            {
                GameConfig.nLanguage = Language.English;

                break;
            }
        }

        // Rebuilds the quality labels in the new language and selects the chosen language again.
        updateDropdowns();

		m_CoverLayer.updateButtons();
    }

    public override void init()
    {
    }
}
