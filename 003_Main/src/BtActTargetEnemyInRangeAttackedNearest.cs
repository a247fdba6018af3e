/*
 * Behavior tree action that targets the nearest enemy who is being attacked, as judged by
 * AcAIUtility.IsPlayerAttacked, within Range of NavMesh path distance. OnAwake allocates a
 * reusable player buffer and a NavMeshPath. Each update fills the buffer with living members of
 * the opposing group, filters them and keeps the closest. It fails when the base check fails or no
 * one qualifies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内に攻撃されている相手をターゲットする。複数の場合は一番近い相手。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/Target")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetSomething.png")]
[TaskDescription("XXm以内に攻撃されている相手をターゲットする。複数の場合は一番近い相手。(NavMesh変更済み)")]
[TaskName("相手(XXm以内攻撃されている)")]

public class BtActTargetEnemyInRangeAttackedNearest : BtActHasAiParam {
    public SharedFloat Range;

    /// <summary>
    /// Reused buffer that GetAlivePlayersByGroupId fills with living players of the opposing group.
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
            // Players not flagged by IsPlayerAttacked are dropped before any NavMesh query is
            // made.
            if(!AcAIUtility.IsPlayerAttacked(player)) {
                continue;
            }
            float distance;
            if(AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, player.HeroLink.trans.position, path, out distance)) { 
                // The range test is on path distance and is inclusive: with Range 10, a path of
                // exactly 10 still counts.
                if(distance > Range.Value) {
                    continue;
                }
                // With Range 10 and attacked enemies at 12, 7 and 5, the 12 is skipped and the 5
                // wins; equal distances keep the earlier player.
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
