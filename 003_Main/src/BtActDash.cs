/*
 * Behaviour-tree action that turns the hero's dash input on and succeeds, failing only when the
 * base-class _isValid check fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


[TaskCategory("Cps"), TaskName("ダッシュ"), TaskDescription("ダッシュする")]
public class BtActDash : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}

		BattleAiParamLink.Value.BattleHeroControlLink.SetIsInputDash(true);
		return TaskStatus.Success;
	}
}
