/// <summary>
/// Camera views of FollowCamera.
/// </summary>
public enum ViewState
{
	FREE,
	CARIN,
	FORWARD,
	LEFT,
	REAR,
	RIGHT,
	TOP,
	Ground,
	ElevatorStop
}

public enum CarInMirrorCameraState
{
	In,
	Out,
	Wait
}

public enum CarInWheelAxie
{
	X,
	Y,
	Z
}
