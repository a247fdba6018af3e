/*
 * Behavior-tree action that writes the hero's NavMesh path distance to its current target into a
 * shared float. It succeeds only when a target exists and the distance helper returns a result;
 * otherwise it writes 0 and fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps/Get")]
[TaskName("距離")]
[TaskDescription("ターゲットまでの距離を取得。(NavMesh変更済み)")]
public class BtActGetDistanceToTarget : BtActHasAiParam {
	public SharedFloat DistanceToTarget;
	/// <summary>
	/// Path buffer created once in OnAwake and reused by every distance query.
	/// </summary>
	UnityEngine.AI.NavMeshPath path;
	public override void OnAwake( )
	{
		path = new UnityEngine.AI.NavMeshPath();
	}
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		float distance;
		if (_targetObj != null && AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, _targetObj.trans.position, path, out distance, true)) {
			DistanceToTarget.Value = distance;
			return TaskStatus.Success;
		} else {
			DistanceToTarget.Value = 0;
			return TaskStatus.Failure;
		}
	}
}
