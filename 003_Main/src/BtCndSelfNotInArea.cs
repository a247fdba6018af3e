/*
 * Succeeds only when AcBattleUtility.IsInArea, given the hero's _groupId, reports the hero outside
 * for both values of its last flag, false and then true; being inside either gives Failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("どちらのエリアにもいない場合")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("エリアの外?")]
public class BtCndSelfNotInArea : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		if(AcBattleUtility.IsInArea(_hero, _groupId, false))
		{
			return TaskStatus.Failure;
		}
		if(AcBattleUtility.IsInArea(_hero, _groupId, true))
		{
			return TaskStatus.Failure;
		}

		return TaskStatus.Success;
	}
}
