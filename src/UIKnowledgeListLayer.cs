/*
 * Two-level browser over vercache/knowledge/data/<knowledge language>/FOLDER. When shown, its
 * subfolders become generated rows (level A) and the first is selected. Selecting a row lists that
 * folder's files on the fixed m_ButtonList (level B), and clicking one of those reads the file and
 * shows its text. m_SelectedDirectoryA is the shared index into m_ArrayListA and
 * m_ArrayListButton, and FOLDER must be set before the layer is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIKnowledgeListLayer : UIBaseLayer
{
	private void Awake()
	{
		try
		{
			foreach (Button button in this.m_ButtonList)
			{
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
		// The file buttons are hidden so the text takes their place.
		foreach (Button button in this.m_ButtonList)
		{
			if (button.gameObject.activeSelf)
			{
				button.gameObject.SetActive(false);
			}
		}
		int index = 0;
		foreach (Button button2 in this.m_ButtonList)
		{
			if (button2.gameObject.Equals(obj))
			{
				break;
			}
			// The button position matches the order fixDirectorysB used to label buttons, so
			// m_ArrayListB[index] is the clicked file.
			index++;
		}
		string str = KnowledgeFile.LoadFile(new object[]
		{
			"knowledge",
			"data",
			GameConfig.nLanguageOfKnowledge.ToString().ToLower(),
			UIKnowledgeListLayer.FOLDER,
			(string)this.m_ArrayListA[this.m_SelectedDirectoryA],
			(string)this.m_ArrayListB[index]
		});
		this.m_TextContext.gameObject.SetActive(true);
		this.m_TextContext.text = str;
	}

	public void onClickReturn()
	{
		MainUIManager.instance.showLayer(MainUIManager.UIState.Mode_KnowledgeMode);
	}

	private void fixDirectorysA()
	{
		// Rebuilt on each showing, so folders added or removed since the last one are picked up.
		this.m_ArrayListA = new ArrayList();
		DirectoryInfo[] directories = KnowledgeFile.GetDirectories(new object[]
		{
			"knowledge",
			"data",
			GameConfig.nLanguageOfKnowledge.ToString().ToLower(),
			UIKnowledgeListLayer.FOLDER
		});
		for (int i = 0; i < directories.Length; i++)
		{
			this.m_ArrayListA.Add(directories[i].Name);
		}
		// Sorted so row j always shows the j-th name in sort order, regardless of the order the
		// file system returns.
		this.m_ArrayListA.Sort();
		// Covering both counts lets rows left from an earlier showing be hidden; e.g. 3 folders
		// and 5 rows hide rows 3 and 4.
		int rowCount = Math.Max(this.m_ArrayListA.Count, this.m_ArrayListButton.Count);
		if (rowCount == 0)
		{
			return;
		}
		for (int j = 0; j < rowCount; j++)
		{
			if (j < directories.Length)
			{
				if (j < this.m_ArrayListButton.Count)
				{
					((UIKnowledgeListButton)this.m_ArrayListButton[j]).gameObject.SetActive(true);
					((UIKnowledgeListButton)this.m_ArrayListButton[j]).setTitleText(KnowledgeFile.FolderToName((string)this.m_ArrayListA[j]));
				}
				else
				{
					// CreateButtonItem appends, and j rises one at a time, so the new row lands
					// exactly at index j.
					this.CreateButtonItem(j);
					((UIKnowledgeListButton)this.m_ArrayListButton[j]).setTitleText(KnowledgeFile.FolderToName((string)this.m_ArrayListA[j]));
				}
			}
			else if (j >= this.m_ArrayListA.Count)
			{
				((UIKnowledgeListButton)this.m_ArrayListButton[j]).gameObject.SetActive(false);
			}
		}
		// Each row is given 120 units of height.
		this.m_Grid.sizeDelta = new Vector2(this.m_Grid.sizeDelta.x, directories.Length * 120);
		if (this.m_ArrayListA.Count > 0)
		{
			// The first folder is selected automatically, which fills level B.
			this.OnClickDirectorysA(0);
		}
	}

	private UIKnowledgeListButton CreateButtonItem(int index)
	{
		// The prefab is cloned into its own parent, so new rows join the same layout as the
		// prefab.
		UIKnowledgeListButton component = UnityEngine.Object.Instantiate<GameObject>(this.PREFAB_ITEM).GetComponent<UIKnowledgeListButton>();
		component.gameObject.SetActive(true);
		component.transform.SetParent(this.PREFAB_ITEM.transform.parent);
		component.transform.localScale = Vector3.one;
		component.transform.localPosition = Vector3.zero;
		component.init(this, index);
		component.setSelected(false);
		this.m_ArrayListButton.Add(component);
		return component;
	}

	public void OnClickDirectorysA(int index)
	{
		this.m_TextContext.gameObject.SetActive(false);
		((UIKnowledgeListButton)this.m_ArrayListButton[this.m_SelectedDirectoryA]).setSelected(false);
		((UIKnowledgeListButton)this.m_ArrayListButton[index]).setSelected(true);
		// The previous row is unhighlighted first; rows are only ever added, so the stored index
		// still points at a live row on later showings.
		this.m_SelectedDirectoryA = index;
		this.fixDirectorysB();
	}

	private void fixDirectorysB()
	{
		// Level B holds the file names inside the selected folder.
		this.m_ArrayListB = new ArrayList();
		FileInfo[] files = KnowledgeFile.GetFiles(new object[]
		{
			"knowledge",
			"data",
			GameConfig.nLanguageOfKnowledge.ToString().ToLower(),
			UIKnowledgeListLayer.FOLDER,
			(string)this.m_ArrayListA[this.m_SelectedDirectoryA]
		});
		for (int i = 0; i < files.Length; i++)
		{
			this.m_ArrayListB.Add(files[i].Name);
		}
		this.m_ArrayListB.Sort();
		// Only as many files as there are buttons are shown; with 8 buttons and 10 files the last
		// two sorted files get no button.
		for (int j = 0; j < this.m_ButtonList.Count; j++)
		{
			if (j < this.m_ArrayListB.Count)
			{
				if (!this.m_ButtonList[j].gameObject.activeSelf)
				{
					this.m_ButtonList[j].gameObject.SetActive(true);
				}
				// The three-character prefix is cut from file names too; the extension stays.
				this.m_ButtonList[j].GetComponentInChildren<Text>().text = KnowledgeFile.FolderToName((string)this.m_ArrayListB[j]);
			}
			else if (this.m_ButtonList[j].gameObject.activeSelf)
			{
				this.m_ButtonList[j].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Moves the highlight like OnClickDirectorysA, but leaves m_SelectedDirectoryA and the file
	/// list unchanged.
	/// </summary>
	public void onClickDirectorysB(int index)
	{
		((UIKnowledgeListButton)this.m_ArrayListButton[this.m_SelectedDirectoryA]).setSelected(false);
		((UIKnowledgeListButton)this.m_ArrayListButton[index]).setSelected(true);
	}

	public override void showLayerFinish()
	{
		// Text and file buttons are reset before the folder list is rebuilt.
		this.m_TextContext.gameObject.SetActive(false);
		foreach (Button button in this.m_ButtonList)
		{
			if (button.gameObject.activeSelf)
			{
				button.gameObject.SetActive(false);
			}
		}
		this.fixDirectorysA();
	}

	public override void hideLayerFinish()
	{
	}

	public override void init()
	{
	}

	public Button m_ButtonReturn;

	public List<Button> m_ButtonList;

	public ScrollRect m_ScrollRect;

	public RectTransform m_Grid;

	public GameObject PREFAB_ITEM;

	private ArrayList m_ArrayListA;

	private ArrayList m_ArrayListB;

	private int m_SelectedDirectoryA;

	public Text m_TextContext;

	private List<UIKnowledgeListButton> m_ItemList = new List<UIKnowledgeListButton>();

	private ArrayList m_ArrayListButton = new ArrayList();

	/// <summary>
	/// Static, so UIKnowledgeModeLayer.onClickList can set the chosen topic folder before this
	/// layer is shown.
	/// </summary>
	public static string FOLDER = string.Empty;
}
