// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal SceneData sceneData;
		bool active = true;
		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.par == null || transform.par.gameObject.activeInHierarchy); } }

		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool register) {
			this.name = name;
			comps.Add(new Transform { go = this });
			if (register) Engine.MoveToScene(this, Engine.NewObjectScene());
		}

		public void SetActive(bool value) { if (active != value) { active = value; Engine.Refresh(this); } }
		internal void SetActiveState(bool value) { active = value; }

		internal Component AddRaw(Type t) {
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this; comps.Add(c);
			return c;
		}
		// A RectTransform (or other Transform) added takes the place of the plain Transform.
		internal Transform ReplaceTransform(Type t) {
			var old = transform;
			if (old.GetType() == t) return old;
			var n = (Transform)Activator.CreateInstance(t, true);
			n.go = this; n.localPosition = old.localPosition; n.localRotation = old.localRotation; n.localScale = old.localScale;
			n.par = old.par; n.children.AddRange(old.children);
			foreach (var ch in n.children) ch.par = n;
			if (n.par != null) n.par.children[n.par.children.IndexOf(old)] = n;
			comps[0] = n; old.destroyed = true;
			return n;
		}
		public Component AddComponent(Type t) {
			if (typeof(Transform).IsAssignableFrom(t)) return ReplaceTransform(t);
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = AddRaw(t);
			Engine.Refresh(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type t) { foreach (var c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { foreach (var c in comps) if (c is T r) return r; return default(T); }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T r) l.Add(r); return l.ToArray(); }
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default(T); }
		// Components of this object and its descendants, active ones only.
		public T[] GetComponentsInChildren<T>() {
			var l = new List<T>();
			Collect(this, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> l) {
			if (!go.activeInHierarchy) return;
			l.AddRange(go.GetComponents<T>());
			foreach (var ch in go.transform.children) Collect(ch.gameObject, l);
		}

		public void SendMessage(string methodName) {
			if (!Engine.Message(this, methodName, null)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A name, or a path of names ("GameGUI/Camera"), among the active objects of the loaded scenes.
		public static GameObject Find(string name) {
			var parts = name.TrimStart('/').Split('/');
			foreach (var go in Engine.LiveObjects()) {
				if (!go.activeInHierarchy) continue;
				var t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.par; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}
	}
}
