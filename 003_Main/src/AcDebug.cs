using UnityEngine;

/// <summary>Debug output of the game, to the engine's log.</summary>
public static class AcDebug
{
	public static void Log(object aMessage)
	{
		Debug.Log(aMessage);
	}
}
