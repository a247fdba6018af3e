/*
 * Action that turns the hero's dash input off and succeeds, undoing the dash actions; it fails
 * only when _isValid fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


[TaskDescription("ダッシュを解除する"), TaskCategory("Cps"), TaskName("ダッシュ終了")]
public class BtActEndDash : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}

		BattleAiParamLink.Value.BattleHeroControlLink.SetIsInputDash(false);
		return TaskStatus.Success;
	}
}
