/*
 * Behavior tree action that asks AcBattleUtility for the nearest friendly land in a capturing
 * state within Range of the hero. It targets that land and returns Success. It returns Failure
 * when the base-class check fails or the query finds nothing.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          XXm以内の破壊中の味方拠点をターゲットする
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBaseFriend")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBaseFriend.png")]
[TaskDescription("XXm以内の破壊中の味方拠点をターゲットする")]
[TaskName("味方拠点(破壊中)")]

public class BtActTargetBaseFriendCapturing : BtActHasAiParam {


    public SharedFloat Range;

	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		// Range is read from the shared variable on every tick, so edits in the tree apply on the
		// next update; the meaning of the two boolean arguments is decided inside the utility.
		AcStageLand targetLand = AcBattleUtility.GetStageLandCapturingStateInRangeNearest(_hero.trans.position, Range.Value, _groupId, false, true);
		if(targetLand == null) {
            return TaskStatus.Failure;
        }
		_setTarget(targetLand);
		return TaskStatus.Success;
	}

}
