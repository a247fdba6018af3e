using UnityEngine;

/// <summary>Application-wide objects.</summary>
public static class App
{
	/// <summary>The camera tagged MainCamera in the loaded scenes (null when there is none).</summary>
	public static Camera MainCamera
	{
		get { return Camera.main; }
	}
}
