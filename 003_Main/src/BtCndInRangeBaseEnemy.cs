/*
 * Succeeds when a land within NavMesh Range of the hero belongs to the group opposite the GroupId
 * shared variable. The helper fills the reused land list from the hero's position, and the loop
 * stops at the first land whose GroupId matches that opposing group.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに相手拠点。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に相手拠点がある場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Base")]
[TaskName("周囲XXmに相手拠点?")]
public class BtCndInRangeBaseEnemy : BtCndHasAiParamLink
{
	#region Field

	/// <summary>
	/// グループID
	/// </summary>
	public SharedInt GroupId;

	/// <summary>
	/// 範囲
	/// </summary>
	public SharedFloat Range;

	List<AcStageLand> lands;
	UnityEngine.AI.NavMeshPath path;

	#endregion Field

	#region Method

	public override void OnAwake()
	{
		lands = new List<AcStageLand>();
		path = new UnityEngine.AI.NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		// 値が無効?
		if (!_isValid()) return TaskStatus.Failure;

		AcAIUtility.GetLandsInRangeNavMesh(_hero.trans.position, Range.Value, path, lands);

		for (int i=0; i<lands.Count; ++i)
		{
			// The opposing group is derived from GroupId.Value rather than _groupId, so the result
			// follows whatever value the tree assigns to GroupId.
			AcStageLand land = lands[i];
			// 相手拠点?
			if (land.GroupId == (int)AcBattleUtility.GetGroupIdInverse((EGroupId)GroupId.Value))
			{
				return TaskStatus.Success;
			}
		}

		return TaskStatus.Failure;
	}

	#endregion Method
}
