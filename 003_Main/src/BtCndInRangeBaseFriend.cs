/*
 * Succeeds when a land within NavMesh Range of the hero has a GroupId equal to the GroupId shared
 * variable. The helper fills the reused land list from the hero's position, and the first matching
 * land ends the scan.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに味方拠点。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に味方拠点がある場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Base")]
[TaskName("周囲XXmに味方拠点?")]
public class BtCndInRangeBaseFriend : BtCndHasAiParamLink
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
			// Ownership is compared against GroupId.Value, not _groupId, so this check follows the
			// value the tree assigns.
			AcStageLand land = lands[i];
			// 味方拠点?
			if (land.GroupId == GroupId.Value)
			{
				return TaskStatus.Success;
			}
		}

		return TaskStatus.Failure;
	}

	#endregion Method
}
