// Stand-in for the Unity engine: scenes. A scene's objects come from the builder the host registered under its name.
using System;
using System.Collections.Generic;
namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	internal sealed class SceneData {
		internal string name;
		internal bool loaded, building;
		internal readonly List<GameObject> objects = new List<GameObject>();
	}

	public struct Scene {
		internal SceneData d;
		public string name { get { return d?.name; } }
		public bool isLoaded { get { return d != null && d.loaded; } }
		public GameObject[] GetRootGameObjects() {
			var l = new List<GameObject>();
			// For a scene that is not loaded this still returns an array, empty when the scene is
			// invalid, unlike Unity, which throws an ArgumentException.
			if (d != null) foreach (var go in d.objects) if (go.transform.par == null) l.Add(go);
			return l.ToArray();
		}
	}

	public static class SceneManager {
		internal static readonly List<SceneData> scenes = new List<SceneData>();
		internal static readonly SceneData dontDestroy = new SceneData { name = "DontDestroyOnLoad", loaded = true };
		internal static SceneData active;
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

		public static int sceneCount { get { return scenes.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene { d = scenes[index] }; }
		public static Scene GetActiveScene() { return new Scene { d = active }; }
		public static Scene GetSceneByName(string name) { return new Scene { d = scenes.Find(s => s.name == name) }; }
		public static bool SetActiveScene(Scene scene) {
			if (!scene.isLoaded) { Debug.LogError("SceneManager.SetActiveScene failed; scene is not loaded"); return false; }
			active = scene.d;
			return true;
		}

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		// The scene loads at the start of the next frame.
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
			if (!EngineHost.builders.ContainsKey(sceneName)) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new AsyncOperation();
			pending.Add((sceneName, mode, op));
			return op;
		}

		// Its objects are destroyed at the end of the frame; false when no such scene is loaded.
		public static bool UnloadScene(string sceneName) {
			// Any loaded scene can be unloaded here, even the only one, unlike Unity, which
			// refuses to unload the last loaded scene.
			var s = scenes.Find(x => x.name == sceneName);
			if (s == null) return false;
			Unload(s, false);
			return true;
		}

		static void Unload(SceneData s, bool now) {
			s.loaded = false;
			scenes.Remove(s);
			if (active == s) active = scenes.Count > 0 ? scenes[0] : null;
			foreach (var go in s.objects.ToArray())
				if (go.transform.par == null) { if (now) Engine.DestroyNow(go); else Object.Destroy(go); }
		}

		internal static void ProcessLoads() {
			var list = pending.ToArray();
			pending.Clear();
			foreach (var (name, mode, op) in list) {
				if (mode == LoadSceneMode.Single) foreach (var s in scenes.ToArray()) Unload(s, true);
				var d = new SceneData { name = name, loaded = true, building = true };
				scenes.Add(d);
				if (mode == LoadSceneMode.Single || active == null) active = d;
				var outer = Engine.building;
				Engine.building = d;
				try { EngineHost.builders[name](); }
				catch (Exception e) { Debug.LogException(e); }
				finally { d.building = false; }
				// As in Unity, what Awake/OnEnable make while the scene loads belongs to that scene.
				foreach (var go in d.objects.ToArray()) if (go.transform.par == null) Engine.Refresh(go);
				Engine.building = outer;
				op.progress = 1f;
				op.isDone = true;
			}
		}
	}
}
