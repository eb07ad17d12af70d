// Replacement for iTween's camera fade (outside package): CameraFadeAdd makes the fade object, CameraFadeTo moves its alpha over time; drawing the texture is the renderer's part.
using UnityEngine;

public class iTween : MonoBehaviour {
	static iTween cameraFade;

	public Texture2D texture;
	public int depth;
	public float alpha;
	float from, to, time, elapsed;

	public static GameObject CameraFadeAdd(Texture2D texture, int depth) {
		if (cameraFade == null) cameraFade = new GameObject("iTween Camera Fade").AddComponent<iTween>();
		cameraFade.texture = texture;
		cameraFade.depth = depth;
		return cameraFade.gameObject;
	}

	public static void CameraFadeTo(float amount, float time) {
		if (cameraFade == null) return;
		cameraFade.from = cameraFade.alpha;
		cameraFade.to = amount;
		cameraFade.time = time;
		cameraFade.elapsed = 0f;
		if (time <= 0f) cameraFade.alpha = amount;
	}

	void Update() {
		if (elapsed >= time) return;
		elapsed += Time.deltaTime;
		alpha = Mathf.Lerp(from, to, elapsed / time);
	}
}
