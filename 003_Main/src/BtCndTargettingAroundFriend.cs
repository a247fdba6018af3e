/*
 * Succeeds when an alive player other than the hero, returned by
 * AcAIUtility.GetAlivePlayersInRangeNavMesh within Range of the target's position, belongs to the
 * hero's _groupId. The list and the NavMeshPath are created in OnAwake and passed to that call on
 * each update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("対象からXXmに味方?")]
[TaskDescription("ターゲットの周囲XXm以内に味方がいる場合")]
[TaskCategory("Cps/Target")]
public class BtCndTargettingAroundFriend : BtCndHasAiParamLink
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

			// Without this skip, the hero would count as its own ally whenever it stands within
			// Range of the target.
			if(player.Id == _hero.Id)
			{
				continue;
			}
			if(player.GroupId != (int)_groupId)
			{
				continue;
			}
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}
}
