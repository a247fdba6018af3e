/*
 * Behavior tree action that targets the nearest enemy currently attacking, by IsAnyAttacking,
 * whose NavMesh path distance is within Range. OnAwake creates a reusable player buffer and a
 * NavMeshPath. Each tick refills the buffer with living members of the opposing group and keeps
 * the closest match. It fails when the base check fails or nobody matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内に攻撃している相手をターゲットする。複数の場合は一番近い相手。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/Target")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetSomething.png")]
[TaskDescription("XXm以内に攻撃している相手をターゲットする。複数の場合は一番近い相手。(NavMesh変更済み)")]
[TaskName("相手(XXm以内攻撃中)")]

public class BtActTargetEnemyInRangeAttackingNearest : BtActHasAiParam {
    public SharedFloat Range;

    /// <summary>
    /// Reused buffer refilled each tick by GetAlivePlayersByGroupId with living opposing players.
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
        float distMin = float.MaxValue;
        for(int i=0; i<players.Count; i++) {
            AcBattlePlayer player = players[i];
            // The attacking test runs before the path query, so non-attackers never cost a NavMesh
            // calculation.
            if(!player.IsAnyAttacking()) {
                continue;
            }
            float distance;
            if(AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, player.HeroLink.trans.position, path, out distance)) { 
                // A path exactly equal to Range passes; anything longer is discarded, along with
                // players that have no NavMesh distance.
                if(distance > Range.Value) {
                    continue;
                }
                // With Range 15 and attackers at 20, 9 and 11, the result is the attacker at 9;
                // equal distances keep the earlier one.
                if(distance < distMin) {
                    distMin = distance;
                    target = player;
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
