using UnityEngine;

/// <summary>
/// Holds a level's balusters (its direct children) so that replay can record and restore them:
/// GetInfo reads each one's world pose and whether it is active, SetInfo puts them back.
/// Instance() is null in levels without balusters.
/// </summary>
public class BalusterManager : MonoBehaviour {

	private static BalusterManager _instance;
	public static BalusterManager Instance() {
		return _instance;
	}

	void Awake() {
		_instance = this;
	}

	public BalusterInfo[] GetInfo() {
		BalusterInfo[] infos = new BalusterInfo[transform.childCount];
		for (int i = 0; i < infos.Length; i++) {
			Transform baluster = transform.GetChild(i);
			infos[i] = new BalusterInfo();
			infos[i].position = baluster.position;
			infos[i].rotation = baluster.rotation;
			infos[i].active = baluster.gameObject.activeSelf;
		}
		return infos;
	}

	/// <summary>
	/// Frames recorded without balusters (null) change nothing; extra entries on either side are
	/// skipped.
	/// </summary>
	public void SetInfo(BalusterInfo[] infos) {
		if (infos == null) {
			return;
		}
		for (int i = 0; i < infos.Length && i < transform.childCount; i++) {
			Transform baluster = transform.GetChild(i);
			baluster.position = infos[i].position;
			baluster.rotation = infos[i].rotation;
			baluster.gameObject.SetActive(infos[i].active);
		}
	}
}
