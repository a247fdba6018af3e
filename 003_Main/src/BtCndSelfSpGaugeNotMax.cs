/*
 * Succeeds when the battle player's IsSkillGagueMax returns false; it still fails when _isValid
 * fails, so it is not the exact inverse of the max-gauge check.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("SPゲージが最大じゃない?")]
[TaskDescription("SPゲージが溜まっていない場合")]
[TaskCategory("Cps/Self")]
public class BtCndSelfSpGaugeNotMax : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		return BattleAiParamLink.Value.BattleHeroControlLink.BattlePlayer.IsSkillGagueMax()
				? TaskStatus.Failure : TaskStatus.Success;
	}
}
