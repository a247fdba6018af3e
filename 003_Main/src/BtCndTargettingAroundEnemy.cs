/*
 * Succeeds when at least one alive player returned by AcAIUtility.GetAlivePlayersInRangeNavMesh
 * within Range of the target's position belongs to the group opposite the hero's _groupId. The
 * list and the NavMeshPath are created in OnAwake and passed to that call on each update, so
 * OnAwake must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("対象からXXmに相手?")]
[TaskDescription("ターゲットの周囲XXm以内に相手がいる場合")]
[TaskCategory("Cps/Target")]
public class BtCndTargettingAroundEnemy : BtCndHasAiParamLink
{
	public SharedFloat Range;

	List<AcBattlePlayer> players;
	NavMeshPath path;

	public override void OnAwake()
	{
		players = new List<AcBattlePlayer>();
		path    = new NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		if(_targetObj == null)
		{
			return TaskStatus.Failure;
		}

		AcAIUtility.GetAlivePlayersInRangeNavMesh(_targetObj.trans.position, Range.Value, path, players);
		for(int i = 0;i < players.Count;++i)
		{
			var player = players[i];

			// Only players of the inverted group count, and the first match returns Success.
			if(player.GroupId != (int)AcBattleUtility.GetGroupIdInverse(_groupId))
			{
				continue;
			}
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}
}
