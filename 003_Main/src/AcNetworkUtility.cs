/*
 * Turns battle objects and Unity vectors into the protocol's message and structure objects; each
 * call builds a new object and copies fields into it. The MltAction overloads stack on each other.
 * The plain one sets the action id, and the sub-id one adds subId. The position ones copy from and
 * to and append extra floats, and the target ones set the target last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the battle protocol's messages and structures from the battle's objects: positions,
/// target ids, action and damage messages, buff and attack parameters, room players.
/// </summary>
public static class AcNetworkUtility
{
	/// <summary>
	/// The ref only avoids copying the Vector3 in. The vector is read and never changed, and the
	/// Position gets its own copies of x, y and z.
	/// </summary>
	public static structure.Position ConvertVectorToPosition(ref Vector3 aVector)
	{
		structure.Position position = new structure.Position();
		position.x = aVector.x;
		position.y = aVector.y;
		position.z = aVector.z;
		return position;
	}

	/// <summary>The object's kind and id; an empty target (NONE, 0) for null.</summary>
	public static structure.Target CreateTargetId(AcBattleObject aObj)
	{
		structure.Target target = new structure.Target();
		if (aObj != null)
		{
			target.type = (int)aObj.Type;
			target.id = aObj.Id;
		}
		return target;
	}

	public static structure.Target CreateTargetId(AcBattleHeroControl aHero)
	{
		// A null control and a control whose Hero is null both reach the null branch of the
		// overload above and give an empty target.
		return CreateTargetId(aHero != null ? (AcBattleObject)aHero.Hero : null);
	}

	//----------------------------
	// MltAction: the action, its sub id (slot, land, object or generate count), its target, the
	// from/to positions and any further values.
	//----------------------------
	public static message.MltAction CreateMltAction(battle.ACTION_ID aActionId)
	{
		message.MltAction data = new message.MltAction();
		data.actionId = (int)aActionId;
		return data;
	}

	public static message.MltAction CreateMltAction(battle.ACTION_ID aActionId, int aSubId)
	{
		message.MltAction data = CreateMltAction(aActionId);
		data.subId = aSubId;
		return data;
	}

	public static message.MltAction CreateMltAction(battle.ACTION_ID aActionId, ref Vector3 aFrom, ref Vector3 aTo, params float[] aParams)
	{
		message.MltAction data = CreateMltAction(aActionId);
		_setMove(data, ref aFrom, ref aTo, aParams);
		return data;
	}

	public static message.MltAction CreateMltAction(battle.ACTION_ID aActionId, int aSubId, ref Vector3 aFrom, ref Vector3 aTo, params float[] aParams)
	{
		message.MltAction data = CreateMltAction(aActionId, aSubId);
		_setMove(data, ref aFrom, ref aTo, aParams);
		return data;
	}

	public static message.MltAction CreateMltAction(battle.TARGET_TYPE aType, int aTargetId, battle.ACTION_ID aActionId, ref Vector3 aFrom, ref Vector3 aTo, params float[] aParams)
	{
		message.MltAction data = CreateMltAction(aActionId, ref aFrom, ref aTo, aParams);
		// For example, a target type, id 7, an action and from/to vectors give a message holding
		// that actionId, both positions, any extra floats, and a target of that type with id 7.
		data.target = _target(aType, aTargetId);
		return data;
	}

	public static message.MltAction CreateMltAction(battle.TARGET_TYPE aType, int aTargetId, battle.ACTION_ID aActionId, int aSubId, ref Vector3 aFrom, ref Vector3 aTo, params float[] aParams)
	{
		message.MltAction data = CreateMltAction(aActionId, aSubId, ref aFrom, ref aTo, aParams);
		data.target = _target(aType, aTargetId);
		return data;
	}

	private static structure.Target _target(battle.TARGET_TYPE aType, int aId)
	{
		structure.Target target = new structure.Target();
		target.type = (int)aType;
		target.id = aId;
		return target;
	}

	private static void _setMove(message.MltAction aData, ref Vector3 aFrom, ref Vector3 aTo, float[] aParams)
	{
		aData.from = ConvertVectorToPosition(ref aFrom);
		aData.to = ConvertVectorToPosition(ref aTo);
		// Because the parameter uses params, a call that passes no extra floats hands over an
		// empty array, not null, so AddRange adds nothing. Null arrives only if a caller passes
		// null explicitly.
		if (aParams != null)
		{
			aData.paramList.AddRange(aParams);
		}
	}

	/// <summary>The damage aReceiver took from aAttack (the amount is aAttack.power).</summary>
	public static message.MltDamage CreateMltDamage(ref AttackParam aAttack, AcBattleHero aReceiver, bool aIsWeak)
	{
		message.MltDamage data = new message.MltDamage();
		// The attr enum goes out as its int value, so both ends must agree on the numbering.
		data.attr = (int)aAttack.attr;
		data.damageId = aAttack.id;
		data.value = aAttack.power;
		data.isWeak = aIsWeak;
		data.from = ConvertVectorToPosition(ref aAttack.from_pos);
		data.to = ConvertVectorToPosition(ref aAttack.to_pos);
		data.hitPos = ConvertVectorToPosition(ref aAttack.hit_pos);
		data.fromObjectId = aAttack.object_id;
		// A null owner gives an empty target, as in CreateTargetId.
		data.from_id = CreateTargetId(aAttack.owner);
		if (aAttack.param != null)
		{
			data.paramList.AddRange(aAttack.param);
		}
		return data;
	}

	public static structure.BattleBuffParam.AreaType ConvertBuffAreaType(EBuffDebuffArea aArea)
	{
		// The cast goes through int, so each EBuffDebuffArea value maps to the AreaType with the
		// same number. A value with no matching AreaType still converts, as an unnamed number.
		return (structure.BattleBuffParam.AreaType)(int)aArea;
	}

	/// <summary>The skill of a buff: its record id and growth level, and whose it is.</summary>
	public static structure.BattleSkillParam ConvertSkillParam(int aUserId, AcSkillParamGrowth aSkillParam)
	{
		structure.BattleSkillParam param = new structure.BattleSkillParam();
		param.userId = aUserId;
		if (aSkillParam != null)
		{
			// A missing SkillParamLink sends skill id 0 together with the real level. A null
			// aSkillParam leaves both fields at their defaults, while userId is always set.
			param.skillId = aSkillParam.SkillParamLink != null ? aSkillParam.SkillParamLink.id : 0;
			param.level = aSkillParam.Level;
		}
		return param;
	}

	public static structure.BattleAttackParam ConvertAttackParam(ref AttackParam aAttack)
	{
		structure.BattleAttackParam param = new structure.BattleAttackParam();
		param.owner = CreateTargetId(aAttack.owner);
		param.power = aAttack.power;
		param.attr = (int)aAttack.attr;
		if (aAttack.param != null)
		{
			param.paramList.AddRange(aAttack.param);
		}
		return param;
	}

	public static structure.BattleRoomPlayer ConvertPlayerToBattleRoomPlayer(structure.Player aPlayer, bool aIsBot, int aHostId)
	{
		structure.BattleRoomPlayer player = new structure.BattleRoomPlayer();
		// A null aPlayer throws on this first read. isBot and localHostId come from the arguments;
		// every other field comes from aPlayer.
		player.user = aPlayer.user;
		player.heroInfo = aPlayer.heroInfo;
		player.battleDeckInfo = aPlayer.battleDeckInfo;
		player.groupId = aPlayer.groupId;
		player.groupIndex = aPlayer.groupIndex;
		player.playerIndex = aPlayer.playerIndex;
		player.isBot = aIsBot;
		player.cpuLevel = aPlayer.cpuLevel;
		player.deckId = aPlayer.deckId;
		player.localHostId = aHostId;
		return player;
	}

	public static structure.BattleRoomAudience ConvertProfileToBattleRoomAudience(structure.Profile aProfile)
	{
		structure.BattleRoomAudience audience = new structure.BattleRoomAudience();
		audience.profile = aProfile;
		return audience;
	}
}
