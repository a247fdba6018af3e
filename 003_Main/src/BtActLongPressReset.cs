/*
 * Behavior-tree action that cancels the hero-action long press. It sets the controller's AI
 * force-cancel flag first and then disables the action.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps")]
[TaskName("長押しリセット")]
[TaskDescription("長押し（ヒーロアクション）をリセットする。条件を満たしていてもヒーロアクションは発動しない。")]
public class BtActLongPressReset : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		_heroControl.IsHeroActionForceCancelForAI = true;
		_heroControl.IsHeroActionEnabled = false;
		return TaskStatus.Success;
	}
}
