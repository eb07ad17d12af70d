// Stand-in for the Unity engine: Transform (hierarchy, local and world position/rotation/scale) and RectTransform.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform par;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return par; } set { SetParent(value); } }
		public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		internal void Attach(Transform p) {
			par?.children.Remove(this);
			par = p;
			p?.children.Add(this);
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position, s = lossyScale; Quaternion rot = rotation;
			Attach(p);
			if (worldPositionStays) {
				position = pos; rotation = rot;
				var ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			if (p != null && p.go.sceneData != go.sceneData) Engine.MoveToScene(go, p.go.sceneData);
			Engine.Refresh(go);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// A path of child names ("Body/Wheel"), inactive children included.
		public Transform Find(string path) {
			var t = this;
			foreach (var part in path.Split('/')) {
				Transform next = null;
				foreach (var ch in t.children) if (ch.name == part) { next = ch; break; }
				if ((t = next) == null) return null;
			}
			return t;
		}

		public Vector3 position {
			get { return par == null ? localPosition : par.TransformPoint(localPosition); }
			set { localPosition = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return par == null ? localRotation : par.rotation * localRotation; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		internal Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale(par.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint(Vector3 p) {
			var q = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return par == null ? q : par.TransformPoint(q);
		}
		internal Vector3 InverseTransformPoint(Vector3 p) {
			if (par != null) p = par.InverseTransformPoint(p);
			var q = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		// In local space, as Unity's default.
		public void Translate(float x, float y, float z) { position += TransformDirection(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Transform target) {
			var d = target.position - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}

	public class RectTransform : Transform {
		/// <summary>
		/// This is plain localPosition here, unlike Unity, where anchoredPosition is the pivot's
		/// offset from the anchors' reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		/// <summary>
		/// This value is only stored and never changes the rect's size or layout, unlike Unity.
		/// </summary>
		public Vector2 sizeDelta { get; set; }
	}
}
