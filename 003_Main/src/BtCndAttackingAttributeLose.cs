/*
 * Behavior-tree condition that succeeds only while the AI's hero is attacking a valid player
 * target whose current equipment attribute differs from its own and for which
 * IsWinAttributeType(own, target) returns false.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Unity.Linq;

/// <summary>
/// 攻撃中の対象が有利属性の場合条件
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskDescription("攻撃中の相手が有利属性の場合")]
[TaskName("攻撃中の対象に対し有利属性?")]
public class BtCndAttackingAttributeLose : BtCndHasAiParamLink
{
	public SharedInt GroupId;

	public BtCndAttackingAttributeLose()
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
		// CheckTarget filters the hero's current target as a player, using GroupId cast to
		// EGroupId; a null result means there is no usable target.
		AcBattleObject target = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)GroupId.Value, true);
		if(target == null)
		{
			return TaskStatus.Failure;
		}
		AcBattlePlayer targetPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(target.Id);
		if(targetPlayer == null)
		{
			return TaskStatus.Failure;
		}
		EAttributeType attr = BattleAiParamLink.Value.BattleHeroControlLink.BattlePlayer.GetCurrentEquipAttribute();
		EAttributeType targetAttr = targetPlayer.GetCurrentEquipAttribute();
		// Equal attributes fail before the table lookup, so Success requires two distinct
		// attributes.
		if(attr == targetAttr)
		{
			return TaskStatus.Failure;
		}
		return AcGameUtility.IsWinAttributeType(attr, targetAttr) ? TaskStatus.Failure : TaskStatus.Success;
	}
}
