/// <summary>
/// How an AI car runs its waypoints: driving on, or going back along them.
/// </summary>
public enum AutoDriverMode
{
	Drive,
	GoBack
}

public enum CarMode
{
	aiCar,
	fixedDriver
}
