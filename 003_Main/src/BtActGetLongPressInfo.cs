/*
 * Behavior-tree action that copies the controller's hero-action state into shared variables. These
 * are whether the action is enabled, its local total elapsed time, and whether it has finished
 * charging.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps/Get")]
[TaskName("長押し情報を取得")]
[TaskDescription("長押し（ヒーロアクション）に関する情報を取得する。")]
public class BtActGetLongPressInfo : BtActHasAiParam {
	public SharedBool LongPressState;
	public SharedFloat LongPressTime;
	public SharedBool IsChargeComplete;

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		LongPressState.Value = _heroControl.IsHeroActionEnabled;
		LongPressTime.Value = _heroControl.HeroActionLocalTotalElapsedTime;
		IsChargeComplete.Value = _heroControl.IsHeroActionCharged;
		return TaskStatus.Success;
	}
}
