/*
 * Succeeds when the hero is inside the fifth base counted from its own team's side, checked with
 * _isInStageLand. That base is land E for Blue and land A for Red. Any other group fails.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 青チームの場合は拠点E、赤チームの場合は拠点A
/// </summary>
[TaskDescription("青チームの場合は拠点E、赤チームの場合は拠点A")]
[TaskCategory("Cps/SelfInArea")]
[TaskName("拠点5のエリア内?")]
public class BtCndSelfInArea5th : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		if (_groupId == EGroupId.Blue)
		{
			return _isInStageLand(_hero, EStageLandId.E) ? TaskStatus.Success : TaskStatus.Failure;
		}
		if (_groupId == EGroupId.Red)
		{
			return _isInStageLand(_hero, EStageLandId.A) ? TaskStatus.Success : TaskStatus.Failure;
		}
		return TaskStatus.Failure;
	}
}
