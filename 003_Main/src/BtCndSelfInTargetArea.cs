/*
 * Behavior tree condition that succeeds only when the current target passes
 * AcBattleUtility.CheckTarget as a land, with EGroupId.None and its last flag false, is an
 * AcStageLand, and that land's IsIn reports the controlled hero inside it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ターゲットのエリア内にいる場合")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("対象のエリア内?")]
public class BtCndSelfInTargetArea : BtCndHasAiParamLink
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
		// The as cast fails, and so does the task, when CheckTarget returns a land-typed object
		// that is not an AcStageLand.
		var land = battleObj as AcStageLand;
		if(land == null)
		{
			return TaskStatus.Failure;
		}

		if(!land.IsIn(BattleAiParamLink.Value.BattleHeroControlLink.Hero))
		{
			return TaskStatus.Failure;
		}

		return TaskStatus.Success;
	}
}
