using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static helpers for the local knowledge cache under persistentDataPath/vercache. Each folder
/// argument must be a string; it is lowercased and added as one path segment.
/// </summary>
public class KnowledgeFile
{
	/// <summary>
	/// Drops the first three characters to get the display title, so "01_Cells" becomes "Cells".
	/// Names shorter than three characters make Substring throw.
	/// </summary>
	public static string FolderToName(string name)
	{
		name = name.Substring(3, name.Length - 3);
		return name;
	}

	public static bool Exists(params object[] folders)
	{
		string text = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object obj in folders)
			{
				text = text + "/" + ((string)obj).ToLower();
			}
		}
		return Directory.Exists(text);
	}

	public static DirectoryInfo[] GetDirectories(params object[] folders)
	{
		string text = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object obj in folders)
			{
				text = text + "/" + ((string)obj).ToLower();
			}
		}
		DirectoryInfo directoryInfo = new DirectoryInfo(text);
		// A missing folder gives an empty array instead of an exception, so callers can loop
		// without checking Exists first.
		if (!directoryInfo.Exists)
		{
			return new DirectoryInfo[0];
		}
		return directoryInfo.GetDirectories();
	}

	public static FileInfo[] GetFiles(params object[] folders)
	{
		string text = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object obj in folders)
			{
				text = text + "/" + ((string)obj).ToLower();
			}
		}
		DirectoryInfo directoryInfo = new DirectoryInfo(text);
		if (!directoryInfo.Exists)
		{
			return new FileInfo[0];
		}
		return directoryInfo.GetFiles();
	}

	public static string LoadFile(params object[] folders)
	{
		string text = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object obj in folders)
			{
				text = text + "/" + ((string)obj).ToLower();
			}
		}
		// Unlike the listing helpers, a missing file throws here.
		string result = File.ReadAllText(text);
		return result;
	}

	public static void ClearKnowledgeCache()
	{
		string text = Application.persistentDataPath + "/vercache";
		DirectoryInfo directoryInfo = new DirectoryInfo(text);
		directoryInfo.Delete(true);
	}

	/// <summary>
	/// Seeds the cache from the bundled copy only when knowledge/data.upk is bundled and no cache
	/// folder exists yet. An existing cache is never overwritten. The package is then unpacked.
	/// </summary>
	public static void CopyKnowledge()
	{
		string text = Application.persistentDataPath + "/vercache";
		string text2 = Application.streamingAssetsPath + "/knowledge";
		if (!Directory.Exists(text2))
		{
			XQDebug.logError("没有备用知识点: knowledgePath");
			return;
		}
		if (!File.Exists(text2 + "/knowledge/data.upk"))
		{
			XQDebug.logError("没有备用知识点: " + text2 + "/knowledge/data.upk");
			return;
		}
		if (Directory.Exists(text))
		{
			XQDebug.logError("已经有缓存文件夹");
			return;
		}
		KnowledgeFile.CopyDir(text2, text, true);
		KnowledgeFile.ExtraData(new object[]
		{
			"knowledge",
			"data"
		});
	}

	/// <summary>
	/// Skips .meta and .exe files and renames allver.ver.txt to vercache.ver.txt. Recursive calls
	/// pass false, so only names directly under fromDir are lowercased.
	/// </summary>
	public static void CopyDir(string fromDir, string toDir, bool lower)
	{
		Debug.LogError("fromDir = " + fromDir);
		Debug.LogError("toDir = " + toDir);
		if (!Directory.Exists(fromDir))
		{
			return;
		}
		if (!Directory.Exists(toDir))
		{
			Directory.CreateDirectory(toDir);
		}
		string[] files = Directory.GetFiles(fromDir);
		foreach (string text in files)
		{
			if (!text.EndsWith(".meta"))
			{
				if (!text.EndsWith(".exe"))
				{
					string fileName = Path.GetFileName(text);
					if (fileName.Equals("allver.ver.txt"))
					{
						fileName = "vercache.ver.txt";
					}
					// Only the name is lowercased, not the whole path (persistentDataPath may hold capitals).
					string text2 = Path.Combine(toDir, lower ? fileName.ToLower() : fileName);
					// File.Copy without overwrite throws if the target already exists.
					File.Copy(text, text2);
				}
			}
		}
		string[] directories = Directory.GetDirectories(fromDir);
		foreach (string text3 in directories)
		{
			string fileName2 = Path.GetFileName(text3);
			string text4 = Path.Combine(toDir, lower ? fileName2.ToLower() : fileName2);
			KnowledgeFile.CopyDir(text3, text4, false);
		}
	}

	public static void DeleteDir(string dir)
	{
		if (Directory.Exists(dir))
		{
			Directory.Delete(dir, true);
		}
	}

	/// <summary>
	/// Unpacks &lt;cache&gt;/&lt;folders&gt;.upk into the folder of the same name, e.g.
	/// knowledge/data.upk into knowledge/data. Deleting the folder first leaves no stale files.
	/// Unpack errors are only logged, which can leave the folder empty or partly filled.
	/// </summary>
	public static void ExtraData(params object[] folders)
	{
		Debug.LogError("ExtraData");
		string text = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object obj in folders)
			{
				text = text + "/" + ((string)obj).ToLower();
			}
		}
		string text2 = text + ".upk";
		KnowledgeFile.DeleteDir(text);
		Directory.CreateDirectory(text);
		try
		{
			UPKDeCompress.ExtraUPK(text2, text);
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}
}
