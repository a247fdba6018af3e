/*
 * Succeeds when AcAIUtility.GetAlivePlayersInRangeNavMesh reports no player of the opposing group
 * within Range of the hero. It fails on the first such player.
 */
using System.Collections.Generic;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

/// <summary>
/// XXm以内に相手がいない場合。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に相手がいない場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Enemy")]
[TaskName("周囲XXmに相手がいない?")]
public class BtCndNotInRangeEnemy : BtCndHasAiParamLink
{
	public SharedInt GroupId;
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
			// The opposing group comes from the GroupId shared variable, not from _groupId, so the
			// tree decides which side counts as the enemy.
			if (player.GroupId == (int)AcBattleUtility.GetGroupIdInverse((EGroupId)GroupId.Value))
			{
				return TaskStatus.Failure;
			}
		}
		return TaskStatus.Success;
	}
}
