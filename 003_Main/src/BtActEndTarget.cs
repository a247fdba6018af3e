/*
 * Action that clears the current target by passing null to _setTarget, failing only when _isValid
 * fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ターゲットを解除する"), TaskCategory("Cps"), TaskName("ターゲット解除")]
public class BtActEndTarget : BtActHasAiParam {
	public override TaskStatus OnUpdate () {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}

		_setTarget(null);

		return TaskStatus.Success;
	}
}
