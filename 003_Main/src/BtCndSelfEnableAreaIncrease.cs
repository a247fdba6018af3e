/*
 * Succeeds when the hero is inside at least one area owned by its own group whose IsAreaSizeMax is
 * false.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// エリアを広げる事ができる場合
/// </summary>
[TaskDescription("エリアを広げる事ができる場合")]
[TaskCategory("Cps/Self")]
[TaskName("エリア拡張可能?")]
public class BtCndSelfEnableAreaIncrease : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}
		var landPointList = AcBattleController.GetEnteredBattleObjectArea(_hero);
		// A null or empty list of entered areas fails at once.
		if (LcUtility.IsNullOrEmptyList<AcStageLand>(landPointList))
		{
			return TaskStatus.Failure;
		}

		for (int i = 0; i < landPointList.Count; i++)
		{
			var landPoint = landPointList[i];
			// Areas of other groups are skipped. The first own-group area that has not reached its
			// maximum size gives Success.
			if (landPoint.GroupId != (int)_groupId)
			{
				continue;
			}
			if (landPoint.IsAreaSizeMax == false)
			{
				return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}
}
