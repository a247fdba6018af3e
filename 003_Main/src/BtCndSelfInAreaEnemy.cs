/*
 * Succeeds when AcBattleUtility.IsInArea, called with the hero's group and true as its third
 * argument, reports the hero inside an enemy area.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 相手エリア内にいる場合
/// </summary>
[TaskDescription("相手エリア内にいる場合")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("相手のエリア内?")]
public class BtCndSelfInAreaEnemy : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		return AcBattleUtility.IsInArea(_hero, _groupId, true) ? TaskStatus.Success : TaskStatus.Failure;
	}
}
