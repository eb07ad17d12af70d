using UnityEngine;

/// <summary>
/// The game's log shortcuts.
/// </summary>
public class XQDebug
{
	public static void logError(object message)
	{
		Debug.LogError(message);
	}

	public static void logWarn(object message)
	{
		Debug.LogWarning(message);
	}
}
