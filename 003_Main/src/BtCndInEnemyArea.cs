/*
 * Four behavior-tree conditions that count living players of one side standing inside lands owned
 * by one side, and succeed when the count reaches Count. The opposing side is always found with
 * GetGroupIdInverse of the AI's group; the classes differ only in which player group and which
 * land owner they test. Each player adds at most one to the count, and the friend variants include
 * the AI's own hero because nothing excludes it.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Unity.Linq;

/// <summary>
/// 相手エリア内にX人以上の相手がいるかの条件
/// </summary>
[TaskCategory("Cps/Enemy")]
[TaskName("相手エリア内X人以上相手？")]
[TaskDescription("相手エリア内にX人以上の相手がいる場合。")]
public class BtCndInEnemyAreaEnemiesCountMore : BtCndHasAiParamLink
{
	public SharedInt Count;

	public BtCndInEnemyAreaEnemiesCountMore()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		int inCount = 0;
		// The full land list is fetched once per update and rescanned for every player.
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
		{
			AcBattlePlayer p = AcBattlePlayerManager.BattlePlayerList[i];
			// Dead heroes (Hp 0 or below) and players outside the opposing group are skipped.
			if(p.HeroLink.Hp <= 0
			   || p.GroupId != (int)AcBattleUtility.GetGroupIdInverse(_groupId))
			{
				continue;
			}

			for(int j = 0; j < lands.Count; j++)
			{
				AcStageLand l = lands[j];
				if(l.GroupId != (int)AcBattleUtility.GetGroupIdInverse(_groupId))
				{
					continue;
				}
				if(l.IsIn(p.HeroLink))
				{
					inCount++;
					// Stopping at the first matching land means a player inside two opposing-owned
					// lands is counted once.
					break;
				}
			}
		}

		// Inclusive threshold: Count 2 with two enemies inside succeeds and with one fails; a
		// Count of 0 or less succeeds even when nobody is inside.
		if(inCount >= Count.Value)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}

/// <summary>
/// 相手エリア内にX人以上の味方がいるかの条件
/// </summary>
[TaskCategory("Cps/Friend")]
[TaskName("相手エリア内X人以上味方？")]
[TaskDescription("相手エリア内にX人以上の味方がいる場合。自分も含む。")]
public class BtCndInEnemyAreaFriendsCountMore : BtCndHasAiParamLink
{
	public SharedInt Count;

	public BtCndInEnemyAreaFriendsCountMore()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		int inCount = 0;
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
		{
			AcBattlePlayer p = AcBattlePlayerManager.BattlePlayerList[i];
			// Only living players of the AI's own group pass, so the AI's own hero is counted when
			// it stands in an opposing land.
			if(p.HeroLink.Hp <= 0
			   || p.GroupId != (int)_groupId)
			{
				continue;
			}

			for(int j = 0; j < lands.Count; j++)
			{
				AcStageLand l = lands[j];
				// Lands must belong to the opposing group here, which makes them the enemy area.
				if(l.GroupId != (int)AcBattleUtility.GetGroupIdInverse(_groupId))
				{
					continue;
				}
				if(l.IsIn(p.HeroLink))
				{
					inCount++;
					break;
				}
			}
		}

		if(inCount >= Count.Value)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}

/// <summary>
/// 味方エリア内にX人以上の相手がいるかの条件
/// </summary>
[TaskCategory("Cps/Enemy")]
[TaskName("味方エリア内X人以上相手？")]
[TaskDescription("味方エリア内にX人以上の相手がいる場合。")]
public class BtCndInFriendAreaEnemiesCountMore : BtCndHasAiParamLink
{
	public SharedInt Count;

	public BtCndInFriendAreaEnemiesCountMore()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		int inCount = 0;
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
		{
			AcBattlePlayer p = AcBattlePlayerManager.BattlePlayerList[i];
			if(p.HeroLink.Hp <= 0
			   || p.GroupId != (int)AcBattleUtility.GetGroupIdInverse(_groupId))
			{
				continue;
			}

			for(int j = 0; j < lands.Count; j++)
			{
				AcStageLand l = lands[j];
				// Enemy players are counted only inside lands owned by the AI's own group.
				if(l.GroupId != (int)_groupId)
				{
					continue;
				}
				if(l.IsIn(p.HeroLink))
				{
					inCount++;
					break;
				}
			}
		}

		if(inCount >= Count.Value)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}

/// <summary>
/// 味方エリア内にX人以上の味方がいるかの条件
/// </summary>
[TaskCategory("Cps/Friend")]
[TaskName("味方エリア内X人以上味方？")]
[TaskDescription("味方エリア内にX人以上の味方がいる場合。自分も含む。")]
public class BtCndInFriendAreaFriendsCountMore : BtCndHasAiParamLink
{
	public SharedInt Count;

	public BtCndInFriendAreaFriendsCountMore()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		int inCount = 0;
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
		{
			AcBattlePlayer p = AcBattlePlayerManager.BattlePlayerList[i];
			if(p.HeroLink.Hp <= 0
			   || p.GroupId != (int)_groupId)
			{
				continue;
			}

			for(int j = 0; j < lands.Count; j++)
			{
				AcStageLand l = lands[j];
				// Both the player and the land must belong to the AI's group.
				if(l.GroupId != (int)_groupId)
				{
					continue;
				}
				if(l.IsIn(p.HeroLink))
				{
					inCount++;
					break;
				}
			}
		}

		// Same inclusive threshold rule as the other three variants.
		if(inCount >= Count.Value)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
