/*
 * Succeeds when the current target passes AcBattleUtility.CheckTarget as a land with EGroupId.None
 * and its last flag false; unlike the target-area checks, it neither casts to AcStageLand nor
 * looks at the hero's position.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ターゲットが拠点の場合")]
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が拠点?")]
public class BtCndTargettingBase : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		var battleObj = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.None, false);
		return (battleObj != null) ? TaskStatus.Success : TaskStatus.Failure;
	}
}
