/*
 * Succeeds when Blue and Red have captured equal numbers of bases, as read from
 * AcBattleAiBtCommonParam. GroupId is not read, since a draw looks the same to both teams.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 引き分けている場合
/// </summary>
[TaskDescription("引き分けている場合")]
[TaskCategory("Cps/Game")]
[TaskName("引き分け?")]
public class BtCndScoreDraw : Conditional
{
	public SharedInt GroupId;

	public override TaskStatus OnUpdate()
	{
		return AcBattleAiBtCommonParam.CaptureBaseCountBlue != AcBattleAiBtCommonParam.CaptureBaseCountRed ? TaskStatus.Failure : TaskStatus.Success;
	}
}
