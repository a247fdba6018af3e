/*
 * Succeeds when a living opposing-group player who is currently attacked can be reached over the
 * NavMesh from the hero within Range. Opposing players are gathered into the reused list, and each
 * is skipped if IsPlayerAttacked is false or no path distance can be computed; the first one at or
 * inside Range ends the search.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに攻撃されている相手。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に攻撃されている相手がいる場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Enemy")]
[TaskName("周囲XXmに攻撃されている相手?")]
public class BtCndInRangeAttackedEnemy : BtCndHasAiParamLink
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
		
		// 相手プレイヤー取得
		AcAIUtility.GetAlivePlayersByGroupId(AcBattleUtility.GetGroupIdInverse(_groupId), players);
		for (int i = 0; i < players.Count; ++i) {
			AcBattlePlayer player = players[i];

			// 攻撃されていないプレイヤー?
			if (!AcAIUtility.IsPlayerAttacked(player)) continue;

			// A failed path lookup skips the player, so an attacked opponent that is close in a
			// straight line but unreachable never counts.
			float dist;
			// NavMesh経路が求められなかった
			if (!AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, player.HeroLink.trans.position, path, out dist, true)) continue;

			// 範囲内
			if (dist <= Range.Value) return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}

	#endregion Method
}
