/*
 * Behavior-tree action that counts the alive players in the hero's group, other than the hero,
 * whose controller targets the same object as the hero. Objects are compared by id.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps/Get")]
[TaskName("同一ターゲットの味方人数")]
[TaskDescription("自分と同じターゲットをターゲットしている味方の人数を取得。")]
public class BtActGetSameTargetFriendsCount : BtActHasAiParam {
	public SharedInt Count;
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		if (_targetObj == null) {
			Count.Value = 0;
			return TaskStatus.Failure;
		}
		
		int count = 0;
		for (int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; ++ i) {
			AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[i];
			// This skips the hero, players without a linked controller, players with no target,
			// and players at 0 HP or below. The link and null checks must come first, because the
			// target id is read afterwards.
			if ((player.Id == _hero.Id) || !player.IsHeroControllerLinked() || (player.HeroControlLink.TargetObj == null) || (player.HeroLink.Hp <= 0)) {
				continue;
			}
			
			if ((player.GroupId == (int)_groupId) && (_targetObj.Id == player.HeroControlLink.TargetObj.Id)) {
				++ count;
			}
		}
		Count.Value = count;
		return TaskStatus.Success;
	}
}
