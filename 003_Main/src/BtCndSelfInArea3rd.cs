/*
 * Succeeds when the hero is inside the third, middle base, checked with _isInStageLand. Both Blue
 * and Red use land C here, and any other group fails.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 青チームの場合は拠点C、赤チームの場合は拠点C
/// </summary>
[TaskDescription("青チームの場合は拠点C、赤チームの場合は拠点C")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("拠点3のエリア内?")]
public class BtCndSelfInArea3rd : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		if (_groupId == EGroupId.Blue)
		{
			return _isInStageLand(_hero, EStageLandId.C) ? TaskStatus.Success : TaskStatus.Failure;
		}
		if (_groupId == EGroupId.Red)
		{
			return _isInStageLand(_hero, EStageLandId.C) ? TaskStatus.Success : TaskStatus.Failure;
		}
		return TaskStatus.Failure;
	}
}
