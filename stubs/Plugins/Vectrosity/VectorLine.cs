// Replacement for Vectrosity's VectorLine, EndCap, LineType and Joins (outside package): keeps the line's points and draw range; drawing is the renderer's part, so nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity {
	public enum EndCap { None, Both }
	public enum LineType { Continuous, Discrete }
	public enum Joins { None, Fill }

	public class VectorLine {
		static Canvas mCanvas;
		readonly LineType lineType;
		public List<Vector3> points3;
		public bool active = true;
		public string endCap;
		public int drawDepth;
		public int drawStart;
		public int drawEnd;

		public VectorLine(string name, List<Vector3> points, Texture texture, float width) : this(name, points, width, LineType.Discrete, Joins.None) { }

		public VectorLine(string name, List<Vector3> points, float width, LineType lineType, Joins joins) {
			points3 = points;
			this.lineType = lineType;
			drawEnd = GetSegmentNumber();
		}

		// The canvas lines would be drawn on.
		public static Canvas canvas {
			get {
				if (mCanvas == null) {
					GameObject go = new GameObject("VectorCanvas");
					mCanvas = go.AddComponent<Canvas>();
					Object.DontDestroyOnLoad(go);
				}
				return mCanvas;
			}
		}

		// End caps are the renderer's part.
		public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures) { }

		public int GetSegmentNumber() {
			int n = points3 == null ? 0 : points3.Count;
			return lineType == LineType.Continuous ? Mathf.Max(0, n - 1) : n / 2;
		}

		public void Draw() { }
		public void Draw3D() { }

		// Fills the line with Catmull-Rom spline points through splinePoints: as many points as the
		// line holds.
		public void MakeSpline(Vector3[] splinePoints, bool loop) {
			int count = points3.Count;
			int n = splinePoints.Length, sections = loop ? n : n - 1;
			points3.Clear();
			for (int i = 0; i < count; i++) {
				float t = sections <= 0 ? 0f : (float)i / (count - 1) * sections;
				int s = Mathf.Min((int)t, Mathf.Max(sections - 1, 0));
				points3.Add(CatmullRom(P(splinePoints, s - 1, loop), P(splinePoints, s, loop), P(splinePoints, s + 1, loop), P(splinePoints, s + 2, loop), t - s));
			}
			drawStart = 0;
			drawEnd = GetSegmentNumber();
		}

		static Vector3 P(Vector3[] p, int i, bool loop) {
			if (loop) return p[((i % p.Length) + p.Length) % p.Length];
			return p[Mathf.Clamp(i, 0, p.Length - 1)];
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
			float t2 = t * t, t3 = t2 * t;
			return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}
	}
}
