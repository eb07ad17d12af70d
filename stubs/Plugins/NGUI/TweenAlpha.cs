// Replacement for NGUI's TweenAlpha (outside package): tweens the alpha of the object's CanvasRenderer.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	protected override void OnUpdate(float f) {
		mAlpha = Mathf.Lerp(from, to, f);
		CanvasRenderer cr = GetComponent<CanvasRenderer>();
		if (cr != null) cr.SetAlpha(mAlpha);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.mAlpha;
		comp.to = alpha;
		return comp;
	}
}
