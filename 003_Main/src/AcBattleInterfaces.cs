using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A component of the hero prefab that sets itself up for the hero and costume (called through ExecuteEvents).</summary>
public interface IHeroComponent : IEventSystemHandler
{
	void Initialize(int heroId, int heroVariationNo);
}

/// <summary>A hero action work that guards against large damage (no knock-back while it runs).</summary>
public interface IHeroActionGuardLargeDamageWork
{
}

/// <summary>An effect whose particle emission can be switched (called through ExecuteEvents).</summary>
public interface IParticleSystemHandler : IEventSystemHandler
{
	void SetEmissionModuleEnabled(bool aIsEnabled);
}

/// <summary>Receives the battle stick's input: direction, dash, and the direction's number.</summary>
public delegate void StickInputCallback(ref Vector3 aDir, bool aIsDash, int aDirId);

/// <summary>The hit that took a hero's HP to 0, kept for the death report.</summary>
public class LastDamage
{
	public AttackParam atk_param;
	public bool is_weak;

	public void Reset()
	{
		atk_param = default(AttackParam);
		is_weak = false;
	}
}

/// <summary>Skill master values the battle code names.</summary>
public static class AcSkillData
{
	public static class SKILL_PARAM
	{
		/// <summary>AcMasterDataCardSkillRecord.target (20 is the user's team, 40 the user).</summary>
		public enum Target
		{
			ENEMY = 10,
			FRIEND = 20,
			SELF = 40,
		}
	}
}

/// <summary>Battle protocol names.</summary>
public static class AcBattle
{
	public static class eCpsProto
	{
		/// <summary>Teams as the protocol numbers groups; a land nobody holds is NONE (EGroupId.Free).</summary>
		public enum TEAM
		{
			NONE = EGroupId.Free,
		}
	}
}

/// <summary>Array helpers.</summary>
public static class Arrays
{
	public static bool IsNullOrEmpty<T>(T[] aArray)
	{
		return aArray == null || aArray.Length == 0;
	}
}
