// Replacement for NGUI's UITweener (outside package): a tween component run on unscaled time that calls eventReceiver.callWhenFinished by SendMessage when it ends.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mAmountPerDelta = 1f;

	protected abstract void OnUpdate(float factor);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = 1f;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	// Unscaled time, so tweens started while Time.timeScale is 0 still run.
	void Update() {
		mFactor += duration > 0f ? mAmountPerDelta * Time.unscaledDeltaTime / duration : 1f;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) {
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mAmountPerDelta = -mAmountPerDelta;
		}
		if (style == Style.Once && mFactor >= 1f) {
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
		} else OnUpdate(Mathf.Clamp01(mFactor));
	}
}
