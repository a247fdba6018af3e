/*
 * Behavior-tree action that counts the alive players outside the hero's group within a NavMesh
 * range of the hero's current target. When there is no target, it writes a zero count and fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;

[TaskCategory("Cps/Get")]
[TaskName("ターゲット半径XXm内の相手人数")]
[TaskDescription("ターゲットの半径XXm内にいる相手の人数を取得。(NavMesh変更済み)")]
public class BtActGetInRangeEnemiesCountOfTarget : BtActHasAiParam {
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
		
		// The range is measured from the target's position, not the hero's.
		AcAIUtility.GetAlivePlayersInRangeNavMesh(_targetObj.trans.position, Range.Value, path, players);
		
		int count = 0;
		for (int i = 0, n = players.Count; i < n; ++ i) {
			AcBattlePlayer player = players[i];
			// The hero is skipped even when it stands near the target.
			if (player.Id == _hero.Id) {
				continue; // 自分自身はカウントしない
			}
			// Every group other than the hero's is counted.
			if (player.GroupId != (int)_groupId) {
				++ count;
			}
		}
		Count.Value = count;
		
		return TaskStatus.Success;
	}
}
