/*
 * Behavior tree action that scans all battle players and targets the living opposing hero with the
 * shortest NavMesh path from this hero, with no range limit. A NavMeshPath allocated once in
 * OnAwake is reused by each distance query.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          一番近い相手をターゲットする。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/Target")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetEnemy_nearest.png")]
[TaskDescription("一番近い相手をターゲットする。(NavMesh変更済み)")]
[TaskName("相手(近場)")]

public class BtActTargetEnemyNearest : BtActHasAiParam {

    /// <summary>
    /// Scratch path reused by every TryGetDistanceByNavMesh call; it exists only after OnAwake.
    /// </summary>
    private UnityEngine.AI.NavMeshPath path;


	public override void OnAwake() {
        path = new UnityEngine.AI.NavMeshPath();
	}
	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		AcBattlePlayer player = null;
		float distMin = float.MaxValue;
		for(int i=0; i<AcBattlePlayerManager.BattlePlayerList.Count; i++) {
            AcBattlePlayer p = AcBattlePlayerManager.BattlePlayerList[i];
            // Only players in the inverse of the hero's group with Hp above zero are measured, so
            // allies and dead enemies are skipped.
            if(p.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId) && p.HeroLink.Hp > 0) {
                float distance;
                // Enemies for which TryGetDistanceByNavMesh returns false are never chosen, even
                // when they are close in a straight line.
                if(AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, p.HeroLink.trans.position, path, out distance)) { 
                    // Strict less-than keeps the earlier player in BattlePlayerList on a tie; for
                    // example, paths of 6, 4 and 4 pick the first 4.
                    if(distance < distMin) {
                        player = p;
                        distMin = distance;
                    }
                }
            }
        }
		if(player != null) {
			_setTarget(player.HeroLink);
			return TaskStatus.Success;
		}
        return TaskStatus.Failure;
    }

}
