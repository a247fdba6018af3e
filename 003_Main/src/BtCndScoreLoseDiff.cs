/*
 * Succeeds when the team named by GroupId trails the other team by at least Diff captured bases.
 * Only Red and Blue are accepted.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// X拠点以上負けている場合
/// </summary>
[TaskDescription("X拠点以上負けている場合")]
[TaskCategory("Cps/Game")]
[TaskName("XX拠点以上差で負け?")]
public class BtCndScoreLoseDiff : Conditional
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
		diff = GroupId.Value == (int)EGroupId.Blue ? diff : -diff;
		// A tied or leading score fails before Diff is checked, even when Diff is zero or below.
		if (0 <= diff)
		{
			return TaskStatus.Failure;
		}
		// Example: Blue 1 and Red 4 gives diff -3 for Blue, so Diff 3 succeeds and Diff 4 fails.
		return -diff < Diff.Value ? TaskStatus.Failure : TaskStatus.Success;
	}
}
