/*
 * Two behavior-tree conditions that succeed when at least one living player of a side lies within
 * Range and the forward angle AngleDegree of the AI's hero, as judged by IsInFrontRange. A player
 * list created in OnAwake is refilled by GetAlivePlayersByGroupId on each update. The enemy
 * variant takes the inverse of the hero's own GroupId, and the friend variant takes that group
 * itself minus the hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Unity.Linq;

/// <summary>
/// 自分の前方の一定の範囲以内に敵がいる場合の条件
/// </summary>
[TaskCategory("Cps/Enemy")]
[TaskName("前方YY度XXmに相手?")]
[TaskDescription("前方YY度のXXm以内に相手がいる場合")]
public class BtCndInFrontRangeEnemy : BtCndHasAiParamLink
{
	/// <summary>
	/// 判定する半径
	/// </summary>
	public SharedFloat Range;
	/// <summary>
	/// 判定する角度
	/// </summary>
	public SharedFloat AngleDegree;

	private List<AcBattlePlayer> players;

	public BtCndInFrontRangeEnemy()
	{
	}

	public override void OnAwake()
	{
		// Allocated once and reused on every update, so OnUpdate relies on OnAwake having run
		// first.
		players = new List<AcBattlePlayer>();
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		
		AcAIUtility.GetAlivePlayersByGroupId(AcBattleUtility.GetGroupIdInverse((EGroupId)_hero.GroupId), players);
		// An empty list fails early with the same result the loop would give.
		if(players.Count == 0)
		{
			return TaskStatus.Failure;
		}
		int inCount = 0;
		for(int i = 0; i < players.Count; i++)
		{
			AcBattlePlayer target = players[i];
			if(AcAIUtility.IsInFrontRange(_hero.trans, target.HeroLink.trans, Range.Value, AngleDegree.Value))
			{
				inCount++;
			}
		}
		// Only whether any player matched affects the result, not how many.
		if(inCount > 0)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}

/// <summary>
/// 自分の前方の一定の範囲以内に味方がいる場合の条件
/// </summary>
[TaskCategory("Cps/Friend")]
[TaskName("前方YY度XXmに味方?")]
[TaskDescription("前方YY度のXXm以内に味方がいる場合")]
public class BtCndInFrontRangeFriend : BtCndHasAiParamLink
{
	/// <summary>
	/// 判定する半径
	/// </summary>
	public SharedFloat Range;
	/// <summary>
	/// 判定する角度
	/// </summary>
	public SharedFloat AngleDegree;

	private List<AcBattlePlayer> players;

	public BtCndInFrontRangeFriend()
	{
	}

	public override void OnAwake()
	{
		players = new List<AcBattlePlayer>();
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		AcAIUtility.GetAlivePlayersByGroupId((EGroupId)_hero.GroupId, players);
		
		int inCount = 0;
		for(int i = 0; i < players.Count; i++)
		{
			AcBattlePlayer target = players[i];
			// Skip the AI's own hero, which appears in its own group's list.
			if(target.HeroLink == _hero)
			{
				continue;
			}
			if(AcAIUtility.IsInFrontRange(_hero.trans, target.HeroLink.trans, Range.Value, AngleDegree.Value))
			{
				inCount++;
			}
		}
		if(inCount > 0)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
