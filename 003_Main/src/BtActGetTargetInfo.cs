/*
 * Behavior-tree action that classifies the hero's current target as friend, enemy and/or base,
 * then writes the target's number. With no target, it clears all outputs and fails. GetNumber
 * chooses the numbering by target type, and GetPlayerNumber resolves a player's one-based slot
 * within the player's own group.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;

[TaskCategory("Cps/Get")]
[TaskName("ターゲット情報")]
[TaskDescription("ターゲットの情報を取得。")]
public class BtActGetTargetInfo : BtActHasAiParam {
	public SharedBool IsEnemy;
	public SharedBool IsFriend;
	public SharedBool IsBase;
	public SharedInt No;
	List<AcBattlePlayer> players;

	public override void OnAwake( )
	{
		players = new List<AcBattlePlayer>();
	}

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		if (_targetObj != null) {
			if ((int)_groupId == _targetObj.GroupId) {
				IsFriend.Value = true;
			} else {
				IsFriend.Value = false;
			}
			
			// An enemy needs the Blue-Red or Red-Blue pairing. A target in any other group is not
			// an enemy, even when it is also not a friend.
			if (((_groupId == EGroupId.Blue) && (_targetObj.GroupId == (int)EGroupId.Red)) || ((_groupId == EGroupId.Red) && (_targetObj.GroupId == (int)EGroupId.Blue))) {
				IsEnemy.Value = true;
			} else {
				IsEnemy.Value = false;
			}
			
			if (_targetObj.Type == battle.TARGET_TYPE.LAND) {
				IsBase.Value = true;
			} else {
				IsBase.Value = false;
			}
			No.Value = this.GetNumber(_targetObj);
			
			return TaskStatus.Success;
		} else {
			IsEnemy.Value = false;
			IsFriend.Value = false;
			IsBase.Value = false;
			No.Value = 0;
			return TaskStatus.Failure;
		}
	}
	
	int GetPlayerNumber(AcBattleObject targetObject)
	{
		// The list is built from the target's own group, so an enemy target gets its slot in the
		// enemy team; the result is 0 when the target is not found.
		AcAIUtility.GetPlayersByGroupId((EGroupId)targetObject.GroupId, players);
		for (int i = 0, n = players.Count; i < n; ++ i) {
			if (players[i].Id == targetObject.Id) {
				return i + 1;
			}
		}
		return 0;
	}
	
	int GetNumber(AcBattleObject targetObject)
	{
		switch (targetObject.Type) {
		case battle.TARGET_TYPE.LAND:
			// Base numbers are resolved relative to the hero's group, not the target's.
			return AcAIUtility.LandIdToBaseNo(_groupId, (EStageLandId)targetObject.Id);
		case battle.TARGET_TYPE.PLAYER:
			return GetPlayerNumber(targetObject);
		default:
			return 0;
		}
	}
}
