using UnityEngine;

/// <summary>
/// The battle's light for hero effects: it keeps the local hero's special-attack light angle
/// (AcBattleHeroParam.m_specialLightRot).
/// </summary>
public class AcBattleLightEffect : Singleton<AcBattleLightEffect>
{
	private Quaternion m_specialLightRot = Quaternion.identity;

	public static void SetSpecialLightRot(ref Vector3 aEulerAngles)
	{
		if (IsValid)
		{
			Instance.m_specialLightRot = Quaternion.Euler(aEulerAngles);
		}
	}
}
