/*
 * Behavior tree action that walks every land point and keeps lands whose GroupId equals the hero's
 * group and which have a NavMesh distance. It targets the one with the shortest path distance.
 * OnAwake allocates one NavMeshPath, and OnUpdate reuses it for every distance query.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          一番近くの味方拠点をターゲットする
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBaseFriend")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFriend_nearest.png")]
[TaskDescription("一番近くの味方拠点をターゲットする。(NavMesh変更済み)")]
[TaskName("味方拠点(近場)")]

public class BtActTargetBaseFriendNearest : BtActHasAiParam {

    /// <summary>
    /// Scratch path object shared by all TryGetDistanceByNavMesh calls; it exists only after
    /// OnAwake, so OnUpdate relies on that call order.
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
            // A land for which TryGetDistanceByNavMesh returns false never becomes a candidate,
            // even if it is close in a straight line.
            if(land.GroupId == (int)_groupId && AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, land.trans.position, path, out distance)) { 
                // Strict less-than keeps the earlier land on a tie: path distances 12, 8, 8 select
                // the first land at 8.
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
