/*
 * Succeeds when some living opposing-group player is within Range of base 5, measured over the
 * NavMesh from the land's position. The base number is mapped together with _groupId to a land id,
 * the land is looked up, and the helper fills the reused player list. Failure results from a land
 * id of 0, a null land, or no opponent in the list.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに相手??拠点の周囲XXm以内に相手がいる場合。(NavMesh変更済み)
/// </summary>
[TaskDescription("拠点⑤の周囲XXm以内に相手がいる場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Base")]
[TaskName("拠点5の周囲XXmに相手?")]
public class BtCndInRangeArea5thEnemy : BtCndHasAiParamLink
{
	#region Field

	/// <summary>
	/// 範囲
	/// </summary>
	public SharedFloat Range;

	List<AcBattlePlayer> players;
	UnityEngine.AI.NavMeshPath path;

	int baseNo = 5;

	#endregion Field

	#region Method

	public override void OnAwake()
	{
		players = new List<AcBattlePlayer>();
		// Allocated once here, then handed to GetAlivePlayersInRangeNavMesh on every OnUpdate, so
		// no per-tick allocation is needed.
		path = new UnityEngine.AI.NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		// 値が無効?
		if (!_isValid()) return TaskStatus.Failure;

		// 拠点番号をエリアIDに変換
		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, baseNo);

		// エリアIDが無効?
		if (landId == 0) return TaskStatus.Failure;

		AcStageLand land = AcBattleController.GetLandPoint((int)landId);
		if (land != null) {
			// 指定エリア内全プレイヤー取得
			AcAIUtility.GetAlivePlayersInRangeNavMesh(land.trans.position, Range.Value, path, players);

			for (int i = 0; i < players.Count; ++i) {
				AcBattlePlayer player = players[i];
				// 相手グループプレイヤー?
				if (player.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId)) {
					return TaskStatus.Success;
				}
			}
			return TaskStatus.Failure;
		}

		return TaskStatus.Failure;
	}

	#endregion Method
}
