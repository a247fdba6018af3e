/*
 * Behavior-tree action that enables the hero-action long press only when the hero is idle, moving,
 * dashing, attacking or already in a hero action. In any other state it fails and changes nothing.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps")]
[TaskName("長押し開始")]
[TaskDescription("長押し（ヒーロアクション）を開始する。長押しに反応できない状態はFAILURE。")]
public class BtActLongPressStart : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		if (!_hero.IsIdle() && !_hero.IsMoving() && !_hero.IsDashing() && !_hero.IsAttacking() && !_hero.IsHeroAction()) {
			return TaskStatus.Failure;
		}
		
		_heroControl.IsHeroActionEnabled = true;
		return TaskStatus.Success;
	}
}
