/*
 * Debug action that logs the user id and player name from the shared AI parameter. It checks only
 * that the shared variable exists, and OnReset clears it, so after a reset the task fails until it
 * is assigned again.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps/Debug")]
public class BtActDebugLog : Action {
	public SharedBtVarBattleAiParam BattleAiParamLink;

	public override TaskStatus OnUpdate () {
		if( BattleAiParamLink == null ) {
			return TaskStatus.Failure;
		}
		Debug.Log("UserID : " + BattleAiParamLink.Value.BattleHeroControlLink.UserId);
		Debug.Log("Name : " + BattleAiParamLink.Value.BattleHeroControlLink.BattlePlayer.GetName());
		return TaskStatus.Success;
	}

	public override void OnReset () {
		BattleAiParamLink = null;
	}
}
