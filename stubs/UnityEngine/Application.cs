// Stand-in for the Unity engine: Application (paths from settings), PlayerPrefs (a file in the data folder), Resources, TextAsset, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace UnityEngine {
	public static class Application {
		static string dataDir;
		// Env GAME_DATA_DIR, else a folder "GameData" in the system temp dir; created on first use.
		public static string persistentDataPath {
			get {
				if (dataDir == null) {
					var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					dataDir = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "GameData") : env);
					Directory.CreateDirectory(dataDir);
				}
				return dataDir;
			}
		}
		/// <summary>
		/// Unlike Unity, whose path depends on the platform, this is always StreamingAssets under
		/// the program's base directory.
		/// </summary>
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// Fixed at true and false, a pair Unity gives only in a built player.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
	}

	// Kept as "key<TAB>type<TAB>value" lines in persistentDataPath/PlayerPrefs.txt, written on each change.
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath)) {
						var p = line.Split('\t');
						if (p.Length < 3) continue;
						var v = Uri.UnescapeDataString(p[2]);
						values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v) : (object)v;
					}
				return values;
			}
		}
		static T Get<T>(string key, T def) { return Values.TryGetValue(key, out var v) && v is T t ? t : def; }
		static void Set(string key, object v) { Values[key] = v; Save(); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void Save() {
			var sb = new StringBuilder();
			foreach (var kv in Values) {
				sb.Append(Uri.EscapeDataString(kv.Key)).Append(kv.Value is int ? "\ti\t" : "\ts\t").Append(Uri.EscapeDataString(kv.Value.ToString())).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
	}

	public class TextAsset : Object {
		internal byte[] bytes;
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	// Reads <app dir>/Resources/<path>.<ext>: .wav -> AudioClip, .png -> Texture2D, .txt/.csv/.bytes -> TextAsset; missing -> null.
	public static class Resources {
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) {
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			var file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (var f in Directory.GetFiles(dir, file + ".*")) {
				var data = File.ReadAllBytes(f);
				Object o;
				switch (Path.GetExtension(f).ToLowerInvariant()) {
					case ".wav": o = new AudioClip(file, WavLength(data)); break;
					// Only the size is read, big-endian at bytes 16 and 20 (the PNG width and
					// height); a shorter file gives 0.
					case ".png": o = new Texture2D(BigEndian(data, 16), BigEndian(data, 20)); break;
					case ".txt": case ".csv": case ".bytes": o = new TextAsset { bytes = data }; break;
					default: continue;
				}
				o.name = file;
				if (systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}
		static int BigEndian(byte[] d, int i) { return d.Length < i + 4 ? 0 : d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
		// Length in seconds: size of the "data" chunk over the byte rate of the "fmt " chunk.
		static float WavLength(byte[] d) {
			int byteRate = 0;
			for (int i = 12; i + 8 <= d.Length; ) {
				string id = Encoding.ASCII.GetString(d, i, 4);
				int size = BitConverter.ToInt32(d, i + 4);
				if (id == "fmt " && i + 16 <= d.Length) byteRate = BitConverter.ToInt32(d, i + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}
	}

	public static class Debug {
		/// <summary>
		/// All output goes to standard error, not to Unity's console or player log.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
		/// <summary>
		/// Empty here; Unity draws these in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
