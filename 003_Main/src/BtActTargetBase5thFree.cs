/*
 * Targets one land point chosen by the agent's group, Blue reading point 15 and Red point 11, but
 * only while that point's GroupId is Free; otherwise it returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("空白拠点5")]
[TaskDescription ("空白拠点⑤をターゲットする")]
[TaskCategory ("Cps/TargetBaseFree")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFree_5th.png")]
public class BtActTargetBase5thFree : BtActHasAiParam
{
	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		// Any group other than Blue or Red leaves key null and fails at the null check below.
		AcStageLand key = null;
		if (_groupId == EGroupId.Blue)
		{
			key = AcBattleController.GetLandPoint (15);
		}
		else if (_groupId == EGroupId.Red)
		{
			key = AcBattleController.GetLandPoint (11);
		}
		if (key == null) {
			return TaskStatus.Failure;
		}
		if (key.GroupId != (int)EGroupId.Free)
		{
			return TaskStatus.Failure;
		}
		_setTarget (key);
		return TaskStatus.Success;
	}
}
