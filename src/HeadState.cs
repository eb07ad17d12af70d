/// <summary>
/// Where the seated driver looks; Center comes first so a new driver looks ahead.
/// </summary>
public enum HeadState
{
	Center,
	Left,
	Right
}

public enum FOOTSTATE
{
	Throlle,
	Brake
}
