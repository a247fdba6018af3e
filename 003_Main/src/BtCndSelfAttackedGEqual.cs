/*
 * Succeeds when AcBattleUtility.GetAttackedCount reports at least Count attackers on this battle
 * player.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// X人以上の相手から攻撃されている場合
/// </summary>
[TaskDescription("X人以上の相手から攻撃されている場合")]
[TaskCategory("Cps/Self")]
[TaskName("X人以上から攻撃?")]
public class BtCndSelfAttackedGEqual : BtCndHasAiParamLink
{
	public SharedInt Count;

	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		// For example, Count 2 with 2 attackers succeeds, and Count 2 with 1 attacker fails.
		return Count.Value > AcBattleUtility.GetAttackedCount(_battlePlayer) ? TaskStatus.Failure : TaskStatus.Success;
	}
}
