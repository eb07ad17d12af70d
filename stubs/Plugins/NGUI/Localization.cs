// Replacement for NGUI's Localization (outside package): reads the game's CSV table (Resources/Localization, header KEY,<language codes>) and gives texts by key in the selected language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization {
	static Dictionary<string, string[]> mDict;
	static string[] mLanguages;
	static string mLanguage;
	static int mIndex;

	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	// The choice is kept in PlayerPrefs "Language"; the game starts in Chinese (CN).
	public static string language {
		get { if (mLanguage == null) Select(PlayerPrefs.GetString("Language", "CN")); return mLanguage; }
		set {
			Select(value);
			PlayerPrefs.SetString("Language", mLanguage);
			UILocalize.LocalizeAll();
		}
	}

	// An empty cell gives the first column's text (EN); an unknown key gives the key.
	public static string Get(string key) {
		_ = language;
		string[] row;
		if (key == null || !mDict.TryGetValue(key, out row)) return key;
		if (mIndex < row.Length && row[mIndex].Length > 0) return row[mIndex];
		return row.Length > 0 && row[0].Length > 0 ? row[0] : key;
	}

	static void Select(string lang) {
		Load();
		mIndex = System.Array.IndexOf(mLanguages, lang);
		if (mIndex < 0) mIndex = 0;
		mLanguage = mLanguages.Length > 0 ? mLanguages[mIndex] : lang;
	}

	static void Load() {
		if (mDict != null) return;
		mDict = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) { Debug.LogError("Localization table missing"); return; }
		foreach (List<string> row in ParseCsv(asset.text.TrimStart((char)0xFEFF))) {
			if (row.Count < 2) continue;
			string[] vals = row.GetRange(1, row.Count - 1).ToArray();
			if (row[0] == "KEY") mLanguages = vals;
			else mDict[row[0]] = vals;
		}
	}

	// Plain CSV: fields may be quoted ("a, b" with "" for a quote).
	static List<List<string>> ParseCsv(string text) {
		var rows = new List<List<string>>();
		var row = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			if (quoted) {
				if (c != '"') sb.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { sb.Append('"'); i++; }
				else quoted = false;
			} else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(sb.ToString()); sb.Clear(); }
			else if (c == '\n' || c == '\r') {
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(sb.ToString()); sb.Clear(); rows.Add(row); row = new List<string>();
			} else sb.Append(c);
		}
		if (sb.Length > 0 || row.Count > 0) { row.Add(sb.ToString()); rows.Add(row); }
		return rows;
	}
}
