/*
 * Behavior-tree action that turns the hero to face its current target on the horizontal plane. It
 * fails only when the hero is in none of the states that allow turning, and succeeds without
 * acting when there is no target.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps")]
[TaskName("現在のターゲットを向く（長押し中）")]
[TaskDescription("長押ししている間、現在のターゲットを向く。ターゲットがない時は何もしないでSUCCESS。長押しに反応できない状態はFAILURE。(ターゲットを指定するとそっちを向くので必要ないかも？)")]
public class BtActLongPressLookAtCurrentTarget : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		if (_targetObj != null) {
			if (!_hero.IsIdle() && !_hero.IsMoving() && !_hero.IsDashing() && !_hero.IsAttacking() && !_hero.IsHeroAction()) {
				// 向きを変えることができない状態。
				return TaskStatus.Failure;
			}
			
			Vector3 dir = _targetObj.trans.position - _hero.trans.position;
			// Turning is skipped when the X and Z differences are both negligible, because no
			// usable heading exists then.
			if ((Mathf.Abs (dir.x) > float.Epsilon) || (Mathf.Abs (dir.z) > float.Epsilon)) {
				// Atan2(x, z) measures yaw from +Z toward +X, so a target straight along +X gives
				// 90 degrees.
				float rad = Mathf.Atan2(dir.x, dir.z);
				float deg = rad * Mathf.Rad2Deg;
				_hero.MoveRotation(deg);
			} else {
				// ターゲットが直上。何もしない
			}
		}
		
		return TaskStatus.Success;
	}
}
