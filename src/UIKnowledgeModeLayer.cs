/*
 * Entry layer for knowledge mode that polls KnowledgeDownload's state every frame. It shows
 * version-check and download progress and offers a download button when an update is found. After
 * a finished update it extracts the data once. It then lists the folders under
 * vercache/knowledge/data/<language> as topic buttons. A topic click stores the folder in
 * UIKnowledgeListLayer.FOLDER and shows the list layer. showLayerFinish resets the layer and
 * starts a check only when the downloader is idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIKnowledgeModeLayer : UIBaseLayer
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
			this.m_ButtonDownload.onClick.AddListener(new UnityAction(this.onClickDownLoad));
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
		// Branches: check shows "checking"; check_finish shows the update size and button, or
		// resets to null_state when nothing is needed; update shows progress; update_finish
		// extracts and lists; any other state, null_state included, lists directly.
		KnowledgeDownload.ResmgrState resmgrState = KnowledgeDownload.instance.resmgrState;
		if (resmgrState != KnowledgeDownload.ResmgrState.check)
		{
			if (resmgrState != KnowledgeDownload.ResmgrState.check_finish)
			{
				if (resmgrState != KnowledgeDownload.ResmgrState.update)
				{
					if (resmgrState != KnowledgeDownload.ResmgrState.update_finish)
					{
						this.m_TextMessage.text = "最新版本！";
						this.downloadFinish();
					}
					else
					{
						this.m_TextMessage.text = "下载完成！";
						this.theNewVersion();
					}
				}
				else
				{
					// Cleared during a download so the following update_finish extracts the new
					// archive again.
					this.Extra = false;
					this.m_TextMessage.text = string.Concat(new object[]
					{
						"下载中:",
						ResmgrNative.sizeToString(ResmgrNative.Instance.taskState.downloadsize),
						" /Total ",
						ResmgrNative.sizeToString(ResmgrNative.Instance.taskState.totlesize),
						"\n下载中:",
						ResmgrNative.Instance.taskState.downloadcount,
						" /Total ",
						ResmgrNative.Instance.taskState.taskcount
					});
					// Downloaded bytes over total bytes; e.g. 3 MB of 12 MB gives 0.25.
					this.m_ProgressBar.value = (float)ResmgrNative.Instance.taskState.downloadsize / (float)ResmgrNative.Instance.taskState.totlesize;
				}
			}
			else if (ResmgrNative.Instance.taskState.totlesize > 0L && ResmgrNative.Instance.taskState.taskcount > 0)
			{
				this.m_TextMessage.text = string.Concat(new object[]
				{
					"检查版本完成! \n有(",
					ResmgrNative.sizeToString(ResmgrNative.Instance.taskState.totlesize),
					")需要更新!!"
				});
				if (!this.m_ButtonDownload.gameObject.activeSelf)
				{
					this.m_ButtonDownload.gameObject.SetActive(true);
				}
			}
			else
			{
				// With nothing to download, the next frame falls into the final branch, which
				// calls downloadFinish.
				KnowledgeDownload.instance.resmgrState = KnowledgeDownload.ResmgrState.null_state;
			}
		}
		else
		{
			this.m_TextMessage.text = "正在检查资源版本";
		}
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
			index++;
		}
		// Buttons were labelled in m_ArrayList's sorted order, so the position picks the matching
		// folder name.
		UIKnowledgeListLayer.FOLDER = (string)this.m_ArrayList[index];
		MainUIManager.instance.showLayer(MainUIManager.UIState.Mode_KnowledgeList);
	}

	public void theNewVersion()
	{
		// Update calls this every frame while in update_finish, so Extra limits extraction to
		// once.
		if (!this.Extra)
		{
			this.Extra = true;
			KnowledgeFile.ExtraData(new object[]
			{
				"knowledge",
				"data"
			});
		}
		this.downloadFinish();
	}

	/// <summary>
	/// m_bFinish limits the list build to once per showing; showLayerFinish clears it. Without
	/// knowledge/data, the layer is reset through showLayerFinish instead (one more check) and stays
	/// finished, so a check with nothing to download does not start the next one.
	/// </summary>
	public void downloadFinish()
	{
		Debug.Log("下载完成");
		if (this.m_bFinish)
		{
			return;
		}
		this.m_bFinish = true;
		this.m_ProgressBar.gameObject.SetActive(false);
		this.m_ProgressBar.value = 0f;
		if (!KnowledgeFile.Exists(new object[]
		{
			"knowledge"
		}))
		{
			this.showLayerFinish();
			this.m_bFinish = true;
			return;
		}
		if (!KnowledgeFile.Exists(new object[]
		{
			"knowledge",
			"data"
		}))
		{
			this.showLayerFinish();
			this.m_bFinish = true;
			return;
		}
		DirectoryInfo[] directories = KnowledgeFile.GetDirectories(new object[]
		{
			"knowledge",
			"data"
		});
		bool hasUserLanguage = false;
		if (directories.Length > 0)
		{
			for (int i = 0; i < directories.Length; i++)
			{
				// Folder names are compared to the lowercased enum name, e.g. Language.English
				// gives "english".
				if (directories[i].Name.Equals(GameConfig.nLanguage.ToString().ToLower()))
				{
					hasUserLanguage = true;
					break;
				}
			}
		}
		else
		{
			hasUserLanguage = false;
		}
		if (hasUserLanguage)
		{
			GameConfig.nLanguageOfKnowledge = GameConfig.nLanguage;
		}
		else
		{
			// English is the fallback when no folder matches the user's language.
			GameConfig.nLanguageOfKnowledge = Language.English;
		}
		directories = KnowledgeFile.GetDirectories(new object[]
		{
			"knowledge",
			"data",
			GameConfig.nLanguageOfKnowledge.ToString().ToLower()
		});
		if (directories.Length > 0)
		{
			for (int j = 0; j < directories.Length; j++)
			{
				this.m_ArrayList.Add(directories[j].Name);
			}
			this.m_ArrayList.Sort();
			for (int k = 0; k < this.m_ArrayList.Count; k++)
			{
				// Needs at least one button per folder; more folders than buttons throws
				// ArgumentOutOfRangeException.
				Button button = this.m_ButtonList[k];
				button.gameObject.SetActive(true);
				button.GetComponentInChildren<Text>().text = KnowledgeFile.FolderToName((string)this.m_ArrayList[k]);
			}
		}
	}

	public void onClickDownLoad()
	{
		// Once the download starts, Update sees the update state and drives the progress bar shown
		// here.
		KnowledgeDownload.instance.OnDownLoad();
		this.m_ButtonDownload.gameObject.SetActive(false);
		this.m_ProgressBar.gameObject.SetActive(true);
		this.m_ProgressBar.value = 0f;
	}

	public void onClickReturn()
	{
		MainUIManager.instance.showLayer(MainUIManager.UIState.Cover);
	}

	public override void showLayerFinish()
	{
		// Cleared so the next downloadFinish rebuilds the topic list for this showing.
		this.m_bFinish = false;
		foreach (Button button in this.m_ButtonList)
		{
			button.gameObject.SetActive(false);
		}
		this.m_ButtonDownload.gameObject.SetActive(false);
		this.m_ProgressBar.gameObject.SetActive(false);
		this.m_TextMessage.text = "正在检查资源版本";
		// A new list, so topics do not pile up across showings.
		this.m_ArrayList = new ArrayList();
		// A check already under way is not restarted; Update simply resumes showing its state.
		if (KnowledgeDownload.instance.resmgrState == KnowledgeDownload.ResmgrState.null_state)
		{
			KnowledgeDownload.instance.StartCheck();
		}
	}

	public override void hideLayerFinish()
	{
	}

	public override void init()
	{
		Debug.LogError("UIKnowledgeModeLayer init");
	}

	private bool m_bFinish;

	public Button m_ButtonReturn;

	public List<Button> m_ButtonList;

	public MyProgressBar m_ProgressBar;

	public Button m_ButtonDownload;

	public Text m_TextMessage;

	private ArrayList m_ArrayList;

	/// <summary>
	/// Set once the current download has been extracted.
	/// </summary>
	private bool Extra;
}
