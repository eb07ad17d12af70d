/*
 * Lists the demos as buttons in the main menu. A click finds the clicked button's position in
 * m_ButtonList, stores it as the teach index, switches to demo mode and loads that demo's scene.
 * Return shows the cover layer again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UITypicalListLayer : UIBaseLayer {

	public Button m_ButtonReturn;
	public List<Button> m_ButtonList;

	void Awake()
	{
		try
		{
			foreach (Button item in this.m_ButtonList) 
			{
				// Each listener captures its own button's GameObject, so a click reports which
				// entry was pressed.
				GameObject itemObj = item.gameObject;
				item.onClick.AddListener( delegate { this.onClickList(itemObj); } );	
			}

			this.m_ButtonReturn.onClick.AddListener(this.onClickReturn);
		}
		catch (System.Exception e)
		{
			Debug.LogError("e = " + e);
		}
	}

	// Use this for initialization
	void Start () 
	{

	}
		
	// Update is called once per frame
	void Update () 
	{

	}

	public void onClickList(GameObject obj)
	{
		// The position in the list becomes the demo index: the third button gives 2 and loads
		// "Demo02". An object not in the list gives the list's count.
		int tempCount = 0;
		foreach (Button item in this.m_ButtonList) 
		{
			if (item.gameObject.Equals(obj))
			{
				break;
			}
			tempCount++;
		}
		
        GameConfig.nTeachIndex = tempCount;
		GameConfig.nGameMode = GameMode.Demo;
		GameTools.LoadLevel(SceneName.DemoName((uint)GameConfig.nTeachIndex), MainUIManager.UIState.Cover);
	}

	public void onClickReturn()
	{
		MainUIManager.instance.showLayer(MainUIManager.UIState.Cover);
	}

	public override void init ()
	{
	}
}
