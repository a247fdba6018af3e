/*
 * Targets land point 13 for both Blue and Red agents, whatever group holds it now; a missing point
 * returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("拠点3")]
[TaskDescription ("拠点③をターゲットする")]
[TaskCategory ("Cps/TargetBase")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBase_3rd.png")]
public class BtActTargetBase3rd : BtActHasAiParam
{
	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		// Both branches read the same point, so they only decide whether a lookup happens; other
		// groups keep null and fail.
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
		_setTarget (key);
		return TaskStatus.Success;
	}
}
