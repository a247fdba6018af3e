/*
 * Behavior-tree action that counts the alive players of the hero's group within a NavMesh range of
 * the hero's target. When no target is set, it writes zero and fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;

[TaskCategory("Cps/Get")]
[TaskName("ターゲット半径XXm内の味方人数")]
[TaskDescription("ターゲットの半径XXm内にいる味方の人数を取得。(自分も含む)")]
public class BtActGetInRangeFriendsCountOfTarget : BtActHasAiParam {
	public SharedFloat Range;
	
	public SharedInt Count;
	
	List<AcBattlePlayer> players;
	UnityEngine.AI.NavMeshPath path;
	public override void OnAwake( )
	{
		players = new List<AcBattlePlayer>();
		path = new UnityEngine.AI.NavMeshPath();
	}
	
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		if (_targetObj == null) {
			Count.Value = 0;
			return TaskStatus.Failure;
		}
		
		AcAIUtility.GetAlivePlayersInRangeNavMesh(_targetObj.trans.position, Range.Value, path, players);
		
		int count = 0;
		// Unlike the other range counters, this one does not skip the hero, so the hero counts
		// when it is within range of the target.
		for (int i = 0, n = players.Count; i < n; ++ i) {
			AcBattlePlayer player = players[i];
			if (player.GroupId == (int)_groupId) {
				++ count;
			}
		}
		Count.Value = count;
		
		return TaskStatus.Success;
	}
}
