/*
 * Succeeds when another living player of the hero's group, _groupId, is within NavMesh Range of
 * the hero. The helper fills the reused list around the hero, the hero's own entry is skipped by
 * Id, and the first remaining same-group player ends the scan.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに味方
/// </summary>
[TaskDescription("XXm以内に味方がいる場合")]
[TaskCategory("Cps/Friend")]
[TaskName("周囲XXmに味方?")]
public class BtCndInRangeFriend : BtCndHasAiParamLink
{
	#region Field

	/// <summary>
	/// 範囲
	/// </summary>
	public SharedFloat Range;

	List<AcBattlePlayer> players;
	UnityEngine.AI.NavMeshPath path;

	#endregion Field

	#region Method

	public override void OnAwake()
	{
		players = new List<AcBattlePlayer>();
		path = new UnityEngine.AI.NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		// 値が無効?
		if (!_isValid()) return TaskStatus.Failure;

		// 指定エリア内全プレイヤー取得
		AcAIUtility.GetAlivePlayersInRangeNavMesh(_hero.trans.position, Range.Value, path, players);

		for (int i=0; i<players.Count; ++i)
		{
			// Without the Id skip, the hero's own entry would satisfy the group test whenever it
			// is in the list.
			AcBattlePlayer player = players[i];
			// 自分?
			if (player.Id == _hero.Id)
			{
				continue;
			}
			// 自グループプレイヤー?
			if (player.GroupId == (int)_groupId)
			{
				return TaskStatus.Success;
			}
		}

		return TaskStatus.Failure;
	}

	#endregion Method
}
