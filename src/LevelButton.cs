/*
 * A grid button for one level. init stores a zero-based index, shows it as a number, and calls
 * updateState, which reads the saved lock state and star count from GameSave to choose between the
 * locked and unlocked look. Clicking stores the index and play mode in GameConfig and loads that
 * level's scene, passing Cover as the menu state. Awake wires the click listener, so init can be
 * called any time after the button is instantiated.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

    //连接按钮
    public Button m_Button;

    //关卡三颗星星
    public Image[] m_Stars;

    //未解锁的图标
    public Image m_Lock;

	public Text m_Level;

    public uint m_Index;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        try
        {
            m_Button.onClick.AddListener(onClickLevel);
        }
        catch (System.Exception e)
        {
            Debug.LogError("e = " + e);
        }
    }

	/**
	 * init by index
	 */
	public void init(uint index)
    {
        m_Index = index;
		// The label is one-based, so index 0 shows "1".
		m_Level.text = "" + (m_Index + 1);
        updateState();
    }

    /**
	 * update state by index
	 */
    public void updateState()
    {
		// A locked level disables the button, shows the lock icon, hides every star, and raises
		// the label to y 39.6 at size 100.
		if (GameSave.LevelState.Lock == GameSave.instance.getLevelState(m_Index))
        {
            m_Button.interactable = false;
            m_Lock.gameObject.SetActive(true);

            for (uint i = 0; i < m_Stars.Length; i++)
            {
                m_Stars[i].gameObject.SetActive(false);
            }

	        m_Level.rectTransform.localPosition = new Vector3(m_Level.rectTransform.localPosition.x, 39.6f, m_Level.rectTransform.localPosition.z);

            m_Level.fontSize = 100;
        }
        else 
        {
            m_Button.interactable = true;
            m_Lock.gameObject.SetActive(false);

            for (uint i = 0; i < m_Stars.Length; i++)
            {
                m_Stars[i].gameObject.SetActive(false);
                // For a saved star count n, stars 0 to n-1 are lit; for example, 2 lights the
                // first two of three.
                if (i < GameSave.instance.getStarNum(m_Index))
                {
                    m_Stars[i].gameObject.SetActive(true);
                }
            }

	        m_Level.rectTransform.localPosition = new Vector3(m_Level.rectTransform.localPosition.x, 0f, m_Level.rectTransform.localPosition.z);

            m_Level.fontSize = 150;
        }
    }

    /**
	 * on click level
	 */
    void onClickLevel()
    {
        GameConfig.nLevel = m_Index;
        GameConfig.nGameMode = GameMode.Play;

		GameTools.LoadLevel(SceneName.LevelName(m_Index), MainUIManager.UIState.Cover);
    }
}
