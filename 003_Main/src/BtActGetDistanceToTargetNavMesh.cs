/*
 * Behavior-tree action that measures the walking distance from the hero to its target along a
 * NavMesh path over all areas. It sums the lengths of the segments between consecutive path
 * corners.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps/Get")]
[TaskName("距離(NavMesh)")]
[TaskDescription("ターゲットまでのNavMeshの経路距離を取得。(デフォルトでNavMeshを使うようになったので破棄予定)")]
public class BtActGetDistanceToTargetNavMesh : BtActHasAiParam {
	public SharedFloat DistanceToTarget;
	UnityEngine.AI.NavMeshPath path;
	public override void OnAwake( )
	{
		path = new UnityEngine.AI.NavMeshPath();
	}
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		if (_targetObj == null) {
			DistanceToTarget.Value = 0;
			return TaskStatus.Failure;
		}
		
		// Only a complete path is accepted, so a partial or invalid path fails.
		if (UnityEngine.AI.NavMesh.CalculatePath(_hero.trans.position, _targetObj.trans.position, UnityEngine.AI.NavMesh.AllAreas, path) && path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete) {
			float distance = 0;
			// With n corners there are n-1 segments, so corners (0,0,0), (3,0,0) and (3,0,4) give
			// 3 + 4 = 7.
			for (int i = 0; i < path.corners.Length - 1; ++ i) {
				distance += (path.corners[i] - path.corners[i+1]).magnitude;
			}
			DistanceToTarget.Value = distance;
			return TaskStatus.Success;
			
		} else {
			return TaskStatus.Failure;
		}
	}
}
