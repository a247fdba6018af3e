/*
 * Targets land point 13 for both Blue and Red agents, but only while that point's GroupId is Free;
 * otherwise it returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("空白拠点3")]
[TaskDescription ("空白拠点③をターゲットする")]
[TaskCategory ("Cps/TargetBaseFree")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFree_3rd.png")]
public class BtActTargetBase3rdFree : BtActHasAiParam
{
	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		// Both branches read the same point; any other agent group keeps null and fails at the
		// null check.
		AcStageLand key = null;
		if (_groupId == EGroupId.Blue)
		{
			key = AcBattleController.GetLandPoint (13);
		}
		else if (_groupId == EGroupId.Red)
		{
			key = AcBattleController.GetLandPoint (13);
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
