/*
 * Behavior-tree action that clears the controller's target by passing a zero destination, no
 * target and no dash. It fails only when the AI parameter link or its value is missing.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityTransform;

[TaskCategory("Cps")]
public class BtActIdle : Action {
	public SharedBtVarBattleAiParam BattleAiParamLink;
	
	public override TaskStatus OnUpdate()
	{
		if (BattleAiParamLink == null) {
			return TaskStatus.Failure;
		}
		var aiParam = BattleAiParamLink.Value;
		if (aiParam == null) {
			return TaskStatus.Failure;
		}

		aiParam.BattleHeroControlLink.SetTarget(UnityEngine.Vector3.zero, null, false);
		return TaskStatus.Success;
	}
	
	public override void OnReset()
	{
		BattleAiParamLink = null;
	}
}
