/*
 * Targets one land point chosen by the agent's group, Blue reading point 11 and Red point 15, but
 * only while that point's GroupId is Free; otherwise it returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("空白拠点1")]
[TaskDescription ("空白拠点①をターゲットする")]
[TaskCategory ("Cps/TargetBaseFree")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFree_1st.png")]
public class BtActTargetBase1stFree : BtActHasAiParam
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
			key = AcBattleController.GetLandPoint (11);
		}
		else if (_groupId == EGroupId.Red)
		{
			key = AcBattleController.GetLandPoint (15);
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
