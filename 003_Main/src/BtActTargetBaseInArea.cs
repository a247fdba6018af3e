/*
 * Behavior tree action that targets the land nearest to the hero among the areas the hero has
 * currently entered, failing when the base check fails or no land is returned.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;



//-------------------------------------------------------------------------
//
//          自分のいるエリアの拠点をターゲットする
//
//-------------------------------------------------------------------------
[TaskCategory("Cps/TargetBase")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBase.png")]
[TaskDescription("自分のいるエリアの拠点をターゲットする")]
[TaskName("拠点(自分のいるエリア)")]

public class BtActTargetBaseInArea : BtActHasAiParam {


	public override TaskStatus OnUpdate() {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}
		// The area list is fetched fresh on each tick, so the target follows the hero as it enters
		// or leaves areas.
		AcStageLand targetLand = AcBattleUtility.GetStageLandNearest(AcBattleController.GetEnteredBattleObjectArea(_hero), _hero.trans.position);
		if(targetLand == null) {
            return TaskStatus.Failure;
        }
		_setTarget(targetLand);
		return TaskStatus.Success;
	}

}
