/*
 * Behavior tree action that targets the land point with the shortest NavMesh path from the hero,
 * whatever group owns it. One NavMeshPath allocated in OnAwake is reused for every distance query
 * in OnUpdate. It fails when the base check fails or no land has a NavMesh distance.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          一番近くの拠点をターゲットする
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBase")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBase_nearest.png")]
[TaskDescription("一番近くの拠点をターゲットする。(NavMesh変更済み)")]
[TaskName("拠点(近場)")]

public class BtActTargetBaseNearest : BtActHasAiParam {

    /// <summary>
    /// Scratch path reused by every TryGetDistanceByNavMesh call; it is only set after OnAwake.
    /// </summary>
    private UnityEngine.AI.NavMeshPath path;


	public override void OnAwake() {
        path = new UnityEngine.AI.NavMeshPath();
	}
	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		List<AcStageLand> landList = AcBattleController.StageManager.GetLandPointList();
		AcStageLand targetLand = null;
		float distMin = float.MaxValue;
		for(int i=0; i<landList.Count; i++) {
			AcStageLand land = landList[i];
            float distance;
            // Unlike the friendly-only variant, there is no GroupId filter, so enemy and neutral
            // lands compete as well; lands with no NavMesh distance are skipped.
            if(AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, land.trans.position, path, out distance)) { 
                // Strict less-than keeps the first land reached on equal distances, and
                // float.MaxValue as the start lets any measured distance replace it.
                if(distance < distMin) {
                    targetLand = land;
                    distMin = distance;
                }
            }
        }
		if(targetLand != null) {
			_setTarget(targetLand);
			return TaskStatus.Success;
		}
        return TaskStatus.Failure;
    }

}
