/*
 * Keeps one UI layer visible at a time by indexing m_AllLayers with the UIState value, so the
 * array must be ordered like that enum. The current and previous states are static, so they
 * outlive a scene reload: Awake registers the instance and init shows whichever state was set
 * before loading. Popups are shown over the current layer without hiding it, and hidePopupLayer
 * returns to the state recorded when the popup opened.
 */
using UnityEngine;

public class MainUIManager : MonoBehaviour {

    public UIBaseLayer[] m_AllLayers;

	public enum UIMode
	{
		Principle 		= 0,
		Essentials 		= 1,
		Typical 		= 2,
		Prove 			= 3,
		Knowledge 		= 4,

		ModeNum 		= 5
	}

    public enum UIState
    {
        Cover                = 0,
        Options              = 1,

        Mode_TypicalList     = 2,
        
        Mode_ProveList       = 3,
        
        Mode_KnowledgeMode   = 4,
        Mode_KnowledgeList   = 5,
        Mode_KnowledgeContent= 6,

		PopUpPause			 = 7,
		PopUpLevelUp		 = 8,
		PopUpFail			 = 9,
		PopUpOptions		 = 10,

        UINum                = 11
    }
    
    /// <summary>
    /// Only one previous state is kept, so each popup can return only one step back.
    /// </summary>
    private static UIState g_lastUIState = UIState.Cover;

    private static UIState g_UIState = UIState.Cover;
    
    public static UIState uiState
    {
        get { return g_UIState; }
        set { g_UIState = value; }
    }

    private static MainUIManager _instance;

    public static MainUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        _instance = this;
        MusicControl.instance.PlayMusic(MusicEnum.Menu);
        init();
    }

    public void init()
    {
        g_lastUIState = g_UIState;

        //隐藏各个界面
        for (int i = 0; i < m_AllLayers.Length; i++)
        {
            m_AllLayers[i].gameObject.SetActive(false);
        }
        //显示开始界面
        m_AllLayers[(int)g_UIState].gameObject.SetActive(true);
    }

    public void showLayer(UIState tostate)
    {
        g_lastUIState = g_UIState;
        
        // The current layer is hidden before the target is shown, so if tostate equals the current
        // state the same layer is hidden and then shown again.
        UIBaseLayer baselayer = m_AllLayers[(int)g_UIState];
        baselayer.hideLayer();
        
        UIBaseLayer tobaselayer = m_AllLayers[(int)tostate];
        tobaselayer.showLayer();
        
        g_UIState = tostate;
    }

    public void showPopupLayer(UIState tostate)
    {
        g_lastUIState = g_UIState;

        UIBaseLayer tobaselayer = m_AllLayers[(int)tostate];
        tobaselayer.showLayer();
        
        g_UIState = tostate;
    }
    
    public void hidePopupLayer()
    {
        UIBaseLayer baselayer = m_AllLayers[(int)g_UIState];
        baselayer.hideLayer();
        
        g_UIState = g_lastUIState;
    }
}
