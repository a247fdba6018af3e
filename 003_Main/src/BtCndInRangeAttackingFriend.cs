/*
 * Succeeds when another living player of the hero's group who is in any attack can be reached over
 * the NavMesh within Range of the hero. Same-group players are gathered, and each is skipped when
 * it is not attacking, when its Id matches the hero's, or when no path distance can be found; the
 * first one within Range succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに攻撃している味方。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に攻撃している味方がいる場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Friend")]
[TaskName("周囲XXmに攻撃している味方?")]
public class BtCndInRangeAttackingFriend : BtCndHasAiParamLink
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
		
		// 味方プレイヤー取得
		AcAIUtility.GetAlivePlayersByGroupId(_groupId, players);
		for (int i = 0; i < players.Count; ++i) {
			AcBattlePlayer player = players[i];

			// 攻撃中のプレイヤーではない?
			if (!player.IsAnyAttacking()) continue;
			// 自分?
			if (player.Id == _hero.Id) continue;

			// With Range 8, an attacking ally whose path distance is 7.9 or exactly 8 succeeds;
			// one at 8.1 is passed over.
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
