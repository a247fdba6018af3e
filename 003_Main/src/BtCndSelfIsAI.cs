/*
 * Succeeds only when the battle player's UserType is Owner and the hero control reports
 * IsEnableAI; failing either check, or _isValid, gives Failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("自分がAUTO?")]
[TaskDescription("自分がAUTOモードの場合。")]
[TaskCategory("Cps/Self")]
public class BtCndSelfIsAI : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		if(_battlePlayer.UserType != EUserType.Owner || !_heroControl.IsEnableAI())
		{
			return TaskStatus.Failure;
		}
		
		return TaskStatus.Success;
	}
}
