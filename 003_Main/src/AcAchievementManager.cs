using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's achievements on the device's game service (Game Center / Google Play Games). This
/// build runs on no such service: signing in fails, so nothing is unlocked or shown, and no
/// achievement list ships with the game.
/// </summary>
public static class AcAchievementManager
{
	public enum AchievementType
	{
		Mission,
		Challenge,
	}

	/// <summary>
	/// One achievement: the service's id, and the mission or single-challenge hero it is for.
	/// </summary>
	public class AchievementData
	{
		public string achievementId;
		public AchievementType type;
		public int targetId;
	}

	private static readonly List<AchievementData> s_achievements = new List<AchievementData>();
	private static bool s_isAuthenticated;

	/// <summary>
	/// True once the player is signed in to the game service.
	/// </summary>
	public static bool IsAuthenticated
	{
		get { return s_isAuthenticated; }
	}

	/// <summary>
	/// Signs in to the game service; the callback gets whether it worked. There is no service, so
	/// the answer is false.
	/// </summary>
	public static void Authenticate(Action<bool> aCallback)
	{
		s_isAuthenticated = false;
		Debug.Log("AcAchievementManager: no game service on this platform, sign-in failed.");
		if (aCallback != null)
		{
			aCallback(s_isAuthenticated);
		}
	}

	/// <summary>
	/// The achievements of that kind.
	/// </summary>
	public static List<AchievementData> GetAchievementData(AchievementType aType)
	{
		return s_achievements.FindAll(a => a.type == aType);
	}

	/// <summary>
	/// Reports the achievement as done; only a signed-in player can unlock.
	/// </summary>
	public static void UnlockAchievement(AchievementData aData)
	{
		if (!s_isAuthenticated || aData == null)
		{
			return;
		}
		Debug.Log("AcAchievementManager: unlock " + aData.achievementId);
	}

	/// <summary>
	/// Opens the service's achievement screen; there is none without a signed-in player.
	/// </summary>
	public static void ShowAchievement()
	{
		if (!s_isAuthenticated)
		{
			return;
		}
		Debug.Log("AcAchievementManager: achievement screen.");
	}
}
