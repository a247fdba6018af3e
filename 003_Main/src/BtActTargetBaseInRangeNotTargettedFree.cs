/*
 * Behavior tree action that gathers lands within Range by NavMesh distance and targets the first
 * neutral land that no living teammate is heading to. OnAwake allocates the lands buffer and the
 * NavMeshPath once, and each update refills and scans them. It fails when the base check fails or
 * every neutral land in range is claimed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内の味方が誰も向かっていない空白拠点をターゲットする。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBaseFree")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFree.png")]
[TaskDescription("XXm以内の味方が誰も向かっていない空白拠点をターゲットする。(NavMesh変更済み)")]
[TaskName("空白拠点(向かっていない)")]

public class BtActTargetBaseInRangeNotTargettedFree : BtActHasAiParam {

    public SharedFloat Range;

    /// <summary>
    /// Reused result buffer for the range query; the first qualifying entry in its order is chosen.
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
            // Neutral lands are those whose GroupId equals EGroupId.NEUTRAL, regardless of the
            // hero's own group.
            if(land.GroupId == (int)EGroupId.NEUTRAL) {
                bool isTargetted = false;
                for(int j=0; j<AcBattlePlayerManager.BattlePlayerList.Count; j++) {
                    AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[j];
                    // A teammate in the same group with Hp above zero whose target id equals this
                    // land's Id marks it as taken. Dead teammates never block a land.
                    if(player.HeroLink.Hp > 0 && player.GroupId == (int)_groupId && player.GetTargetBattleObjectId() == land.Id) {
                        isTargetted = true;
                        break;
                    }
                }

                // The first neutral land with no living claimant wins and ends the scan; the
                // result is not sorted by distance.
                if(!isTargetted) {
                    _setTarget(land);
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
	}

}
