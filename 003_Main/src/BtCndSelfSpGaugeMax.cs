/*
 * Succeeds exactly when the battle player's IsSkillGagueMax returns true, and fails otherwise or
 * when _isValid fails; the not-max variant inverts only the gauge result.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("SPゲージが溜まっている場合")]
[TaskCategory("Cps/Self")]
[TaskName("SPゲージが最大?")]
public class BtCndSelfSpGaugeMax : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		return BattleAiParamLink.Value.BattleHeroControlLink.BattlePlayer.IsSkillGagueMax()
				? TaskStatus.Success : TaskStatus.Failure;
	}
}
