/*
 * Row of the knowledge folder list. init must run before a click, because onClick passes the
 * stored index to the parent's OnClickDirectorysA and the parent is null until then. setSelected
 * only toggles the highlight image when its state actually changes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIKnowledgeListButton : MonoBehaviour
{
	private void Awake()
	{
		try
		{
			this.m_Button.onClick.AddListener(new UnityAction(this.onClick));
		}
		catch (Exception ex)
		{
			Debug.LogError("e = " + ex);
		}
	}

	public void init(UIKnowledgeListLayer parentHandle, int index)
	{
		this.m_ParentHandle = parentHandle;
		// The index is fixed at creation and must match the row's position in the parent's button
		// list.
		this.m_Index = index;
	}

	public void onClick()
	{
		this.m_ParentHandle.OnClickDirectorysA(this.m_Index);
	}

	public void setSelected(bool selected)
	{
		if (selected)
		{
			if (!this.m_ImageSelected.gameObject.activeSelf)
			{
				this.m_ImageSelected.gameObject.SetActive(true);
			}
		}
		else if (this.m_ImageSelected.gameObject.activeSelf)
		{
			this.m_ImageSelected.gameObject.SetActive(false);
		}
	}

	public void setTitleText(string text)
	{
		this.m_TextTitle.text = text;
	}

	public Button m_Button;

	public Image m_ImageSelected;

	public Text m_TextTitle;

	private int m_Index;

	private UIKnowledgeListLayer m_ParentHandle;
}
