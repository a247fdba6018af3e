/*
 * Succeeds when AcAIUtility.GetAlivePlayersInRangeNavMesh reports no other living player of the
 * hero's group within Range. It fails on the first such ally.
 */
using System.Collections.Generic;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using UnityEngine.AI;

/// <summary>
/// XXm以内に味方がいない場合。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に味方がいない場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Friend")]
[TaskName("周囲XXmに味方がいない?")]
public class BtCndNotInRangeFriend : BtCndHasAiParamLink
{
	public SharedFloat Range;
	private List<AcBattlePlayer> players;
	private NavMeshPath path;

	/// <summary>
	/// The player list and the NavMeshPath are created once and reused by each query in OnUpdate.
	/// </summary>
	public override void OnAwake()
	{
		players = new List<AcBattlePlayer>();
		path = new NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		AcAIUtility.GetAlivePlayersInRangeNavMesh(_hero.trans.position, Range.Value, path, players);
		for (int i = 0; i < players.Count; i++)
		{
			var player = players[i];
			// The hero's own entry is skipped by Id, so the hero never counts as its own ally.
			if (player.Id != _hero.Id && player.GroupId == (int)_groupId)
			{
				return TaskStatus.Failure;
			}
		}
		return TaskStatus.Success;
	}
}
