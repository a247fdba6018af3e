/*
 * Targets land point 13 only while the opposing group holds it. Both agent groups read the same
 * point, but a Blue agent needs it Red and a Red agent needs it Blue. A missing point or any other
 * holder returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskName("相手拠点3")]
[TaskDescription ("相手拠点③をターゲットする")]
[TaskCategory ("Cps/TargetBaseEnemy")]
[TaskIcon ("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseEnemy_3rd.png")]
public class BtActTargetBaseEnemy3rd : BtActHasAiParam
{
	override public TaskStatus OnUpdate ()
	{
		if (_isValid () == false)
		{
			return TaskStatus.Failure;
		}
		AcStageLand key = null;
		if (_groupId == EGroupId.Blue) {
			key = AcBattleController.GetLandPoint (13);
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
			key = AcBattleController.GetLandPoint (13);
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
