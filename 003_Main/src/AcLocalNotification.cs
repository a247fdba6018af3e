using System;
using UnityEngine;

/// <summary>
/// Local notifications the app arms while it is in the background (a time reward ready to open),
/// one switch per kind in the options, kept in PlayerPrefs (on unless switched off).
/// RegisterSystemLocalNotification arms the switched-on kinds and UnregisterSystemLocalNotification
/// clears them when the app comes back to the front.
/// </summary>
public static class AcLocalNotification
{
	public enum Type
	{
		TimeReward,
	}

	private const string PREFS_KEY_PREFIX = "LocalNotification_";

	/// <summary>
	/// The kinds armed now (none while the app is in the front).
	/// </summary>
	public static Type[] Registered { get; private set; } = new Type[0];

	public static bool IsEnable(Type aType)
	{
		return PlayerPrefs.GetInt(PREFS_KEY_PREFIX + aType.ToString(), 1) != 0;
	}

	public static void SetEnable(Type aType, bool aIsEnable)
	{
		PlayerPrefs.SetInt(PREFS_KEY_PREFIX + aType.ToString(), aIsEnable ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void RegisterSystemLocalNotification()
	{
		Registered = Array.FindAll((Type[])Enum.GetValues(typeof(Type)), IsEnable);
	}

	public static void UnregisterSystemLocalNotification()
	{
		Registered = new Type[0];
	}
}
