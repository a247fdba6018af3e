/*
 * Behavior-tree action that ends the hero-action long press by disabling it on the controller. It
 * succeeds whenever the AI parameter is valid.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps")]
[TaskName("長押し終了")]
[TaskDescription("長押し（ヒーロアクション）を終了する。条件を満たしている場合、ヒーロアクションを発動する。")]
public class BtActLongPressEnd : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		_heroControl.IsHeroActionEnabled = false;
		return TaskStatus.Success;
	}
}
