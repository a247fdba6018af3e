/*
 * Behavior tree action that scans all battle players for opposing, attacking, living heroes and
 * targets the one with the shortest NavMesh path from this hero. It has no range limit. A single
 * NavMeshPath created in OnAwake is reused for each distance query.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          一番近くの攻撃している相手をターゲットする。
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/Target")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetEnemy.png")]
[TaskDescription("一番近くの攻撃している相手をターゲットする。(NavMesh変更済み)")]
[TaskName("相手(近場で攻撃中)")]

public class BtActTargetEnemyAttackingNearest : BtActHasAiParam {

    /// <summary>
    /// Scratch path reused by every distance query; it is valid only after OnAwake.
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
            // An enemy must belong to the inverse group, report IsAnyAttacking and have Hp above
            // zero before any path distance is computed.
            if(p.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId) && p.IsAnyAttacking() && p.HeroLink.Hp > 0) {
                float distance;
                // Attackers with no NavMesh distance are ignored even if they are nearby.
                if(AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, p.HeroLink.trans.position, path, out distance)) { 
                    // Strict less-than keeps the earlier player in BattlePlayerList on equal
                    // distances.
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
