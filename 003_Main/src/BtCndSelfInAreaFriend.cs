/*
 * Succeeds when AcBattleUtility.IsInArea, called with the hero's group and false as its third
 * argument, reports the hero inside a friendly area.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 味方エリア内にいる場合
/// </summary>
[TaskDescription("味方エリア内にいる場合")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("味方のエリア内?")]
public class BtCndSelfInAreaFriend : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		return AcBattleUtility.IsInArea(_hero, _groupId, false) ? TaskStatus.Success : TaskStatus.Failure;
	}
}
