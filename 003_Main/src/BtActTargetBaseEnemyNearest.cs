/*
 * Scans every land point and keeps those held by the inverse of the agent's group that have a
 * NavMesh distance. It targets the one with the shortest NavMesh distance. A single NavMeshPath
 * made in OnAwake is reused for every query.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

[TaskDescription ("一番近くの相手拠点をターゲットする。(NavMesh変更済み)")]
[TaskCategory ("Cps/TargetBaseEnemy")]
[TaskName("相手拠点(近場)")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseEnemy_nearest.png")]
public class BtActTargetBaseEnemyNearest : BtActHasAiParam
{
	NavMeshPath path;

	override public void OnAwake ()
	{
		path = new NavMeshPath ();
	}

	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		var list = AcBattleController.StageManager.GetLandPointList ();
		AcStageLand target = null;
		// Starts at float.MaxValue, so the first reachable land with a finite distance replaces
		// it.
		float nearest = float.MaxValue;
		float distance;
		for (int i = 0; i < list.Count; ++i)
		{
			var land = list [i];
			if (land.GroupId != (int)AcBattleUtility.GetGroupIdInverse (_groupId)) {
				continue;
			}
			// Lands with no NavMesh distance are skipped rather than counted as far away.
			if (AcAIUtility.TryGetDistanceByNavMesh (_hero.trans.position, land.trans.position, path, out distance, true) == false)
			{
				continue;
			}
			// The strict comparison keeps the earlier land on ties: distances 30, 20, 20 select
			// the second entry.
			if (distance < nearest)
			{
				target = land;
				nearest = distance;
			}
		}
		if (target != null) {
			_setTarget (target);
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}
}
