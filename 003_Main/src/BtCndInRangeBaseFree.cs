/*
 * Succeeds when a land within NavMesh Range of the hero has a GroupId of 11. The helper fills the
 * reused land list from the hero's position, and the scan returns at the first land that matches.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに空白拠点。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に空白拠点がある場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Base")]
[TaskName("周囲XXmに空白拠点?")]
public class BtCndInRangeBaseFree : BtCndHasAiParamLink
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
			AcStageLand land = lands[i];
			// 中立拠点?
			if (land.GroupId == 11)
			{
				return TaskStatus.Success;
			}
		}

		// Reached when the list is empty or when no land in it has GroupId 11.
		return TaskStatus.Failure;
	}

	#endregion Method
}
