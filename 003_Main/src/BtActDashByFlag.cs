/*
 * Action that sets the hero's dash input to the shared IsDash value, so one task can start or stop
 * dashing; it fails only when _isValid fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps"), TaskName("ダッシュ(変数)"), TaskDescription("指定した変数でダッシュするかを決める。")]
public class BtActDashByFlag : BtActHasAiParam {
	public SharedBool IsDash;
	
	public override TaskStatus OnUpdate () {
		if( !_isValid() ) {
			return TaskStatus.Failure;
		}

		BattleAiParamLink.Value.BattleHeroControlLink.SetIsInputDash(IsDash.Value);
		return TaskStatus.Success;
	}
}
