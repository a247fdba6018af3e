/*
 * Succeeds only when the current target passes CheckTarget as a land and is an AcStageLand whose
 * IsIn does not contain the hero. A missing target, a non-land target or a non-AcStageLand result
 * also fails, so this is not the plain negation of the in-target-area check.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ターゲットのエリア内にいない場合")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("対象のエリアの外?")]
public class BtCndSelfNotInTargetArea : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		var battleObj = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.None, false);
		if(battleObj == null)
		{
			return TaskStatus.Failure;
		}
		var land = battleObj as AcStageLand;
		if(land == null)
		{
			return TaskStatus.Failure;
		}

		if(land.IsIn(BattleAiParamLink.Value.BattleHeroControlLink.Hero))
		{
			return TaskStatus.Failure;
		}

		return TaskStatus.Success;
	}
}
