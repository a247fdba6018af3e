/*
 * Succeeds when the target passes CheckTarget as a player of GroupId, resolves to a battle player,
 * and has a different equipped attribute from the hero's player, and when
 * AcGameUtility.IsWinAttributeType does not report the hero's attribute as winning.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("自分が不利属性の場合")]
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象に対して不利属性?")]
public class BtCndTargetAttributeLose : BtCndHasAiParamLink
{
	public SharedInt GroupId;

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		var battleObj = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)GroupId.Value, true);
		if(battleObj == null)
		{
			return TaskStatus.Failure;
		}

		// The target's Id is passed as a user id to find its battle player, and a null result
		// fails.
		var target = AcBattlePlayerManager.GetBattlePlayerByUserId(battleObj.Id);
		if(target == null)
		{
			return TaskStatus.Failure;
		}

		var selfAttri   = BattleAiParamLink.Value.BattleHeroControlLink.BattlePlayer.GetCurrentEquipAttribute();
		var targetAttri = target.GetCurrentEquipAttribute();
		// Equal attributes fail before the win test, so a tie never counts as a loss.
		if(selfAttri == targetAttri)
		{
			return TaskStatus.Failure;
		}
		
		return AcGameUtility.IsWinAttributeType(selfAttri, targetAttri)
				? TaskStatus.Failure : TaskStatus.Success;
	}
}
