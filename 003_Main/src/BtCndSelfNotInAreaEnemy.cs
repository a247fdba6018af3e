/*
 * Succeeds when AcBattleUtility.IsInArea, called with its last flag true, reports the hero
 * outside; the friend-area variant passes false instead.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("相手エリアの外にいる場合")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("相手エリアの外?")]
public class BtCndSelfNotInAreaEnemy : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		return AcBattleUtility.IsInArea(_hero, _groupId, true)
				? TaskStatus.Failure : TaskStatus.Success;
	}
}
