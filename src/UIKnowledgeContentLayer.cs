/*
 * Menu layer in which each button in m_ButtonList starts a demo scene chosen by the button's
 * position in that list. The return button shows the cover layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIKnowledgeContentLayer : UIBaseLayer
{
	private void Awake()
	{
		try
		{
			foreach (Button button in this.m_ButtonList)
			{
				// A fresh local per iteration, so each listener passes its own button.
				GameObject obj = button.gameObject;
				button.onClick.AddListener(delegate()
				{
					this.onClickList(obj);
				});
			}
			this.m_ButtonReturn.onClick.AddListener(new UnityAction(this.onClickReturn));
		}
		catch (Exception ex)
		{
			Debug.LogError("e = " + ex);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void onClickList(GameObject obj)
	{
		int index = 0;
		foreach (Button button in this.m_ButtonList)
		{
			if (button.gameObject.Equals(obj))
			{
				break;
			}
			// If obj is not in the list, index ends equal to the button count.
			index++;
		}
		// The position becomes the teach index from which the demo scene name is built.
		GameConfig.nTeachIndex = index;
		GameConfig.nGameMode = GameMode.Demo;
		GameTools.LoadLevel(SceneName.DemoName((uint)GameConfig.nTeachIndex), MainUIManager.UIState.Cover);
	}

	public void onClickReturn()
	{
		MainUIManager.instance.showLayer(MainUIManager.UIState.Cover);
	}

	public override void init()
	{
	}

	public Button m_ButtonReturn;

	public List<Button> m_ButtonList;
}
