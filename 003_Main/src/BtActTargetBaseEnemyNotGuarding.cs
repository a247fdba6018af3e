/*
 * Targets the nearest land point that AcBattleUtility returns within Range of the hero for the
 * agent's group. It passes true, false, where BtActTargetBaseEnemyGuarding passes true, true. A
 * null result fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("相手拠点(起動中以外)")]
[TaskDescription ("XXm以内の起動中ではない相手拠点をターゲットする")]
[TaskCategory ("Cps/TargetBaseEnemy")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseEnemy.png")]
public class BtActTargetBaseEnemyNotGuarding : BtActHasAiParam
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
		AcStageLand institution = AcBattleUtility.GetStageLandGuardingStateInRangeNearest (_hero.trans.position, Range.Value, _groupId, true, false);
		if (institution == null)
		{
			return TaskStatus.Failure;
		}
		_setTarget (institution);
		return TaskStatus.Success;
	}
}
