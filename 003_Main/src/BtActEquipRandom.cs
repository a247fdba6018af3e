/*
 * Action that equips the slot returned by GetUsableCardSlotNoRandom with arguments 0,
 * float.MaxValue and false, and succeeds whenever _isValid passes.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ランダムで装備変更"), TaskCategory("Cps"), TaskName("属性変更(ランダム)")]
public class BtActEquipRandom : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}

		int slotNo = _battlePlayer.GetUsableCardSlotNoRandom(0, float.MaxValue, false);
		_equipCard(slotNo);

		return TaskStatus.Success;
	}
}
