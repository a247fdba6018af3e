/*
 * Succeeds when AcBattleUtility.IsInArea, called with its last flag false, reports the hero
 * outside; the enemy-area variant passes true instead.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("味方エリアの外にいる場合")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("味方エリアの外?")]
public class BtCndSelfNotInAreaFriend : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		return AcBattleUtility.IsInArea(_hero, _groupId, false)
				? TaskStatus.Failure : TaskStatus.Success;
	}
}
