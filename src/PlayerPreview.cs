using UnityEngine;

/// <summary>
/// A level preview: the object stays where the scene put it (showing the level) until the
/// wheel first reports its value (it does every frame while shown, so with the wheel this is at
/// once) or the gear changes, then it moves smoothly over m_MoveTime seconds to m_Target's
/// position and rotation (e.g. the view behind the car) and stays there. Later calls of StartMove
/// do nothing.
/// </summary>
public class PlayerPreview : MonoBehaviour {

	private static PlayerPreview _instance;
	public static PlayerPreview instance {
		get { return _instance; }
	}

	public Transform m_Target;
	public float m_MoveTime = 2f;

	private bool m_bStarted;
	private bool m_bArrived;
	private float m_Time;
	private Vector3 m_FromPosition;
	private Quaternion m_FromRotation;

	void Awake() {
		_instance = this;
	}

	public void StartMove() {
		if (m_bStarted || m_Target == null) {
			return;
		}
		m_bStarted = true;
		m_Time = 0f;
		m_FromPosition = transform.position;
		m_FromRotation = transform.rotation;
	}

	void Update() {
		if (!m_bStarted || m_bArrived) {
			return;
		}
		m_Time += Time.deltaTime;
		float t = m_MoveTime > 0f ? Mathf.Clamp01(m_Time / m_MoveTime) : 1f;
		float s = Mathf.SmoothStep(0f, 1f, t);
		transform.position = Vector3.Lerp(m_FromPosition, m_Target.position, s);
		transform.rotation = Quaternion.Slerp(m_FromRotation, m_Target.rotation, s);
		m_bArrived = t >= 1f;
	}
}
