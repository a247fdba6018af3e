/*
 * Succeeds when the hero is inside the fourth base counted from its own team's side, checked with
 * _isInStageLand. That base is land D for Blue and land B for Red. Any other group fails.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 青チームの場合は拠点D、赤チームの場合は拠点B
/// </summary>
[TaskDescription("青チームの場合は拠点D、赤チームの場合は拠点B")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("拠点4のエリア内?")]
public class BtCndSelfInArea4th : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		if (_groupId == EGroupId.Blue)
		{
			return _isInStageLand(_hero, EStageLandId.D) ? TaskStatus.Success : TaskStatus.Failure;
		}
		if (_groupId == EGroupId.Red)
		{
			return _isInStageLand(_hero, EStageLandId.B) ? TaskStatus.Success : TaskStatus.Failure;
		}
		return TaskStatus.Failure;
	}
}
