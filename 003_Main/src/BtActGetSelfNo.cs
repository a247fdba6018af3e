/*
 * Behavior-tree action that finds the hero's one-based position in its group's player list and
 * writes it to a shared int. It fails if the hero is not in the list.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;

[TaskCategory("Cps/Get")]
[TaskName("自分のチーム内番号")]
[TaskDescription("自分のチーム内番号(1/2/3)を取得。")]
public class BtActGetSelfNo : BtActHasAiParam {
	public SharedInt No;
	List<AcBattlePlayer> players;

	public override void OnAwake( )
	{
		players = new List<AcBattlePlayer>();
	}

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		AcAIUtility.GetPlayersByGroupId(_groupId, players);

		for (int i = 0, n = players.Count; i < n; ++ i) {
			if (players[i].Id == _hero.Id) {
				// Index 2 becomes number 3.
				No.Value = i + 1;
				return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}
}
