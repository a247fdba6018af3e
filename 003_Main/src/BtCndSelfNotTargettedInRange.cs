/*
 * Succeeds unless an alive player within Range of the hero, as found by
 * AcAIUtility.GetAlivePlayersInRangeNavMesh, belongs to the group opposite GroupId and has the
 * hero's Id as its target. The list and the NavMeshPath are created in OnAwake and passed to that
 * call on each update, so OnAwake must run before OnUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("XXm以内の相手に狙われていない?")]
[TaskDescription("XXm以内の相手にターゲットされていない場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Self")]
public class BtCndSelfNotTargettedInRange : BtCndHasAiParamLink
{
	public SharedInt GroupId;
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

		AcAIUtility.GetAlivePlayersInRangeNavMesh(_hero.trans.position, Range.Value, path, players);
		for(int i = 0;i < players.Count;++i)
		{
			var player = players[i];

			// Players of any other group are skipped, so GroupId names the side whose inverse,
			// taken through GetGroupIdInverse, is searched.
			if(player.GroupId != (int)AcBattleUtility.GetGroupIdInverse((EGroupId)GroupId.Value))
			{
				continue;
			}
			if(player.GetTargetBattleObjectId() == _hero.Id)
			{
				return TaskStatus.Failure;
			}
		}

		return TaskStatus.Success;
	}
}
