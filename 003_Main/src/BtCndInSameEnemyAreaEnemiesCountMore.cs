/*
 * Counts living opposing-group players inside the opposing-group land that holds the hero, and
 * succeeds when the count reaches Count. The first pass searches all lands for that area and fails
 * if none contains the hero. The second pass walks every battle player, skipping those with Hp at
 * or below 0 and those in other groups.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 同じ相手エリア内X人以上相手がいるか？
/// </summary>
[TaskDescription("同じ相手エリア内にX人以上の相手がいる場合。")]
[TaskCategory("Cps/Enemy")]
[TaskName("同じ相手エリア内X人以上相手？")]
public class BtCndInSameEnemyAreaEnemiesCountMore : BtCndHasAiParamLink
{
	#region Field

	/// <summary>
	/// 同じエリアにいる相手の人数
	/// </summary>
	public SharedInt Count;

	#endregion Field

	#region Method

	public override TaskStatus OnUpdate()
	{
		// 値が無効?
		if (!_isValid()) return TaskStatus.Failure;

		AcStageLand myArea = null;
		List<AcStageLand> landList = AcBattleController.GetAllLandPoint();
		for (int i = 0; i < landList.Count; i++) {
			AcStageLand land = landList[i];
			// 相手の陣地にいるなら、そのエリアを保持
			if (land.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId) && land.IsIn(_hero)) {
				myArea = land;
				// If several opposing lands contain the hero, the first in GetAllLandPoint order
				// is used.
				break;
			}
		}

		// 陣地にいない?
		if (myArea == null) {
			return TaskStatus.Failure;
		}

		// 同じエリアにいる相手の人数
		int count = 0;
		for (int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++) {
			AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[i];
			// 生存していない相手はスルー
			if (player.HeroLink.Hp <= 0) continue;
			// 相手陣営以外はスルー
			if (player.GroupId != (int)AcBattleUtility.GetGroupIdInverse(_groupId)) continue;

			// 同じエリアにいるなら加算
			if (myArea.IsIn( player.HeroLink )) {
				count++;
			}
		}

		// X人以上
		if (count >= Count.Value) {
			// The threshold is inclusive: with Count 2, exactly two opponents inside succeeds.
			// With Count 0 or less, success follows as soon as the area is found, even if it is
			// empty.
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}

	#endregion Method
}
