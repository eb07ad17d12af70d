/// <summary>
/// One recorded replay frame: car body pose, wheel local poses, the path arrows' angle, the
/// balusters and the camera distance.
/// </summary>
public class ReplayInformation
{
	public ObjectInfo playerCarBadyInfo;
	public ObjectInfo[] wheelsRotation;
	public float pathPointRotationAngle;
	public BalusterInfo[] balusterInfos;
	public float cameraDis;
}
