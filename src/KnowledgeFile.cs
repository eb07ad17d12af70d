/*
 * Static helpers that turn a list of folder names into a path under persistentDataPath's
 * "vercache" folder, lowercasing each part, and then test, list or read that path. CopyKnowledge
 * seeds the cache from streaming assets only when no cache exists yet. It then calls ExtraData,
 * which rebuilds the knowledge/data folder from the knowledge/data.upk archive beside it. Listing
 * methods return empty arrays for a missing folder, while LoadFile and ClearKnowledgeCache expect
 * their target to exist.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class KnowledgeFile
{
	public static string FolderToName(string name)
	{
		// Drops the first three characters, e.g. "01_Atoms" becomes "Atoms"; a name shorter than
		// three characters throws ArgumentOutOfRangeException.
		name = name.Substring(3, name.Length - 3);
		return name;
	}

	/// <summary>
	/// Each part is cast to string and lowercased, so ("Knowledge", "Data") checks
	/// ".../vercache/knowledge/data"; a non-string part throws InvalidCastException.
	/// </summary>
	public static bool Exists(params object[] folders)
	{
		string path = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object folder in folders)
			{
				path = path + "/" + ((string)folder).ToLower();
			}
		}
		return Directory.Exists(path);
	}

	public static DirectoryInfo[] GetDirectories(params object[] folders)
	{
		string path = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object folder in folders)
			{
				path = path + "/" + ((string)folder).ToLower();
			}
		}
		DirectoryInfo directoryInfo = new DirectoryInfo(path);
		if (!directoryInfo.Exists)
		{
			// A missing folder gives an empty array instead of an exception, so callers can loop
			// without checking first.
			return new DirectoryInfo[0];
		}
		return directoryInfo.GetDirectories();
	}

	public static FileInfo[] GetFiles(params object[] folders)
	{
		string path = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object folder in folders)
			{
				path = path + "/" + ((string)folder).ToLower();
			}
		}
		DirectoryInfo directoryInfo = new DirectoryInfo(path);
		if (!directoryInfo.Exists)
		{
			return new FileInfo[0];
		}
		return directoryInfo.GetFiles();
	}

	public static string LoadFile(params object[] folders)
	{
		string path = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object folder in folders)
			{
				path = path + "/" + ((string)folder).ToLower();
			}
		}
		// Unlike the listing helpers, a missing file is not handled here; File.ReadAllText throws.
		return File.ReadAllText(path);
	}

	public static void ClearKnowledgeCache()
	{
		string path = Application.persistentDataPath + "/vercache";
		DirectoryInfo directoryInfo = new DirectoryInfo(path);
		// Recursive delete of the whole cache; DirectoryInfo.Delete throws if vercache does not
		// exist.
		directoryInfo.Delete(true);
	}

	public static void CopyKnowledge()
	{
		string cachePath = Application.persistentDataPath + "/vercache";
		string knowledgePath = Application.streamingAssetsPath + "/knowledge";
		if (!Directory.Exists(knowledgePath))
		{
			XQDebug.logError("没有备用知识点: knowledgePath");
			return;
		}
		if (!File.Exists(knowledgePath + "/knowledge/data.upk"))
		{
			XQDebug.logError("没有备用知识点: " + knowledgePath + "/knowledge/data.upk");
			return;
		}
		// An existing cache is never overwritten, so seeding happens only when vercache is absent.
		if (Directory.Exists(cachePath))
		{
			XQDebug.logError("已经有缓存文件夹");
			return;
		}
		KnowledgeFile.CopyDir(knowledgePath, cachePath, true);
		// The copied archive vercache/knowledge/data.upk is unpacked into vercache/knowledge/data.
		KnowledgeFile.ExtraData(new object[]
		{
			"knowledge",
			"data"
		});
	}

	/// <summary>
	/// Recursive copy that skips .meta and .exe files; lower is honoured only at this level because
	/// recursion passes false, so deeper names keep their case. File.Copy does not overwrite, so an
	/// existing target file throws.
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
		foreach (string file in files)
		{
			if (!file.EndsWith(".meta"))
			{
				if (!file.EndsWith(".exe"))
				{
					string fileName = Path.GetFileName(file);
					if (fileName.Equals("allver.ver.txt"))
					{
						// The copied version list is stored under the cache's own name.
						fileName = "vercache.ver.txt";
					}
					// Only the name is lowercased, not the whole path (persistentDataPath may hold capitals).
					string toFile = Path.Combine(toDir, lower ? fileName.ToLower() : fileName);
					File.Copy(file, toFile);
				}
			}
		}
		string[] directories = Directory.GetDirectories(fromDir);
		foreach (string dir in directories)
		{
			string dirName = Path.GetFileName(dir);
			string toSubDir = Path.Combine(toDir, lower ? dirName.ToLower() : dirName);
			KnowledgeFile.CopyDir(dir, toSubDir, false);
		}
	}

	public static void DeleteDir(string dir)
	{
		if (Directory.Exists(dir))
		{
			Directory.Delete(dir, true);
		}
	}

	public static void ExtraData(params object[] folders)
	{
		Debug.LogError("ExtraData");
		string path = Application.persistentDataPath + "/vercache";
		if (folders != null)
		{
			foreach (object folder in folders)
			{
				path = path + "/" + ((string)folder).ToLower();
			}
		}
		// The archive sits beside the folder: ".../knowledge/data" reads ".../knowledge/data.upk".
		string upkPath = path + ".upk";
		// The folder is wiped first so files from an earlier extraction cannot survive next to the
		// new ones.
		KnowledgeFile.DeleteDir(path);
		Directory.CreateDirectory(path);
		try
		{
			UPKDeCompress.ExtraUPK(upkPath, path);
		}
		catch (Exception e)
		{
			// Extraction errors are only logged, which can leave the folder empty.
			Debug.LogError(e);
		}
	}
}
