/*
 * Behavior tree action that gathers lands within Range by NavMesh distance and targets the first
 * land of the hero's own group that no living teammate currently targets. The lands buffer and the
 * NavMeshPath are created once in OnAwake and refilled on every tick. It fails when the base check
 * fails or every friendly land in range is claimed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内の味方が誰も向かっていない味方拠点をターゲットする。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBaseFriend")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFriend.png")]
[TaskDescription("XXm以内の味方が誰も向かっていない味方拠点をターゲットする。(NavMesh変更済み)")]
[TaskName("味方拠点(向かっていない)")]

public class BtActTargetBaseInRangeNotTargettedFriend : BtActHasAiParam {

    public SharedFloat Range;

    /// <summary>
    /// Reused result buffer for GetLandsInRangeNavMesh; selection follows its order.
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
        AcAIUtility.GetLandsInRangeNavMesh(_hero.trans.position, Range.Value, path, lands);

        for(int i=0; i<lands.Count; i++) {
            AcStageLand land = lands[i];
            // Friendly lands are those whose GroupId equals the hero's group id.
            if(land.GroupId == (int)_groupId) {
                bool isTargetted = false;
                for(int j=0; j<AcBattlePlayerManager.BattlePlayerList.Count; j++) {
                    AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[j];
                    // The claim test is the same as in the enemy and neutral variants: a
                    // same-group player with Hp above zero whose target id equals the land's Id.
                    if(player.HeroLink.Hp > 0 && player.GroupId == (int)_groupId && player.GetTargetBattleObjectId() == land.Id) {
                        isTargetted = true;
                        break;
                    }
                }

                // The first unclaimed friendly land is taken immediately. With three friendly
                // lands in range where the first is claimed, the second is chosen and the third is
                // never checked.
                if(!isTargetted) {
                    _setTarget(land);
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
	}

}
