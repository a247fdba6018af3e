/*
 * Behavior tree action that targets the opposing team member at 1-based position No in the local
 * team list. It fails when that slot does not exist or that hero has no Hp left, and it does not
 * fall back to another member.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          相手XXをターゲットする。(ローカルプレイヤーリスト順番。端末ごとに順番が異なる可能性があるかも)
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/Target")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetSomething.png")]
[TaskDescription("相手XXをターゲットする。(ローカルプレイヤーリスト順番。端末ごとに順番が異なる可能性があるかも)")]
[TaskName("相手(XX)")]

public class BtActTargetEnemy : BtActHasAiParam {

    /// <summary>
    /// 1-based slot number into the opposing team list; 0 or any value above the list size makes
    /// the task fail.
    /// </summary>
    public SharedInt No;


	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		// The enemy group is taken from _hero.GroupId here rather than from _groupId as in the
		// sibling tasks.
		List<AcBattlePlayer> enemies = AcBattlePlayerManager.GetTeamMemberList(AcBattleUtility.GetGroupIdInverse((EGroupId)_hero.GroupId), false);
		if(enemies.Count > 0) {
            // No = 1 gives index 0 and No = 3 gives index 2; No = 0 gives -1, which the bounds
            // test rejects.
            int index = No.Value - 1;
            if(index >= 0 && index < enemies.Count && enemies[index].HeroLink.Hp > 0) {
                _setTarget(enemies[index].HeroLink);
			    return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}

}
