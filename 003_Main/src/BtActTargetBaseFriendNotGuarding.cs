/*
 * Behavior tree action that targets the nearest friendly land within Range by calling the
 * guarding-state query with its last argument set to false. If the base check passes and a land
 * comes back, it sets the target and succeeds; otherwise it fails.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内の起動中ではない味方拠点をターゲットする
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBaseFriend")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFriend.png")]
[TaskDescription("XXm以内の起動中ではない味方拠点をターゲットする")]
[TaskName("味方拠点(起動中以外)")]

public class BtActTargetBaseFriendNotGuarding : BtActHasAiParam {


    public SharedFloat Range;

	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		// The only difference from the guarding task is the final false argument; how that flag
		// filters lands is decided by the utility.
		AcStageLand targetLand = AcBattleUtility.GetStageLandGuardingStateInRangeNearest(_hero.trans.position, Range.Value, _groupId, false, false);
		if(targetLand == null) {
            return TaskStatus.Failure;
        }
		_setTarget(targetLand);
		return TaskStatus.Success;
	}

}
