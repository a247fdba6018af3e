/*
 * Collects the land points held by the inverse of the agent's group into a list made once in
 * OnAwake, then targets one of them at random. An empty list fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using System.Collections.Generic;
using UnityEngine;
[TaskName("相手拠点(ランダム)")]
[TaskDescription ("相手拠点をランダムでターゲットする。")]
[TaskCategory ("Cps/TargetBaseEnemy")]
public class BtActTargetBaseEnemyRandom : BtActHasAiParam
{
	List<AcStageLand> lands;

	override public void OnAwake ()
	{
		lands = new List<AcStageLand> ();
	}

	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		AcAIUtility.GetLandsByGroupId (AcBattleUtility.GetGroupIdInverse (_groupId), lands);
		if (lands.Count > 0) {
			// Random.Range with int bounds excludes the upper bound, so a Count of 3 yields index
			// 0, 1 or 2.
			var land = lands [Random.Range (0, lands.Count)];
			_setTarget (land);
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
