/// <summary>
/// Gear of the automatic gearbox; Length means no gear (the car is held).
/// </summary>
public enum AutoMaticState
{
	Forword,
	Back,
	Length
}

public enum RotateDirection
{
	Left,
	Right
}

/// <summary>
/// Gear reached by a change raised through MyCarGear.On_ChangeGear.
/// </summary>
public enum CHANGEGEARSTATE
{
	Forword,
	Back
}

/// <summary>
/// WHEEL comes first so that a fresh game steers with the on-screen wheel; GRIVITY steers by tilt.
/// </summary>
public enum PlayerControlMode
{
	WHEEL,
	GRIVITY
}
