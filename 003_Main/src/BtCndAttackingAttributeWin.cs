/*
 * Same checks as the attribute-lose condition with the final result inverted: succeeds only while
 * attacking a valid player target with a different attribute where IsWinAttributeType(own, target)
 * returns true.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Unity.Linq;

/// <summary>
/// 攻撃中の対象が不利属性の場合条件
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskDescription("攻撃中の相手が不利属性の場合")]
[TaskName("攻撃中の対象に対し不利属性?")]
public class BtCndAttackingAttributeWin : BtCndHasAiParamLink
{
	public SharedInt GroupId;

	public BtCndAttackingAttributeWin()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		if(!BattleAiParamLink.Value.BattleHeroControlLink.Hero.IsAnyAttacking())
		{
			return TaskStatus.Failure;
		}
		AcBattleObject target = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)GroupId.Value, true);
		if(target == null)
		{
			return TaskStatus.Failure;
		}
		// The target object's Id is used as a user id to find its battle player, whose equipment
		// attribute is needed; no player means Failure.
		AcBattlePlayer targetPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(target.Id);
		if(targetPlayer == null)
		{
			return TaskStatus.Failure;
		}
		EAttributeType attr = BattleAiParamLink.Value.BattleHeroControlLink.BattlePlayer.GetCurrentEquipAttribute();
		EAttributeType targetAttr = targetPlayer.GetCurrentEquipAttribute();
		// A tie in attribute never reaches IsWinAttributeType, so it fails here.
		if(attr == targetAttr)
		{
			return TaskStatus.Failure;
		}
		return AcGameUtility.IsWinAttributeType(attr, targetAttr) ? TaskStatus.Success : TaskStatus.Failure;
	}
}
