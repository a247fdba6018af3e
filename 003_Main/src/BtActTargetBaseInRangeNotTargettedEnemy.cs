/*
 * Behavior tree action that collects lands within Range by NavMesh distance and picks an
 * opposing-group land that no living teammate currently targets. It takes the first such land in
 * list order, not the nearest. The lands list and the NavMeshPath are allocated once in OnAwake
 * and refilled on every update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内の味方が誰も向かっていない相手拠点をターゲットする。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBaseEnemy")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseEnemy.png")]
[TaskDescription("XXm以内の味方が誰も向かっていない相手拠点をターゲットする。(NavMesh変更済み)")]
[TaskName("相手拠点(向かっていない)")]

public class BtActTargetBaseInRangeNotTargettedEnemy : BtActHasAiParam {

    public SharedFloat Range;

    /// <summary>
    /// Reusable buffer filled by GetLandsInRangeNavMesh; its order decides which land wins.
    /// </summary>
    private List<AcStageLand> lands;
    private UnityEngine.AI.NavMeshPath path;

    public override void OnAwake() {
        lands = new List<AcStageLand>();
        path = new UnityEngine.AI.NavMeshPath();
    }
	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
        // The query writes its results into lands, so that buffer must exist before this call.
        AcAIUtility.GetLandsInRangeNavMesh(_hero.trans.position, Range.Value, path, lands);

        for(int i=0; i<lands.Count; i++) {
            AcStageLand land = lands[i];
            // Only lands owned by the inverse of the hero's group count as enemy lands here.
            if(land.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId)) {
                bool isTargetted = false;
                for(int j=0; j<AcBattlePlayerManager.BattlePlayerList.Count; j++) {
                    AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[j];
                    // A teammate blocks a land only while its hero has Hp above zero and its
                    // target id equals the land's Id; no entry in the list is excluded, so a
                    // player of this hero in the list that already targets the land also blocks
                    // it.
                    if(player.HeroLink.Hp > 0 && player.GroupId == (int)_groupId && player.GetTargetBattleObjectId() == land.Id) {
                        isTargetted = true;
                        break;
                    }
                }

                // Returns at the first unclaimed enemy land, so later lands in the buffer are
                // never examined.
                if(!isTargetted) {
                    _setTarget(land);
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
	}

}
