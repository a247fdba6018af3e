/*
 * Behavior-tree action that counts the alive players outside the hero's group within a NavMesh
 * range of the hero. It writes the count to a shared int.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;

[TaskCategory("Cps/Get")]
[TaskName("半径XXm内の相手人数")]
[TaskDescription("自分の半径XXm内にいる相手の人数を取得。(NavMesh変更済み)")]
public class BtActGetInRangeEnemiesCount : BtActHasAiParam {
	public SharedFloat Range;
	
	public SharedInt Count;
	
	/// <summary>
	/// The list and path buffer are allocated once and passed to the range helper on each update.
	/// </summary>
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
		
		AcAIUtility.GetAlivePlayersInRangeNavMesh(_hero.trans.position, Range.Value, path, players);
		
		int count = 0;
		for (int i = 0, n = players.Count; i < n; ++ i) {
			AcBattlePlayer player = players[i];
			if (player.Id == _hero.Id) {
				continue; // 自分自身はカウントしない
			}
			// Any group other than the hero's counts as opposing.
			if (player.GroupId != (int)_groupId) {
				++ count;
			}
		}
		Count.Value = count;
		
		return TaskStatus.Success;
	}
}
