using System.Collections.Generic;
using UnityEngine;

/// <summary>What the device can do: no HDR rendering here.</summary>
public static class SystemSpecification
{
	public static bool IsHdrSupported { get { return false; } }
}

/// <summary>
/// Measures the battle's frame rate between Begin and End (in real time); the last result is the
/// device's performance score that matching sends (average frames per second, 0 before any battle).
/// </summary>
public class InGameProfiler : Singleton<InGameProfiler>
{
	private bool m_isRunning;
	private float m_beginTime;
	private int m_beginFrame;
	private int m_lastScore;

	public void Begin()
	{
		m_isRunning = true;
		m_beginTime = Time.realtimeSinceStartup;
		m_beginFrame = Time.frameCount;
	}

	public void End()
	{
		if (!m_isRunning)
		{
			return;
		}
		m_isRunning = false;
		float elapsed = Time.realtimeSinceStartup - m_beginTime;
		if (elapsed > 0f)
		{
			m_lastScore = Mathf.RoundToInt((Time.frameCount - m_beginFrame) / elapsed);
		}
	}

	public int GetLastPerformanceScore()
	{
		return m_lastScore;
	}
}

/// <summary>Clock of the packet arrival-time reports (MltCheckArrivalTime).</summary>
public static class PacketArrivalTimeReportManager
{
	/// <summary>Now, in milliseconds since 1970 (UTC).</summary>
	public static long nowTimeMillis
	{
		get { return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
	}
}

/// <summary>The debug menu: no entries are registered in this build, so removal finds nothing.</summary>
public static class DebugMenu
{
	public static void Unregist(string aName)
	{
	}
}

/// <summary>Effect ids of equipment status parameters added to an attack (AttackParam.AddParam).</summary>
public static class AcEquipmentStatusParameter
{
	public static class Souce
	{
		/// <summary>Silence (skill affect type 40).</summary>
		public const int ATK_SILENCE = AcGlobalConstant.SKILL_AFFECT_TYPE_40;
	}
}

/// <summary>Named values stored on a prefab (e.g. an effect's hit delay).</summary>
public class AcCustomDataStorage : MonoBehaviour
{
	[System.Serializable]
	public class Entry
	{
		public string Key = string.Empty;
		public float FloatValue;
		public int IntValue;
		public string StringValue = string.Empty;
	}

	public Entry[] Entries = new Entry[0];

	public T Get<T>(string aKey, T aDefault)
	{
		for (int i = 0; i < Entries.Length; i++)
		{
			if (Entries[i] == null || Entries[i].Key != aKey)
			{
				continue;
			}
			object value;
			if (typeof(T) == typeof(float)) { value = Entries[i].FloatValue; }
			else if (typeof(T) == typeof(int)) { value = Entries[i].IntValue; }
			else if (typeof(T) == typeof(string)) { value = Entries[i].StringValue; }
			else { return aDefault; }
			return (T)value;
		}
		return aDefault;
	}
}

/// <summary>Names of battle GUI assets.</summary>
public static class AcTextUtility
{
	/// <summary>The hero's icon sprite for its team: Icon/Hero/ui_icon_hero_{id 4 digits}_{b|r}.</summary>
	public static string GetHeroIconName(int aHeroId, int aGroupId)
	{
		return (string)(StringBufferTemporary.Sbt.i + "Icon/Hero/ui_icon_hero_" + StringBufferTemporary.Sbt.ToStringBuilder(aHeroId, 4) + (aGroupId == (int)EGroupId.Red ? "_r" : "_b"));
	}
}

/// <summary>Particle helpers.</summary>
public static class ParticleSystemEx
{
	/// <summary>The curve's values multiplied by aScale.</summary>
	public static ParticleSystem.MinMaxCurve Scaled(this ParticleSystem.MinMaxCurve aCurve, float aScale)
	{
		ParticleSystem.MinMaxCurve curve = aCurve;
		curve.constantMin = aCurve.constantMin * aScale;
		curve.constantMax = aCurve.constantMax * aScale;
		return curve;
	}
}
