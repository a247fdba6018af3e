/*
 * Targets a land point only while the opposing group holds it. A Blue agent reads point 12 and
 * needs it Red, and a Red agent reads point 14 and needs it Blue. A missing point or a point held
 * by any other group returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("相手拠点2")]
[TaskDescription ("相手拠点②をターゲットする")]
[TaskCategory ("Cps/TargetBaseEnemy")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseEnemy_2nd.png")]
public class BtActTargetBaseEnemy2nd : BtActHasAiParam
{
	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		AcStageLand key = null;
		if (_groupId == EGroupId.Blue) {
			key = AcBattleController.GetLandPoint (12);
			if (key == null)
			{
				return TaskStatus.Failure;
			} else if (key.GroupId != (int)EGroupId.Red)
			{
				return TaskStatus.Failure;
			}
		}
		else if (_groupId == EGroupId.Red)
		{
			key = AcBattleController.GetLandPoint (14);
			if (key == null)
			{
				return TaskStatus.Failure;
			} else if (key.GroupId != (int)EGroupId.Blue)
			{
				return TaskStatus.Failure;
			}
		} else {
			return TaskStatus.Failure;
		}
		_setTarget (key);
		return TaskStatus.Success;
	}
}
