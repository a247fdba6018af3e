/*
 * Succeeds when the hero is inside the second base counted from its own team's side, checked with
 * _isInStageLand. That base is land B for Blue and land D for Red. Any other group fails.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 青チームの場合は拠点B、赤チームの場合は拠点D
/// </summary>
[TaskDescription("青チームの場合は拠点B、赤チームの場合は拠点D")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("拠点2のエリア内?")]
public class BtCndSelfInArea2nd : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		if (_groupId == EGroupId.Blue)
		{
			return _isInStageLand(_hero, EStageLandId.B) ? TaskStatus.Success : TaskStatus.Failure;
		}
		if (_groupId == EGroupId.Red)
		{
			return _isInStageLand(_hero, EStageLandId.D) ? TaskStatus.Success : TaskStatus.Failure;
		}
		return TaskStatus.Failure;
	}
}
