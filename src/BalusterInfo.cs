using UnityEngine;

/// <summary>
/// Recorded state of one baluster: world pose and whether it is still standing in the scene.
/// </summary>
public class BalusterInfo
{
	public Vector3 position;
	public Quaternion rotation;
	public bool active;
}
