/*
 * Behavior tree action that asks AcBattleUtility for the nearest friendly land in a guarding state
 * within Range of the hero. It targets that land and returns Success. It returns Failure when the
 * base-class check fails or the query returns null.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内の起動中の味方拠点をターゲットする
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBaseFriend")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFriend.png")]
[TaskDescription("XXm以内の起動中の味方拠点をターゲットする")]
[TaskName("味方拠点(起動中)")]

public class BtActTargetBaseFriendGuarding : BtActHasAiParam {


    public SharedFloat Range;

	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		// The final argument is true here; the "not guarding" task calls this same query with
		// false, and that is the only difference between them.
		AcStageLand targetLand = AcBattleUtility.GetStageLandGuardingStateInRangeNearest(_hero.trans.position, Range.Value, _groupId, false, true);
		if(targetLand == null) {
            return TaskStatus.Failure;
        }
		_setTarget(targetLand);
		return TaskStatus.Success;
	}

}
