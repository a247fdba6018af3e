/*
 * Succeeds when at least one land returned by AcAIUtility.GetLandsInRangeNavMesh within Range of
 * the target's position belongs to the hero's own _groupId. The list and the NavMeshPath are
 * created in OnAwake and passed to that call on each update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("対象からXXmに味方拠点?")]
[TaskDescription("ターゲットの周囲XXm以内に味方拠点がある場合")]
[TaskCategory("Cps/Target")]
public class BtCndTargettingAroundBaseFriend : BtCndHasAiParamLink
{
	public SharedFloat Range;

	List<AcStageLand> lands;
	NavMeshPath path;

	public override void OnAwake()
	{
		lands = new List<AcStageLand>();
		path  = new NavMeshPath();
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

		AcAIUtility.GetLandsInRangeNavMesh(_targetObj.trans.position, Range.Value, path, lands);
		for(int i = 0;i < lands.Count;++i)
		{
			var land = lands[i];

			// This compares against _groupId directly, where the enemy-base variant compares
			// against its inverse.
			if(land.GroupId != (int)_groupId)
			{
				continue;
			}
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}
}
