/*
 * Succeeds when the hero's HP as a percentage of MaxHp is at least LifeRatio; for example, Hp 30
 * of MaxHp 120 gives 25, so a LifeRatio of 25 succeeds and 26 fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("HPがXX%以上の場合")]
[TaskCategory("Cps/Self")]
[TaskName("HPがXX%以上?")]
public class BtCndSelfLifeGEqual : BtCndHasAiParamLink
{
	public SharedFloat LifeRatio;

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		// A MaxHp of zero or less fails here, before the ratio below would divide by it.
		if(BattleAiParamLink.Value.BattleHeroControlLink.Hero.MaxHp <= 0)
		{
			return TaskStatus.Failure;
		}
		var hp = (float)BattleAiParamLink.Value.BattleHeroControlLink.Hero.Hp / (float)BattleAiParamLink.Value.BattleHeroControlLink.Hero.MaxHp * 100f;
		if(hp < LifeRatio.Value)
		{
			return TaskStatus.Failure;
		}

		return TaskStatus.Success;
	}
}
