/*
 * Succeeds when the team named by GroupId leads the other team by at least Diff captured bases.
 * Only Red and Blue are accepted.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// X拠点以上勝っている場合
/// </summary>
[TaskDescription("X拠点以上勝っている場合")]
[TaskCategory("Cps/Game")]
[TaskName("XX拠点以上差で勝ち?")]
public class BtCndScoreWinDiff : Conditional
{
	public SharedInt GroupId;
	public SharedInt Diff;

	public override TaskStatus OnUpdate()
	{
		int groupId = GroupId.Value;
		if (groupId != (int)EGroupId.Red && groupId != (int)EGroupId.Blue)
		{
			return TaskStatus.Failure;
		}
		int diff = AcBattleAiBtCommonParam.CaptureBaseCountBlue - AcBattleAiBtCommonParam.CaptureBaseCountRed;
		// diff is Blue minus Red, negated for Red, so it is positive when GroupId's team leads.
		diff = GroupId.Value == (int)EGroupId.Blue ? diff : -diff;

		if (diff <= 0)
		{
			return TaskStatus.Failure;
		}
		// Example: Blue 5 and Red 2 gives 3 for Blue, so Diff 3 succeeds and Diff 4 fails.
		return diff >= Diff.Value ? TaskStatus.Success : TaskStatus.Failure;
	}
}
