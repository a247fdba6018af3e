/*
 * Two behavior-tree conditions that succeed when an opposing living player is within Range of base
 * 1 or base 2, with the base number fixed by the class. The base number becomes a land id through
 * BaseNoToLandId for the AI's group. Players near the land's position are gathered with
 * GetAlivePlayersInRangeNavMesh, using a NavMeshPath and a list allocated in OnAwake and reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Unity.Linq;

/// <summary>
/// 拠点①の周囲XXm以内に相手がいるかの条件
/// </summary>
[TaskCategory("Cps/Base")]
[TaskName("拠点1の周囲XXmに相手?")]
[TaskDescription("拠点①の周囲XXm以内に相手がいる場合。(NavMesh変更済み)")]
public class BtCndInRangeArea1stEnemy : BtCndHasAiParamLink
{
	/// <summary>
	/// 判定する半径
	/// </summary>
	public SharedFloat Range;

	private List<AcBattlePlayer> players;
	private NavMeshPath path;
	/// <summary>
	/// Fixed base number passed to BaseNoToLandId instead of a tree-assigned BaseNo.
	/// </summary>
	private int baseNo = 1 ;

	public BtCndInRangeArea1stEnemy()
	{
	}

	public override void OnAwake()
	{
		players = new List<AcBattlePlayer>();
		path = new NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, baseNo);
		if(landId == EStageLandId.E_STAGE_LAND_ID_Null)
		{
			return TaskStatus.Failure;
		}
		AcStageLand land = AcBattleController.GetLandPoint((int)landId);
		if(land != null)
		{
			// The helper fills players from the land's position and Range, reusing path for its
			// NavMesh queries.
			AcAIUtility.GetAlivePlayersInRangeNavMesh(land.trans.position, Range.Value, path, players);
			for(int i=0; i<players.Count; i++)
			{
				AcBattlePlayer target = players[i];
				// The first player of the opposing group returns Success; friendly players in
				// range are ignored.
				if(target.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId))
				{
					return TaskStatus.Success;
				}
			}
			// No player in range belonged to the opposing group.
			return TaskStatus.Failure;
		}
		else
		{
			// A land id with no land point on the controller also fails.
			return TaskStatus.Failure;
		}
	}
}

/// <summary>
/// 拠点②の周囲XXm以内に相手がいるかの条件
/// </summary>
[TaskCategory("Cps/Base")]
[TaskName("拠点2の周囲XXmに相手?")]
[TaskDescription("拠点②の周囲XXm以内に相手がいる場合。(NavMesh変更済み)")]
public class BtCndInRangeArea2ndEnemy : BtCndHasAiParamLink
{
	/// <summary>
	/// 判定する半径
	/// </summary>
	public SharedFloat Range;

	private List<AcBattlePlayer> players;
	private NavMeshPath path;
	private int baseNo = 2;

	public BtCndInRangeArea2ndEnemy()
	{
	}

	public override void OnAwake()
	{
		players = new List<AcBattlePlayer>();
		path = new NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, baseNo);
		if(landId == EStageLandId.E_STAGE_LAND_ID_Null)
		{
			return TaskStatus.Failure;
		}
		AcStageLand land = AcBattleController.GetLandPoint((int)landId);
		if(land != null)
		{
			// Same query as for base 1; only the land differs.
			AcAIUtility.GetAlivePlayersInRangeNavMesh(land.trans.position, Range.Value, path, players);
			for(int i=0; i<players.Count; i++)
			{
				AcBattlePlayer target = players[i];
				if(target.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId))
				{
					return TaskStatus.Success;
				}
			}
			return TaskStatus.Failure;
		}
		else
		{
			return TaskStatus.Failure;
		}
	}
}
