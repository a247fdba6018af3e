// ------------------------------------------------
//	Battle
// ------------------------------------------------
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Clone makes a memberwise copy; the Vector3 fields are structs, so they are copied, and the
/// strings cannot be changed, so the copy is independent of the original.
/// </summary>
[Serializable]
public class HeroPosEvent : TimelineEvent
{
	public HeroPosEvent() { }

	public bool			is_attach;			//濒赖*赖赖赖 赖赖墕晒渤.
	public string		name			= string.Empty;		//赖赖.
	public string		base_bone		= string.Empty;		//赤蚕.
	public Vector3		offset			= Vector3.zero;		//赖赖.
	public Vector3		offrot			= Vector3.zero;		//赖赖赖疚赖.
	public Vector3		offscale		= Vector3.one;			//赖赖赖赖赖.
	public float		particle_scale = 1f;			//赖赖赖赖赖赖(赖赖赖赖赖赖赖).
	public float		pitch;							//橱渤瞩赖
	/// <summary>
	/// New events default to every attach type and to quality level Lv3.
	/// </summary>
	public HeroAttachType attach_type			= HeroAttachType.All;  //赖赖赖赖赖赖赖赖赖赖赖赖
	public EQualityLevel  quality_level			= EQualityLevel.Lv3;	// NOTE: 濒墕晒疚瞩赖赖"EQualityLevel.Lv3" .
	public int			group_id;							//groupID.
	public int			override_id;						//赖赖赖赖赖赖疚ID.

	/// <summary>
	/// Declared with "new", so it hides TimelineEvent.Clone instead of overriding it; which Clone
	/// runs depends on the static type of the reference it is called through.
	/// </summary>
	public new HeroPosEvent Clone()
	{
		HeroPosEvent clone = ( HeroPosEvent )this.MemberwiseClone();

		return clone;
	}
}

[Serializable]
public class HeroTrgEvent : TimelineEvent
{
    public HeroTrgEvent() { }

    /// <summary>
    /// This type adds no fields, so a memberwise copy is a full copy.
    /// </summary>
    public new HeroTrgEvent Clone()
    {
        return (HeroTrgEvent)this.MemberwiseClone();
    }
}

[Serializable]
public class HeroAttackEvent : TimelineEvent
{
	public HeroAttackEvent() { }

	public int		skill_index;	//赖赖赖赖赖(AI赖)
	public int		atk_attr;		//赖赖赖赖(AI赖)
	/// <summary>
	/// Defaults to 1 for new events.
	/// </summary>
	public float	atk_rate = 1f;		//赖赖(赖疚赤赖)

	public new HeroAttackEvent Clone()
	{
		HeroAttackEvent clone		= ( HeroAttackEvent )this.MemberwiseClone();

		return clone;
	}
}

[Serializable]
public class HeroParamEvent : TimelineEvent
{
	public HeroParamEvent() { }
	public string   command = string.Empty;	//蚕
	public string[] s_param;					//赖赖赖疚晒赖渤赖赖赖赤赖
	public int[]    i_param;					//赖赖赖疚晒赖渤赖赖赖赤赖
	public float[]  f_param;					//赖赖赖疚晒赖渤赖赖赖赤赖

	/// <summary>
	/// The arrays are copied element by element, so changes to the clone's arrays do not affect the
	/// original; a null array stays null in the clone.
	/// </summary>
	public new HeroParamEvent Clone()
	{
		HeroParamEvent clone = ( HeroParamEvent )this.MemberwiseClone();

		if( s_param != null ) { clone.s_param = new string[ s_param.Length ]; s_param.CopyTo( clone.s_param, 0 ); }
		if( i_param != null ) { clone.i_param = new int[ i_param.Length ]; i_param.CopyTo( clone.i_param, 0 ); }
		if( f_param != null ) { clone.f_param = new float[ f_param.Length ]; f_param.CopyTo( clone.f_param, 0 ); }

		return clone;
	}
}

/// <summary>
/// 赖赖赖赖赖赖赖
/// </summary>
[Serializable]
public class HeroFacialEvent : TimelineEvent
{
	public HeroFacialEvent() { }
	/// <summary>
	/// 赖赖赖赖赖赖赖赖赖
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// IDistance赖赖全赖批赖赖赖赖赖
		/// </summary>
		Set,
		/// <summary>
		/// IDistance赖赖全赖赖赖赖赖赖赖
		/// </summary>
		Reset,
		/// <summary>
		/// 赖赖赖赖赖赖赖
		/// </summary>
		Default,
		/// <summary>
		/// 赖赖一赖赖赖赖赖赖
		/// </summary>
		DefOnce
	}
	/// <summary>
	/// 赖赖赖赖赖
	/// </summary>
	public Type set_type;
	/// <summary>
	/// 赤赖赖赖赖赖赖赖赖赖赖赖赖赖
	/// </summary>
	public int facial_id;
	/// <summary>
	/// 赖赖赖赖赖赖
	/// </summary>
	public int face_index;

	/// <summary>
	/// All three fields are value types, so the memberwise copy shares nothing with the original.
	/// </summary>
	public new HeroFacialEvent Clone()
	{
		HeroFacialEvent clone = ( HeroFacialEvent )this.MemberwiseClone();

		return clone;
	}
}
