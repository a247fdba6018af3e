/*
 * Succeeds whenever the hero control holds any TargetObj, whatever its type or group, and fails
 * when that is null or when _isValid fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ターゲットしている場合")]
[TaskCategory("Cps/Target")]
[TaskName("ターゲットしている?")]
public class BtCndTargetting : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		return (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj == null) ? TaskStatus.Failure : TaskStatus.Success;
	}
}
