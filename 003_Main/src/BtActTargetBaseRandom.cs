/*
 * Behavior tree action that picks one land uniformly at random from all land points and targets
 * it, failing when the base check fails or the list is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          拠点をランダムでターゲットする。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBase")]
[TaskDescription("拠点をランダムでターゲットする。")]
[TaskName("拠点(ランダム)")]

public class BtActTargetBaseRandom : BtActHasAiParam {


	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
		// The empty check is required because Random.Range would return 0, and indexing an empty
		// list would throw.
		if(lands.Count > 0) {
			// The integer overload of Random.Range excludes its maximum, so a list of 4 lands
			// yields indices 0 to 3.
			AcStageLand targetLand = lands[UnityEngine.Random.Range(0, lands.Count)];
			_setTarget(targetLand);
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
    }

}
