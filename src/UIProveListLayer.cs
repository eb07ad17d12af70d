/*
 * Builds one LevelButton per level from a prefab in Awake, laid out in columns of three, and
 * returns to the cover layer when the return button is clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIProveListLayer : UIBaseLayer {

    public Button m_ButtonReturn;
    public GameObject LevelPrefab = null;

    private ArrayList m_LevelButtons;
    
    // Use this for initialization
	void Start ()
    {
	}

    void Awake()
    {
        try
        {
            m_ButtonReturn.onClick.AddListener(onClickReturn);

            m_LevelButtons = new ArrayList();
            
            for (int i = 0; i < GameConfig.nLevelMax; i++)
            {
                GameObject gridButton = Instantiate(LevelPrefab);

                gridButton.SetActive(true);

                gridButton.name = i.ToString("d2") + "-AButton";

                gridButton.transform.parent = transform;

                gridButton.transform.localScale = Vector3.one;

                // Each column holds three buttons at y -280, 0 and 280, and columns step 300 to
                // the right from -550; for example, index 4 sits at (-250, 0).
                gridButton.transform.localPosition = new Vector3(-550f + (i / 3) * 300, (i % 3 - 1) * 280f, 0);

                LevelButton levelButton = gridButton.GetComponent<LevelButton>();

                // Sets the shown number and the lock and star state from the save when the button
                // is created.
                levelButton.init((uint)i);

                m_LevelButtons.Add(levelButton);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("e = " + e);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /**
     * on click retrun button
     */
    public void onClickReturn()
    {
        MainUIManager.instance.showLayer(MainUIManager.UIState.Cover);
    }

    public override void init()
    {
    }
}
