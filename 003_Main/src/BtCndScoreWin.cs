/*
 * Succeeds when the team named by GroupId has captured more bases than the other team, using the
 * shared counts in AcBattleAiBtCommonParam.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 勝っている場合
/// </summary>
[TaskDescription("勝っている場合")]
[TaskCategory("Cps/Game")]
[TaskName("勝っている?")]
public class BtCndScoreWin : Conditional
{
	public SharedInt GroupId;

	public override TaskStatus OnUpdate()
	{
		// 青なら 青 - 赤 > 0
		if (GroupId.Value == (int)EGroupId.Blue)
		{
			return (AcBattleAiBtCommonParam.CaptureBaseCountRed < AcBattleAiBtCommonParam.CaptureBaseCountBlue) ? TaskStatus.Success : TaskStatus.Failure;
		}
		else if(GroupId.Value == (int)EGroupId.Red)
		{
			// For Red the comparison is mirrored. Blue 2 and Red 3 gives Success.
			return (AcBattleAiBtCommonParam.CaptureBaseCountBlue < AcBattleAiBtCommonParam.CaptureBaseCountRed) ? TaskStatus.Success : TaskStatus.Failure;
		}
		// Any GroupId other than Blue or Red fails. Equal counts also fail for both teams.
		return TaskStatus.Failure;
	}
}
