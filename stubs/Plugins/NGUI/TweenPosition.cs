// Replacement for NGUI's TweenPosition (outside package): tweens transform.localPosition from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}
