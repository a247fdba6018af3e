/*
 * Succeeds when the hero's TargetObj is of type PLAYER, resolves through AcBattlePlayerManager by
 * its Id, and that player's HeroLink reports IsAnyAttacking.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("対象が攻撃中?")]
[TaskDescription("ターゲットが攻撃中の場合(通常・ダッシュ・スキル・スペシャル全部)はTrue、それ以外はFalse。")]
[TaskCategory("Cps/TargetCharactor")]
public class BtCndTargetIsAttacking : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		var battleObj = BattleAiParamLink.Value.BattleHeroControlLink.TargetObj;
		// The type is checked directly here rather than through CheckTarget, so no group filter
		// applies and a player target of either side qualifies.
		if(battleObj == null || battleObj.Type != battle.TARGET_TYPE.PLAYER)
		{
			return TaskStatus.Failure;
		}

		var target = AcBattlePlayerManager.GetBattlePlayerByUserId(battleObj.Id);
		if(target == null)
		{
			return TaskStatus.Failure;
		}

		return target.HeroLink.IsAnyAttacking() ? TaskStatus.Success : TaskStatus.Failure;
	}
}
