// Replacement for the resource manager's LocalVersion (outside package): a version list and its entries.
// List format, one resource a line: path|group|hash|size (hash: MD5 of the file in hex; '#' starts a comment line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LocalVersion {
	public class ResInfo {
		public string path;
		public string group;
		public string hash;
		public long size;

		// Queues the download into the cache; when recordVersion, the local list takes the new version once it is in.
		public void Download(Action<ResInfo> onDownloaded, bool recordVersion) { ResmgrNative.Instance.Enqueue(this, onDownloaded, recordVersion); }
	}

	public static Dictionary<string, ResInfo> Parse(string text) {
		var list = new Dictionary<string, ResInfo>();
		foreach (string raw in text.Split('\n')) {
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] f = line.Split('|');
			if (f.Length < 4) throw new FormatException("bad version line: " + line);
			list[f[0]] = new ResInfo { path = f[0], group = f[1], hash = f[2], size = long.Parse(f[3]) };
		}
		return list;
	}

	public static Dictionary<string, ResInfo> Load(string file) {
		return File.Exists(file) ? Parse(File.ReadAllText(file)) : new Dictionary<string, ResInfo>();
	}

	public static void Save(string file, Dictionary<string, ResInfo> list) {
		var sb = new StringBuilder();
		foreach (ResInfo r in list.Values) sb.Append(r.path).Append('|').Append(r.group).Append('|').Append(r.hash).Append('|').Append(r.size).Append('\n');
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, sb.ToString());
	}
}
