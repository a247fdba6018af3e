/*
 * Action that equips the attribute GetDisadvantageAttributeType returns for the target's current
 * attribute. It fails when CheckTarget returns null, no battle player matches the target's Id, or
 * IsRangeSlotNo rejects the slot found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ターゲットに対して有利な属性に変更する"), TaskCategory("Cps"), TaskName("属性変更(有利)")]
public class BtActEquipWin : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}

		AcBattleObject player = AcBattleUtility.CheckTarget(_targetObj, battle.TARGET_TYPE.PLAYER, _groupId, true);

		if(player == null) {
			return TaskStatus.Failure;
		}

		AcBattlePlayer battlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(player.Id);

		if(battlePlayer == null) {
			return TaskStatus.Failure;
		}

		// targetAtype holds this AI's own attribute and playerAtype the target's; disAtype is
		// derived from the target's.
		EAttributeType targetAtype = _battlePlayer.GetCurrentEquipAttribute();
		EAttributeType playerAtype = battlePlayer.GetCurrentEquipAttribute();

		// 不利属性を算出
		EAttributeType disAtype = AcGameUtility.GetDisadvantageAttributeType(playerAtype);

		// 現在所持している属性が不利属性と同じなら何もしない
		if(targetAtype == disAtype) {
			return TaskStatus.Success;
		}

		// 不利属性を持っているならその属性に変更
		int slotNo = _battlePlayer.GetAttributeSlotNo(disAtype);

		if(AcGameDefine.IsRangeSlotNo(slotNo)) {
			_equipCard(slotNo);
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}
}
