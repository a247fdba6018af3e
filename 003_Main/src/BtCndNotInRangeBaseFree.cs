/*
 * Succeeds when no free land lies within Range of the hero, as found by
 * AcAIUtility.GetLandsInRangeNavMesh. A land counts as free when its GroupId is EGroupId.None.
 */
using System.Collections.Generic;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using UnityEngine.AI;

/// <summary>
/// XXm以内に空白拠点がない場合。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に空白拠点がない場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Base")]
[TaskName("周囲XXmに空白拠点が無い?")]
public class BtCndNotInRangeBaseFree : BtCndHasAiParamLink
{
	public SharedFloat Range;
	private List<AcStageLand> lands;
	private NavMeshPath path;

	/// <summary>
	/// The list and the NavMeshPath are created once and reused by each query in OnUpdate.
	/// </summary>
	public override void OnAwake()
	{
		lands = new List<AcStageLand>();
		path = new NavMeshPath();
	}

	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		AcAIUtility.GetLandsInRangeNavMesh(_hero.trans.position, Range.Value, path, lands);
		for (int i = 0; i < lands.Count; i++)
		{
			var stageLand = lands[i];
			// One unowned land is enough to end the scan with Failure.
			if (stageLand.GroupId == (int)EGroupId.None)
			{
				return TaskStatus.Failure;
			}
		}
		return TaskStatus.Success;
	}
}
