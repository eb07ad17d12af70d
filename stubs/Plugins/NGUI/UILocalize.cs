// Replacement for NGUI's UILocalize (outside package): puts Localization.Get(key) into the Text on its object, on enable and on every language change.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILocalize : MonoBehaviour {
	public string key;
	static readonly List<UILocalize> live = new List<UILocalize>();

	void OnEnable() { live.Add(this); OnLocalize(); }
	void OnDisable() { live.Remove(this); }

	public void OnLocalize() {
		Text text = GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(key)) text.text = Localization.Get(key);
	}

	internal static void LocalizeAll() {
		foreach (UILocalize l in live.ToArray()) if (l != null) l.OnLocalize();
	}
}
