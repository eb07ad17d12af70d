// Stand-in for the Unity engine: the player's part, driven by the host (scene builders, the frame loop, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
namespace UnityEngine {
	public static class EngineHost {
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static float fixedTime;

		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		// Takes go (and its hierarchy) out of every scene: it is never updated, Instantiate gives live copies.
		public static GameObject Prefab(GameObject go) {
			go.transform.Attach(null);
			Engine.MoveToScene(go, null);
			Engine.Refresh(go);
			return go;
		}

		public static void Start(string firstScene) {
			SceneManager.LoadScene(firstScene);
			SceneManager.ProcessLoads();
		}

		// One frame of 1/60 s.
		public static void Frame() {
			Time.Advance();
			SceneManager.ProcessLoads();
			fixedTime += Time.FrameTime * Time.timeScale;
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Engine.Each("FixedUpdate", true);
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Engine.Each("Update", true);
			foreach (var mb in Engine.Behaviours(false)) mb.RunInvokes();
			foreach (var mb in Engine.Behaviours(true)) mb.RunCoroutines();
			Engine.Each("LateUpdate", false);
			Engine.Each("OnGUI", false);
			Engine.DestroyDue();
			Input.EndFrame();
		}

		public static void SetKey(KeyCode key, bool held) {
			if (held && Input.held.Add(key)) Input.down.Add(key);
			if (!held && Input.held.Remove(key)) Input.up.Add(key);
		}

		// Began/Moved/Stationary/Ended; an Ended touch shows for one frame, a Began or Moved one turns Stationary after its frame.
		public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position) {
			int i = Input.touchList.FindIndex(t => t.fingerId == fingerId);
			var touch = new Touch { fingerId = fingerId, phase = phase, position = position };
			if (i >= 0) Input.touchList[i] = touch; else Input.touchList.Add(touch);
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

	}

	// The engine's bookkeeping: live objects per scene, the life cycle messages, destruction.
	internal static class Engine {
		internal static SceneData building;
		internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static SceneData NewObjectScene() { return building ?? SceneManager.active; }

		internal static void MoveToScene(GameObject go, SceneData s) {
			go.sceneData?.objects.Remove(go);
			go.sceneData = s;
			s?.objects.Add(go);
			foreach (var ch in go.transform.children) MoveToScene(ch.gameObject, s);
		}

		// Objects of the loaded scenes (DontDestroyOnLoad included), active or not.
		internal static List<GameObject> LiveObjects() {
			var l = new List<GameObject>();
			foreach (var s in SceneManager.scenes) l.AddRange(s.objects);
			l.AddRange(SceneManager.dontDestroy.objects);
			return l;
		}
		internal static bool IsLive(GameObject go) {
			var s = go.sceneData;
			return s != null && s.loaded && !s.building && !go.destroyed && go.activeInHierarchy;
		}
		internal static List<MonoBehaviour> Behaviours(bool activeOnly) {
			var l = new List<MonoBehaviour>();
			foreach (var go in LiveObjects())
				if (!go.destroyed && (!activeOnly || IsLive(go)))
					foreach (var c in go.comps) if (c is MonoBehaviour mb) l.Add(mb);
			return l;
		}

		// Awake when the object is first active, OnEnable/OnDisable as activity or `enabled` change.
		internal static void Refresh(GameObject go) {
			foreach (var c in go.comps.ToArray()) {
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (!mb.awoken && IsLive(go)) { mb.awoken = true; Call(mb, "Awake"); }
				bool on = IsLive(go) && mb.en && !mb.destroyed;
				if (!IsLive(go)) mb.coroutines.Clear();
				if (on != mb.onEnabled) { mb.onEnabled = on; Call(mb, on ? "OnEnable" : "OnDisable"); }
			}
			foreach (var ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
		}

		// Calls `message` on every enabled behaviour of the active objects; Start first where it is due.
		internal static void Each(string message, bool start) {
			foreach (var mb in Behaviours(true)) {
				if (!mb.onEnabled) continue;
				if (!mb.started) {
					if (!start) continue;
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
					if (!mb.onEnabled) continue;
				}
				if (Method(mb.GetType(), message, 0) != null) Call(mb, message);
			}
		}

		// The method of that name (any visibility, inherited ones included) with `args` parameters.
		internal static MethodInfo Method(Type type, string name, int args) {
			var key = (type, name, args);
			if (methods.TryGetValue(key, out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length == args && !x.ContainsGenericParameters) { m = x; break; }
			return methods[key] = m;
		}
		internal static object Call(Component c, string name) { return Invoke(c, Method(c.GetType(), name, 0), null); }
		static object Invoke(Component c, MethodInfo m, object[] args) {
			if (m == null) return null;
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		// SendMessage: every MonoBehaviour of an active object, enabled or not; false when none has the method.
		internal static bool Message(GameObject go, string name, object value) {
			if (!go.activeInHierarchy) return false;
			bool found = false;
			foreach (var c in go.comps.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				var m = Method(c.GetType(), name, 1) ?? Method(c.GetType(), name, 0);
				if (m == null) continue;
				found = true;
				var ps = m.GetParameters();
				object arg = value ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
				Invoke(c, m, ps.Length == 1 ? new[] { arg } : null);
			}
			return found;
		}

		internal static void DestroyDue() {
			var due = destroyQueue.FindAll(d => d.at <= Time.time + 1e-4f);
			destroyQueue.RemoveAll(d => d.at <= Time.time + 1e-4f);
			foreach (var d in due) DestroyNow(d.obj);
		}
		internal static void DestroyNow(Object o) {
			if (!o) return;
			if (o is GameObject go) { go.transform.Attach(null); Kill(go); }
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c) { Bye(c); c.go.comps.Remove(c); }
			else o.destroyed = true;
		}
		static void Kill(GameObject go) {
			foreach (var c in go.comps.ToArray()) Bye(c);
			go.destroyed = true;
			go.sceneData?.objects.Remove(go);
			foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
		}
		static void Bye(Component c) {
			if (c is MonoBehaviour mb) {
				if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				mb.coroutines.Clear(); mb.invokes.Clear();
			}
			c.destroyed = true;
		}
	}
}
