using System;
using UnityEngine;

/// <summary>
/// One event of an animation timeline: the clip it belongs to (anim), the frame it fires at
/// (time), its kind (type, one of the TYPE_* values) and its EventFlag bits (flag). The kinds'
/// own data are in the subclasses of TimelineEvent.cs.
/// </summary>
[Serializable]
public class TimelineEvent
{
	public const int TYPE_SE = 0;
	public const int TYPE_VOICE = 1;
	public const int TYPE_EFFECT = 2;
	public const int TYPE_SKILL_EFFECT = 3;
	public const int TYPE_ATTACK = 4;
	public const int TYPE_SKILL = 5;
	public const int TYPE_TRIGGER_LENGTH = 6;
	public const int TYPE_TRIGGER_CURVE_FLOAT = 7;
	public const int TYPE_TRIGGER_CURVE_FLOAT3 = 8;
	public const int TYPE_TRIGGER_CURVE_FLOAT4 = 9;
	public const int TYPE_TRIGGER_CURVE_QUATERNION = 10;
	public const int TYPE_TRIGGER_CURVE_COLOR = 11;
	public const int TYPE_TRIGGER_CURVE_FACIAL = 12;
	public const int TYPE_FOOTSTEP = 13;
	public const int TYPE_FACIAL = 14;
	public const int TYPE_DEFFACIAL = 15;
	public const int TYPE_SETSCALE_BONE = 16;
	public const int TYPE_RESET_SETSCALE_BONE = 17;
	public const int TYPE_CUSTOM = 18;

	/// <summary>The kinds of a trigger event (HeroTrgEvent.Type, read from its type field).</summary>
	public static class Type
	{
		public const int EntryMuteki = 0;
		public const int ExitMuteki = 1;
		public const int EnableCancelSkill = 2;
		public const int DisableCancelSkill = 3;
		public const int EnterAttackRigid = 4;
		public const int ExitAttackRigid = 5;
		public const int ReleaseFixedLod = 6;
	}

	public string anim = string.Empty;
	public float time;
	public int type;
	public uint flag;

	public bool IsEventFlag(EventFlag aFlag)
	{
		return IsEventFlag(flag, aFlag);
	}

	/// <summary>True when every bit of aFlag is set in aFlags.</summary>
	public static bool IsEventFlag(uint aFlags, EventFlag aFlag)
	{
		return (aFlags & (uint)aFlag) == (uint)aFlag;
	}

}

/// <summary>Base of the components that play timeline events on their object.</summary>
public class LcTimelineEvent : MonoBehaviour
{
}
