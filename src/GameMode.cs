/// <summary>
/// What the loaded scene is being played as: a level, a typical demo, a demo's test run, etc.
/// </summary>
public enum GameMode
{
	Play,
	Demo,
	PlayInDemo,
	Normal,
	Task
}

public enum ControlMode
{
	Car,
	Fly
}

public enum PlayerState
{
	Play,
	Replay
}
