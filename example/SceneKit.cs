/*
 * Builds scene objects from code. Obj makes a bare GameObject and UI makes one with a
 * RectTransform. The Text, Image, Button and Dropdown helpers add their component to a UI object,
 * and Button and Dropdown nest a child Text for a label or caption.
 */
using UnityEngine;
using UnityEngine.UI;

// Helpers for the scene builders: blank objects, UI pieces and prefabs.
public static class SceneKit
{
	// Typical demos: one typical-list button (and one knowledge-content button) per DemoNN scene.
	public const int DemoCount = 5;

	public static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the new object's identity local pose, so it sits at the parent's
		// origin instead of holding its world position.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject UI(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent)
	{
		return UI(name, parent).AddComponent<Image>();
	}

	public static Button Button(string name, Transform parent, string label = null)
	{
		GameObject go = UI(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		// A null label gives a button with no Text child, but an empty string still creates one.
		if (label != null) Text("Text", go.transform, label);
		return b;
	}

	public static Dropdown Dropdown(string name, Transform parent)
	{
		GameObject go = UI(name, parent);
		Dropdown d = go.AddComponent<Dropdown>();
		// The caption starts empty, because Text defaults its string to "".
		d.captionText = Text("Label", go.transform);
		return d;
	}

	public static GameObject Prefab(GameObject go)
	{
		return EngineHost.Prefab(go);
	}
}
