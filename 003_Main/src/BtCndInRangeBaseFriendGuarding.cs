/*
 * Succeeds when a land within NavMesh Range of the hero both belongs to the group in the GroupId
 * shared variable and reports IsGuardingArea. The helper fills the reused land list from the
 * hero's position, and the first land meeting both conditions ends the scan.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmの味方拠点が起動中。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内の味方拠点が起動中の場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Base")]
[TaskName("周囲XXmの味方拠点が起動中?")]
public class BtCndInRangeBaseFriendGuarding : BtCndHasAiParamLink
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
			// Both conditions are checked on the same land, so an owned land plus some other land
			// that is guarding does not count.
			AcStageLand land = lands[i];
			// 味方拠点で起動中?
			if (land.GroupId == GroupId.Value && land.IsGuardingArea)
			{
				return TaskStatus.Success;
			}
		}

		return TaskStatus.Failure;
	}

	#endregion Method
}
