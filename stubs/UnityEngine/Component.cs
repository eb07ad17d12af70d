// Stand-in for the Unity engine: Component and Behaviour.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		internal override string GetName() { return go != null ? go.name : base.GetName(); }
		internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.par) { var c = t.go.GetComponent<T>(); if (c != null && t.go.activeInHierarchy) return c; }
			return default(T);
		}
	}

	public class Behaviour : Component {
		internal bool en = true;
		public bool enabled { get { return en; } set { if (en != value) { en = value; Engine.Refresh(go); } } }
	}
}
