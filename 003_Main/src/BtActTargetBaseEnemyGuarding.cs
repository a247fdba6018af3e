/*
 * Targets the nearest land point that AcBattleUtility returns for the hero's position within
 * Range, passing the agent's group and the flags true, true. BtActTargetBaseEnemyNotGuarding makes
 * the same call with the last flag false. A null result fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("相手拠点(起動中)")]
[TaskDescription ("XXm以内の起動中の相手拠点をターゲットする")]
[TaskCategory ("Cps/TargetBaseEnemy")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseEnemy.png")]
public class BtActTargetBaseEnemyGuarding : BtActHasAiParam
{
	/// <summary>
	/// A Behavior Designer SharedFloat, so the radius can be set in the tree or bound to a shared
	/// variable.
	/// </summary>
	public SharedFloat Range;

	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		AcStageLand institution = AcBattleUtility.GetStageLandGuardingStateInRangeNearest (_hero.trans.position, Range.Value, _groupId, true, true);
		if (institution == null)
		{
			return TaskStatus.Failure;
		}
		_setTarget (institution);
		return TaskStatus.Success;
	}
}
