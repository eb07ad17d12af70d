using UnityEngine;

/// <summary>
/// Screen and angle helpers shared by the touch controls and cameras.
/// </summary>
public class MathTools
{
	/// <summary>
	/// Screen dots per inch; 160 (the usual phone baseline) when the platform does not report it.
	/// </summary>
	public static float dpi
	{
		get { return Screen.dpi > 0 ? Screen.dpi : 160f; }
	}

	/// <summary>
	/// True on tablet-sized screens, a diagonal of 7 inches or more.
	/// </summary>
	public static bool IsBigScreen()
	{
		float w = Screen.width / dpi;
		float h = Screen.height / dpi;
		return Mathf.Sqrt(w * w + h * h) >= 7f;
	}

	/// <summary>
	/// Wraps a single turn past ±360 back, then clamps to min..max (the mouse-look clamp).
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f) {
			angle += 360f;
		}
		if (angle > 360f) {
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Mirrors the camera's image left to right by flipping x of its projection.
	/// </summary>
	public static void MirrorFlipCamera(Camera camera)
	{
		camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1f, 1f, 1f));
	}
}
