/// <summary>
/// Clip names: each value plays Resources/Music/&lt;name&gt; or Resources/Sound/&lt;name&gt;.
/// </summary>
public enum MusicEnum
{
	Menu
}

public enum SoundEnum
{
	LevelUp,
	Crash,
	GameOver,
	CountDown,
	TireImpact
}
