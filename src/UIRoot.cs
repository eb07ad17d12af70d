using UnityEngine;

/// <summary>
/// Root of a scene's UI; m_3DCamera is the camera the 3D guide lines are drawn with.
/// </summary>
public class UIRoot : MonoBehaviour {

	public static UIRoot instance;

	public Camera m_3DCamera;

	void Awake() {
		instance = this;
	}
}
