// Replacement for EasyTouch (outside package): each frame turns the engine's Input touches into the static touch, swipe and pinch events.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour {
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);
	public delegate void SwipeStartHandler(Gesture gesture);
	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);
	public delegate void PinchInHandler(Gesture gesture);
	public delegate void PinchOutHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;
	public static event SwipeStartHandler On_SwipeStart;
	public static event SwipeHandler On_Swipe;
	public static event SwipeEndHandler On_SwipeEnd;
	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;

	/// <summary>
	/// These NGUI settings are never read in this stub; in EasyTouch, turning on NGUI mode stops
	/// touches over the UI layers seen by the listed cameras from raising gestures.
	/// </summary>
	public bool enabledNGuiMode;
	public List<Camera> nGUICameras = new List<Camera>();
	public LayerMask nGUILayers;

	class Finger { public Vector2 last; public bool reserved, swiping; }

	static EasyTouch mInstance;
	static readonly List<Rect> reservedAreas = new List<Rect>();
	readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
	float pinchDistance;

	// Touches are read only while an instance is ticked; subscribing to any event makes one.
	static EasyTouch() { var i = instance; }

	public static EasyTouch instance {
		get {
			if (mInstance == null) {
				mInstance = new GameObject("EasyTouch").AddComponent<EasyTouch>();
				DontDestroyOnLoad(mInstance.gameObject);
			}
			return mInstance;
		}
	}

	public static void AddReservedArea(Rect rect) { reservedAreas.Add(rect); }
	public static void RemoveReservedArea(Rect rect) { reservedAreas.Remove(rect); }

	void Update() {
		int count = Input.touchCount;
		for (int i = 0; i < count; i++) {
			Touch t = Input.GetTouch(i);
			var g = new Gesture { fingerIndex = t.fingerId, position = t.position, touchCount = count };
			Finger f;
			if (t.phase == TouchPhase.Began || !fingers.TryGetValue(t.fingerId, out f)) {
				// A touch that starts on a reserved (control) area never swipes or pinches.
				f = new Finger { last = t.position };
				foreach (Rect r in reservedAreas) f.reserved |= g.IsInRect(r, true);
				fingers[t.fingerId] = f;
				if (On_TouchStart != null) On_TouchStart(g);
				if (t.phase == TouchPhase.Began) continue;
			}
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				fingers.Remove(t.fingerId);
				if (On_TouchUp != null) On_TouchUp(g);
				if (f.swiping && On_SwipeEnd != null) On_SwipeEnd(g);
				continue;
			}
			if (On_TouchDown != null) On_TouchDown(g);
			if (f.reserved || t.position == f.last) continue;
			if (!f.swiping) {
				// The swipe starts where the finger rested, then moves to where it is now.
				f.swiping = true;
				if (On_SwipeStart != null) On_SwipeStart(new Gesture { fingerIndex = t.fingerId, position = f.last, touchCount = count });
			}
			f.last = t.position;
			if (On_Swipe != null) On_Swipe(g);
		}
		Pinch(count);
	}

	void Pinch(int count) {
		if (count != 2) { pinchDistance = 0f; return; }
		Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
		bool reserved = fingers.TryGetValue(a.fingerId, out Finger fa) && fa.reserved || fingers.TryGetValue(b.fingerId, out Finger fb) && fb.reserved;
		float d = Vector2.Distance(a.position, b.position);
		float delta = d - pinchDistance;
		bool started = pinchDistance > 0f;
		pinchDistance = d;
		if (!started || reserved || delta == 0f) return;
		var g = new Gesture { fingerIndex = -1, position = (a.position + b.position) * 0.5f, touchCount = 2, deltaPinch = Mathf.Abs(delta) };
		if (delta < 0f) { if (On_PinchIn != null) On_PinchIn(g); }
		else if (On_PinchOut != null) On_PinchOut(g);
	}
}
