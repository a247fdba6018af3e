/*
 * Succeeds when no land owned by the opposing group is among the lands that
 * AcAIUtility.GetLandsInRangeNavMesh reports within Range of the hero. Any such land fails the
 * task.
 */
using System.Collections.Generic;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

/// <summary>
/// XXm以内に相手拠点がない場合。(NavMesh変更済み)
/// </summary>
[TaskDescription("XXm以内に相手拠点がない場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Base")]
[TaskName("周囲XXmに相手拠点が無い?")]
public class BtCndNotInRangeBaseEnemy : BtCndHasAiParamLink
{
	public SharedFloat Range;
	private List<AcStageLand> lands;
	private NavMeshPath path;

	/// <summary>
	/// The list and the NavMeshPath are built once here and passed to every query, so OnUpdate does
	/// not allocate new ones on each tick.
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
			// GetGroupIdInverse turns the hero's own group into the opposing one for this
			// comparison.
			if (stageLand.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId))
			{
				return TaskStatus.Failure;
			}
		}
		return TaskStatus.Success;
	}
}
