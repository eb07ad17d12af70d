/*
 * Registers one builder per menu scene name with EngineHost, and each builder creates the objects
 * and fills the references that the menu scripts read. BuildMain makes one Canvas holding seven
 * layers and gives them to MainUIManager as a single array. The templates that other scripts copy
 * are made here too: the level cell is passed through Prefab, and the knowledge row is wired and
 * then deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// SplashScene, MainScene (the menu and its seven layers) and LoadingScene: only the objects and
// references the scripts look up or bind.
public static class MenuScenes
{
	public static void Register()
	{
		EngineHost.RegisterScene(SceneName.nSplash, () => Add<SplashScene>("SplashScene"));
		EngineHost.RegisterScene(SceneName.nMain, BuildMain);
		EngineHost.RegisterScene(SceneName.nLoading, () => {
			LoadingScene loading = Add<LoadingScene>("Loading");
			loading.m_Text = Text("Text", loading.transform, ".");
		});
	}

	/// <summary>
	/// Makes count buttons under parent, named prefix plus index with a spaced label. For prefix
	/// "Demo" and count 2 that gives Demo0 "Demo 0" and Demo1 "Demo 1", in index order. A count of
	/// 0 gives an empty list.
	/// </summary>
	static List<Button> Buttons(Transform parent, string prefix, int count)
	{
		var list = new List<Button>();
		for (int i = 0; i < count; i++) list.Add(Button(prefix + i, parent, prefix + " " + i));
		return list;
	}

	static void BuildMain()
	{
		MainUIManager manager = UI("Canvas", null).AddComponent<MainUIManager>();
		Transform canvas = manager.transform;

		// Cover: the five mode buttons in UIMode order, each sliding in with a TweenPosition.
		UICoverLayer cover = UI("Cover", canvas).AddComponent<UICoverLayer>();
		cover.m_MainButtons = new List<Button>();
		string[] modes = { "Principle", "Essentials", "Typical", "Prove", "Knowledge" };
		for (int i = 0; i < modes.Length; i++) {
			Button b = Button(modes[i], cover.transform, modes[i]);
			// The final slots are 300 apart around the centre: i = 0..4 gives x = -600, -300, 0,
			// 300, 600.
			Vector3 to = new Vector3(-600 + 300 * i, 0, 0);
			b.transform.localPosition = to;
			TweenPosition tween = b.gameObject.AddComponent<TweenPosition>();
			// Each tween starts its button 1080 below the slot on the same x and raises it to the
			// slot in half a second.
			tween.from = new Vector3(to.x, -1080, 0);
			tween.to = to;
			tween.duration = 0.5f;
			cover.m_MainButtons.Add(b);
		}
		cover.m_ButtonOptions = Button("Options", cover.transform);
		cover.m_ButtonShare = Button("Share", cover.transform);
		cover.m_Title = Image("Title", cover.transform).gameObject;

		UIOptionsLayer options = UI("Options", canvas).AddComponent<UIOptionsLayer>();
		options.m_ButtonReturn = Button("Return", options.transform);
		options.m_DropdownQuality = Dropdown("Quality", options.transform);
		options.m_DropdownLanguage = Dropdown("Language", options.transform);
		options.m_Text0 = Text("Text0", options.transform, "Options");
		options.m_CoverLayer = cover;

		UITypicalListLayer typical = UI("TypicalList", canvas).AddComponent<UITypicalListLayer>();
		typical.m_ButtonReturn = Button("Return", typical.transform);
		// There is one button per demo index, the same DemoCount that DemoScenes loops over when
		// it registers a demo scene and its test scene.
		typical.m_ButtonList = Buttons(typical.transform, "Demo", DemoCount);

		// Level grid: twelve copies of the LevelButton prefab are made by the layer itself.
		UIProveListLayer prove = UI("ProveList", canvas).AddComponent<UIProveListLayer>();
		prove.m_ButtonReturn = Button("Return", prove.transform);
		// The cell is made with no parent, so it sits outside the canvas; the layer only gets the
		// prefab made from it.
		Button cell = Button("LevelButton", null);
		LevelButton level = cell.gameObject.AddComponent<LevelButton>();
		level.m_Button = cell;
		level.m_Level = Text("Level", cell.transform, "1");
		level.m_Lock = Image("Lock", cell.transform);
		level.m_Stars = new Image[3];
		for (int i = 0; i < 3; i++) level.m_Stars[i] = Image("Star" + i, cell.transform);
		prove.LevelPrefab = Prefab(cell.gameObject);

		UIKnowledgeModeLayer mode = UI("KnowledgeMode", canvas).AddComponent<UIKnowledgeModeLayer>();
		mode.m_ButtonReturn = Button("Return", mode.transform);
		mode.m_ButtonList = Buttons(mode.transform, "Topic", 8);
		mode.m_ButtonDownload = Button("Download", mode.transform, "Download");
		mode.m_TextMessage = Text("Message", mode.transform);
		MyProgressBar bar = UI("ProgressBar", mode.transform).AddComponent<MyProgressBar>();
		bar.m_ImageEmpty = Image("Empty", bar.transform);
		bar.m_ImageEmpty.rectTransform.sizeDelta = new Vector2(600, 40);
		bar.m_ImageFull = Image("Full", bar.transform);
		// Full starts at zero width, beside the 600-wide Empty behind it.
		bar.m_ImageFull.rectTransform.sizeDelta = new Vector2(0, 40);
		mode.m_ProgressBar = bar;

		// Knowledge list: topic rows are copies of the inactive template "Item" in the scroll grid;
		// article buttons form a fixed pool.
		UIKnowledgeListLayer list = UI("KnowledgeList", canvas).AddComponent<UIKnowledgeListLayer>();
		list.m_ButtonReturn = Button("Return", list.transform);
		list.m_ScrollRect = UI("Topics", list.transform).AddComponent<ScrollRect>();
		GameObject grid = UI("Grid", list.m_ScrollRect.transform);
		list.m_Grid = grid.GetComponent<RectTransform>();
		Button item = Button("Item", grid.transform);
		UIKnowledgeListButton row = item.gameObject.AddComponent<UIKnowledgeListButton>();
		row.m_Button = item;
		row.m_ImageSelected = Image("Selected", item.transform);
		row.m_TextTitle = Text("Title", item.transform);
		// The row is deactivated only after its parts are wired, so the template itself stays
		// hidden in the grid.
		item.gameObject.SetActive(false);
		list.PREFAB_ITEM = item.gameObject;
		list.m_ButtonList = Buttons(list.transform, "Article", 10);
		list.m_TextContext = Text("Content", list.transform);

		UIKnowledgeContentLayer content = UI("KnowledgeContent", canvas).AddComponent<UIKnowledgeContentLayer>();
		content.m_ButtonReturn = Button("Return", content.transform);
		content.m_ButtonList = Buttons(content.transform, "Demo", DemoCount);

		// Every layer built above goes into this array, in the order it was built.
		manager.m_AllLayers = new UIBaseLayer[] { cover, options, typical, prove, mode, list, content };
	}
}
