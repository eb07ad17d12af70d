using UnityEngine;

/// <summary>
/// Recorded pose of an object (world or local, as the recorder chose).
/// </summary>
public struct ObjectInfo
{
	public Vector3 position;
	public Quaternion rotation;
}
