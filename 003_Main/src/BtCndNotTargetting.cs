/*
 * Succeeds when the hero control reached through BattleAiParamLink has no TargetObj, and fails
 * when it has a target or when _isValid rejects the link.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// ターゲットしていない場合
/// </summary>
[TaskDescription("ターゲットしていない場合")]
[TaskCategory("Cps/Target")]
[TaskName("ターゲットしていない?")]
public class BtCndNotTargetting : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}
		return BattleAiParamLink.Value.BattleHeroControlLink.TargetObj == null ? TaskStatus.Success : TaskStatus.Failure;
	}
}
