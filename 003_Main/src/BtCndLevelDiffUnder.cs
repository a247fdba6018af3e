/*
 * Succeeds when the team named by GroupId is at least Diff levels below the other team. Any group
 * other than Red or Blue fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 相手レベルよりXX以上低い場合
/// </summary>
[TaskDescription("相手レベルよりXX以上低い場合")]
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象よりXXレベル下?")]
public class BtCndLevelDiffUnder : Conditional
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
		int diff = AcBattleAiBtCommonParam.TeamLevelBlue - AcBattleAiBtCommonParam.TeamLevelRed;
		// diff is Blue minus Red, negated for Red, so a negative value means GroupId's team is
		// lower.
		diff = GroupId.Value == (int)EGroupId.Blue ? diff : -diff;

		if (diff >= 0)
		{
			return TaskStatus.Failure;
		}
		// -diff is the size of the deficit. Blue 7 and Red 10 gives -3 for Blue, so Diff 3
		// succeeds and Diff 4 fails.
		return -diff < Diff.Value ? TaskStatus.Failure : TaskStatus.Success;
	}
}
