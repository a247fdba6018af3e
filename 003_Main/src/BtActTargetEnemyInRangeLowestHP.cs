/*
 * Behavior tree action that targets the enemy with the lowest Hp among living opposing players
 * whose NavMesh path distance is within Range. Equal Hp is broken by the shorter distance. OnAwake
 * allocates a player buffer and a NavMeshPath that every update reuses. It fails when the base
 * check fails or no player qualifies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          半径XXm以内のHPが一番低い相手をターゲットする。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/Target")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetSomething.png")]
[TaskDescription("半径XXm以内のHPが一番低い相手をターゲットする。(NavMesh変更済み)")]
[TaskName("相手(XXm以内HP低い)")]

public class BtActTargetEnemyInRangeLowestHP : BtActHasAiParam {

    public SharedFloat Range;

    /// <summary>
    /// Reused buffer refilled with living players of the opposing group on each tick.
    /// </summary>
    private List<AcBattlePlayer> players;
    private UnityEngine.AI.NavMeshPath path;

    public override void OnAwake() {
        players = new List<AcBattlePlayer>();
        path = new UnityEngine.AI.NavMeshPath();
    }
	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
        AcAIUtility.GetAlivePlayersByGroupId(AcBattleUtility.GetGroupIdInverse(_groupId), players);

        AcBattlePlayer target = null;
        // Both minimums start at float.MaxValue so the first player in range always becomes the
        // target.
        float hpMin = float.MaxValue;
        float distanceMin = float.MaxValue;
        for(int i=0; i<players.Count; i++) {
            AcBattlePlayer player = players[i];
            // Players whose hero controller is not linked are skipped before HeroLink is used for
            // position or Hp.
            if(!player.IsHeroControllerLinked()) {
                continue;
            }
            float distance;
            if(AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, player.HeroLink.trans.position, path, out distance)) { 
                // The range test is inclusive on path distance; players beyond it or without a
                // NavMesh distance never compete on Hp.
                if(distance > Range.Value) {
                    continue;
                }
                // Hp is compared first and distance only on equal Hp. Hp 30 at 9m, Hp 30 at 4m and
                // Hp 50 at 1m select the Hp 30 player at 4m.
                if(player.HeroLink.Hp < hpMin || (player.HeroLink.Hp == hpMin && distance < distanceMin)) {
                    hpMin = player.HeroLink.Hp;
                    target = player;
                    distanceMin = distance;
                }
            }
        }

        if(target != null) {
            _setTarget(target.HeroLink);
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
