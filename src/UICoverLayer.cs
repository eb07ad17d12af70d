/*
 * The main menu layer, with five mode buttons, an options button and a share button. Awake hooks
 * each mode button to onClickMainButton with its own GameObject, drops it to y -1080 and enables
 * its TweenPosition, and Start repeats the drop and enable. The clicked button's position in
 * m_MainButtons is cast to UIMode, so the list order must match that enum: the first two load the
 * teaching scene at different teach indices, and the next three switch MainUIManager layers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UICoverLayer : UIBaseLayer {
	
    public Button m_ButtonOptions;
	public Button m_ButtonShare;

    //五个模式
    public List<Button> m_MainButtons;

    public GameObject m_Title;
    
	// Use this for initialization
	void Start ()
    {
        foreach (Button button in m_MainButtons)
		{
			button.transform.localPosition = new Vector3(button.transform.localPosition.x, -1080, button.transform.localPosition.z);
            button.GetComponent<TweenPosition>().enabled = true;
        }
	}

    void Awake()
    {
        try
        {
            foreach (Button mode in m_MainButtons)
            {
                // Copied to a local so that each lambda captures this iteration's button object.
                GameObject objtmp = mode.gameObject;

                mode.onClick.AddListener(() => { onClickMainButton(objtmp); });

                mode.transform.localPosition = new Vector3(mode.transform.localPosition.x, -1080, mode.transform.localPosition.z);
                mode.GetComponent<TweenPosition>().enabled = true;
            }

			m_ButtonOptions.onClick.AddListener(onClickOptions);

			m_ButtonShare.onClick.AddListener(onClickShare);

            updateButtons();
        }
        catch (System.Exception e)
        {
            Debug.LogError("e = " + e);
        }
    }
	
	/**
	 * on click main button
	 */
	public void onClickMainButton(GameObject obj)
	{
		int modeIndex = 0;
		// A button that isn't in the list leaves modeIndex at the list length (5 with five
		// buttons), which falls to the default case and does nothing.
		foreach (Button mode in m_MainButtons)
		{
			if (mode.gameObject.Equals(obj))
				break;
			
			modeIndex++;
		}

		switch ((MainUIManager.UIMode)modeIndex)
		{
			case MainUIManager.UIMode.Principle:
			{
				GameConfig.nTeachIndex = 0;
				
				GameTools.LoadLevel(SceneName.nTeach, MainUIManager.UIState.Cover);
				
				break;
			}
			
			case MainUIManager.UIMode.Essentials:
			{
				GameConfig.nTeachIndex = 6;
				
				GameTools.LoadLevel(SceneName.nTeach, MainUIManager.UIState.Cover);
				
				break;
			}
			
			case MainUIManager.UIMode.Typical:
			{
				MainUIManager.instance.showLayer(MainUIManager.UIState.Mode_TypicalList);
				
				break;
			}
			
			case MainUIManager.UIMode.Prove:
			{
				MainUIManager.instance.showLayer(MainUIManager.UIState.Mode_ProveList);
				
				break;
			}
			
			case MainUIManager.UIMode.Knowledge:
			{
				MainUIManager.instance.showLayer(MainUIManager.UIState.Mode_KnowledgeMode);
				
				break;
			}
			
			default:
			{
				
				break;
			}
		}
	}
	
	/**
	 * on click options
	 */
	public void onClickOptions()
	{
		MainUIManager.instance.showPopupLayer(MainUIManager.UIState.Options);
	}
	
	/**
	 * on click share button
	 */
	public void onClickShare()
	{
		// The share text comes from the localization table, so it follows the current language.
		string txtMsg = Localization.Get("ShareMessage");

        XQPlugins.XQUMengSocial.instance.openShare(txtMsg, false);
	}

	public void OnClickSocial()
	{
		Debug.LogError("--------- 调用分享");

	}
	
	/**
	 * on click sound
	 */
	public void OnClickSound()
	{
		GameSave.instance.sound = !GameSave.instance.sound;

	}

	/**
	 * update buttons
	 */
	public void updateButtons()
	{
		foreach (Button button in m_MainButtons) 
		{
            UnityEngine.UI.Text tmptxt = button.GetComponentInChildren<Text>();
			
			// English and Korean labels get size 64 and other languages get 80; UIOptionsLayer
			// calls this method again after a language change.
			if (Language.English == GameConfig.nLanguage || Language.Korean == GameConfig.nLanguage)
			{
                tmptxt.fontSize = 64;
			}
			else
			{
                tmptxt.fontSize = 80;
			}
		}
	}

    public override void init()
    {
    }
}
