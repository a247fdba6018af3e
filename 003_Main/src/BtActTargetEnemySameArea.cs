/*
 * Behavior tree action that targets the enemy closest to the hero among enemies inside any area
 * the hero has currently entered. It fetches the opposing team and the hero's entered areas, and
 * fails early if either is null or empty. It then tests each linked enemy against each area and
 * keeps the one with the smallest horizontal squared distance. It does not use the NavMesh.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          同じエリアにいる相手をターゲットする
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/Target")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetEnemy.png")]
[TaskDescription("同じエリアにいる相手をターゲットする")]
[TaskName("相手(同じエリア)")]

public class BtActTargetEnemySameArea : BtActHasAiParam {


    public override TaskStatus OnUpdate() {
        if (!_isValid()) {
            return TaskStatus.Failure;
        }

        // 敵全員いない場合
        var enemies = AcBattlePlayerManager.GetTeamMemberList(
            AcBattleUtility.GetGroupIdInverse(_groupId), true);
        // Fails here so that the loop below never runs against a null or empty enemy list.
        if (LcUtility.IsNullOrEmpty(enemies)) {
            return TaskStatus.Failure;
        }

        // 現在いるエリアのリストがない
        var lands = AcBattleController.GetEnteredBattleObjectArea(_hero);
        // Fails when the hero is inside no area, because no enemy could then share one.
        if (LcUtility.IsNullOrEmptyList(lands)) {
            return TaskStatus.Failure;
        }

        // 2人以上いるエリアからターゲットを選ぶ
        Vector3 heroPos = _hero.trans.position;
        AcBattleObject target = null;
        // distMin holds a squared distance, so it is compared only with sqrMagnitude values and no
        // square root is taken.
        float distMin = float.MaxValue;
        for (int i = 0; i < lands.Count; i++) {
            var land = lands[i];
            
            // 相手が同じエリアにいるか
            for (int j = 0; j < enemies.Count; j++) {
                var enemy = enemies[j];
                
                // 向こうが破壊されてたらスルーする。
                if (!enemy.IsHeroControllerLinked()) {
                    // Unlinked enemies are skipped before HeroLink is touched for the area test or
                    // the position.
                    continue;
                }

                // UnityException: get_enteredBattleObjectArea can only be called from the main thread. とか出るので。入っているリストを使うように変更
                if (!land.IsIn(enemy.HeroLink)) {
                    // Membership is checked through the area's IsIn on the enemy hero, not through
                    // the enemy's own list of entered areas.
                    continue;
                }
                
                Vector3 d = heroPos - enemy.HeroLink.trans.position;
                // Zeroing y measures distance on the ground plane only: an offset of (3, 5, 4)
                // becomes (3, 0, 4), with sqrMagnitude 25.
                d.y = 0;
                // Strict less-than keeps the first enemy found on ties; an enemy inside two shared
                // areas is simply measured twice with the same result.
                if (d.sqrMagnitude < distMin) {
                    distMin = d.sqrMagnitude;
                    target = enemy.HeroLink;       
                }
            }
        }

        // Null here means no linked enemy was inside any area the hero has entered.
        if (target == null) {
            return TaskStatus.Failure;
        }

        _setTarget(target);
        return TaskStatus.Success;
    }

}
