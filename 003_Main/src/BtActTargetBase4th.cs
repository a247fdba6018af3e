/*
 * Targets one land point chosen by the agent's group, Blue reading point 14 and Red point 12,
 * whatever group holds it now; a missing point returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("拠点4")]
[TaskDescription ("拠点④をターゲットする")]
[TaskCategory ("Cps/TargetBase")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBase_4th.png")]
public class BtActTargetBase4th : BtActHasAiParam
{
	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		// Stays null for groups other than Blue and Red, which then fail at the null check.
		AcStageLand key = null;
		if (_groupId == EGroupId.Blue)
		{
			key = AcBattleController.GetLandPoint (14);
		}
		else if (_groupId == EGroupId.Red)
		{
			key = AcBattleController.GetLandPoint (12);
		}
		if (key == null) {
			return TaskStatus.Failure;
		}
		_setTarget (key);
		return TaskStatus.Success;
	}
}
