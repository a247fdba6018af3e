/*
 * Behavior Designer condition tasks about the AI hero's current target as a character: its group,
 * the area it stands in, whether it is a given numbered player of a group, its NavMesh distance,
 * and what that player itself targets. Each OnUpdate runs the inherited _isValid guard first. It
 * then resolves the target either from _targetObj or from BattleAiParamLink's hero control link,
 * and returns Success only when every check passes. The buffers some tasks need, a player list or
 * a NavMeshPath, are created once in OnAwake and passed in again on every tick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

#pragma warning disable 0649
#pragma warning disable 0108

/// <summary>
/// ターゲットが相手の場合。
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象が相手?")]
[TaskDescription("ターゲットが相手の場合")]
public class BtCndTargettingEnemy : BtCndHasAiParamLink {
	public SharedInt GroupId;

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//ターゲットが相手CHRかのチェック
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)GroupId.Value, true);
		// Same CheckTarget call with the trailing true as BtCndTargettingBaseEnemy, but with
		// TARGET_TYPE.PLAYER.
		return battleObj != null ? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲット(相手)が相手エリア内にいる場合。
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象の相手が相手エリア内?")]
[TaskDescription("ターゲット(相手)が相手エリア内にいる場合")]
public class BtCndTargettingEnemyInEnemyArea : BtCndHasAiParamLink {
	public SharedInt GroupId;

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//グループ違いのターゲットの取得
		int groupId = GroupId.Value;
		// Turns the agent's group into the opposing one; the target must be a player of that
		// opposing group.
		EGroupId enemyGroupId = AcBattleUtility.GetGroupIdInverse ((EGroupId)groupId);
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, enemyGroupId);
		if (battleObj == null) {
			return TaskStatus.Failure;
		}
		// Lands whose area the target has entered; a null or empty list means the target is in no
		// area and the task fails.
		List<AcStageLand> stageLands = AcBattleController.GetEnteredBattleObjectArea (battleObj);
		if (LcUtility.IsNullOrEmptyList (stageLands)) {
			return TaskStatus.Failure;
		}
		for (int i = 0; i < stageLands.Count; ++i) {
			// Succeeds on the first entered land owned by the opposing group. For example, own
			// group Blue gives enemy Red, and a target standing in a Red-owned land succeeds.
			if (stageLands [i].GroupId == (int)enemyGroupId) {
				return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲット(相手)が味方エリア内にいる場合。
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象の相手が味方エリア内?")]
[TaskDescription("ターゲット(相手)が味方エリア内にいる場合")]
public class BtCndTargettingEnemyInFriendArea : BtCndHasAiParamLink {
	public SharedInt GroupId;

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//ターゲットの取得、ターゲットがCHRでないかのチェック
		int groupId = GroupId.Value;
		// Uses the agent's own group with the trailing true; the entered areas are then matched
		// against that same own group.
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)groupId, true);
		if (battleObj == null) {
			return TaskStatus.Failure;
		}
		List<AcStageLand> stageLands = AcBattleController.GetEnteredBattleObjectArea (battleObj);
		if (LcUtility.IsNullOrEmptyList (stageLands)) {
			return TaskStatus.Failure;
		}
		for (int i = 0; i < stageLands.Count; ++i) {
			if (stageLands [i].GroupId == groupId) {
				return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが相手XXの場合。
/// </summary>
[TaskCategory("Cps/Target")]
[TaskName("対象が相手XX?")]
[TaskDescription("ターゲットが相手XXの場合")]
public class BtCndTargettingEnemyNo : BtCndHasAiParamLink {
	/// <summary>
	/// Position in the group, counted from 1.
	/// </summary>
	public SharedInt No;

	/// <summary>
	/// Filled by AcAIUtility.GetPlayersByGroupId on each tick, using the list created in OnAwake.
	/// </summary>
	private List<AcBattlePlayer> players;

	public override void OnAwake () {
		players = new List<AcBattlePlayer> ();
	}

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		if (_targetObj == null) {
			return TaskStatus.Failure;
		}
		// Players of the opposing group are listed, not the agent's own.
		EGroupId groupIdInv = AcBattleUtility.GetGroupIdInverse (_groupId);
		AcAIUtility.GetPlayersByGroupId (groupIdInv, players);
		// No=1 maps to index 0. The bounds test short-circuits, so No=0 or any No above the player
		// count fails without indexing the list.
		int playerNo = No.Value - 1;
		return (playerNo >= 0 && playerNo < players.Count) && (players[playerNo].Id == _targetObj.Id)
			? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが味方の場合。
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象が味方?")]
[TaskDescription("ターゲットが味方の場合")]
public class BtCndTargettingFriend : BtCndHasAiParamLink {
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//ターゲットが味方CHRでないかのチェック
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)_hero.GroupId);
		// The group comes from _hero.GroupId instead of a shared GroupId input.
		return battleObj != null ? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲット(味方)が相手エリア内にいる場合。
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象の味方が相手エリア内?")]
[TaskDescription("ターゲット(味方)が相手エリア内にいる場合。")]
public class BtCndTargettingFriendInEnemyArea : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		// Checks the target directly, not through CheckTarget: it must be a player of the agent's
		// own group.
		if (_targetObj == null || _targetObj.Type != battle.TARGET_TYPE.PLAYER || _targetObj.GroupId != (int)_groupId) {
			return TaskStatus.Failure;
		}
		// Scans every land point and tests IsIn on each, instead of using
		// GetEnteredBattleObjectArea as the enemy-target area tasks do.
		List<AcStageLand> stageLands = AcBattleController.GetAllLandPoint ();
		for (int i = 0; i < stageLands.Count; ++i) {
			AcStageLand stageLand = stageLands [i];
			// Succeeds on the first land that both contains the target and is owned by the group
			// opposite the agent's.
			if (stageLand.IsIn (_targetObj) && stageLand.GroupId == (int)AcBattleUtility.GetGroupIdInverse (_groupId)) {
				return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲット(味方)が味方エリア内にいる場合。
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象の味方が味方エリア内?")]
[TaskDescription("ターゲット(味方)が味方エリア内にいる場合。")]
public class BtCndTargettingFriendInFriendArea : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		if (_targetObj == null || _targetObj.Type != battle.TARGET_TYPE.PLAYER || _targetObj.GroupId != (int)_groupId) {
			return TaskStatus.Failure;
		}
		List<AcStageLand> stageLands = AcBattleController.GetAllLandPoint ();
		for (int i = 0; i < stageLands.Count; ++i) {
			AcStageLand stageLand = stageLands [i];
			// Same scan as the enemy-area variant, but the land must be owned by the agent's own
			// group.
			if (stageLand.IsIn (_targetObj) && stageLand.GroupId == (int)_groupId) {
				return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが味方XXの場合。
/// </summary>
[TaskCategory("Cps/Target")]
[TaskName("対象が味方XX?")]
[TaskDescription("ターゲットが味方XXの場合")]
public class BtCndTargettingFriendNo : BtCndHasAiParamLink {
	public SharedInt No;

	private List<AcBattlePlayer> players;

	public override void OnAwake () {
		players = new List<AcBattlePlayer> ();
	}

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		if (_targetObj == null) {
			return TaskStatus.Failure;
		}
		// Lists the agent's own group; indexing then follows BtCndTargettingEnemyNo.
		AcAIUtility.GetPlayersByGroupId (_groupId, players);
		int playerNo = No.Value - 1;
		return (playerNo >= 0 && playerNo < players.Count) && (players[playerNo].Id == _targetObj.Id)
			? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットまでの距離がXXm以内の場合。
/// </summary>
[TaskCategory("Cps/Target")]
[TaskName("対象がXXm以内?")]
[TaskDescription("ターゲットまでの距離がXXm以内の場合。(NavMesh変更済み)")]
public class BtCndTargettingInRange : BtCndHasAiParamLink {
	/// <summary>
	/// Compared against the path length from TryGetDistanceByNavMesh, not a straight-line distance.
	/// </summary>
	public SharedFloat Range;

	/// <summary>
	/// Passed to TryGetDistanceByNavMesh on every tick instead of being created there.
	/// </summary>
	private NavMeshPath path;

	public override void OnAwake () {
		path = new NavMeshPath ();
	}

	/// <summary>
	/// ターゲットまでの距離がXXm以内
	/// </summary>
	/// <returns></returns>
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		if (_targetObj != null) {
			float distance;
			// If no distance can be obtained, the task fails, so InRange and NotInRange can both
			// fail for the same target.
			if (AcAIUtility.TryGetDistanceByNavMesh (_hero.trans.position, _targetObj.trans.position, path, out distance, true)) {
				// Inclusive bound: a distance exactly equal to Range satisfies both this task and
				// BtCndTargettingNotInRange.
				if (distance <= Range.Value) {
					return TaskStatus.Success;
				}
			}
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットまでの距離がXXm以上の場合。
/// </summary>
[TaskCategory("Cps/Target")]
[TaskName("対象がXXm以上?")]
[TaskDescription("ターゲットまでの距離がXXm以上の場合。(NavMesh変更済み)")]
public class BtCndTargettingNotInRange : BtCndHasAiParamLink {
	public SharedFloat Range;

	private NavMeshPath path;

	public override void OnAwake () {
		path = new NavMeshPath ();
	}

	/// <summary>
	/// ターゲットまでの距離がXXm以上
	/// </summary>
	/// <returns></returns>
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		if (_targetObj != null) {
			float distance;
			if (AcAIUtility.TryGetDistanceByNavMesh (_hero.trans.position, _targetObj.trans.position, path, out distance, true)) {
				// Inclusive, so a target at exactly Range metres passes both range tasks.
				if (distance >= Range.Value) {
					return TaskStatus.Success;
				}
			}
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットのターゲットが相手拠点の場合。
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象の対象が相手拠点?")]
[TaskDescription("ターゲットのターゲットが相手拠点の場合")]
public class BtCndTargettingTargetBaseEnemy : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//ターゲットがPLAYERかのチェック
		AcBattleObject targetObj = AcBattleUtility.CheckTarget(_targetObj, battle.TARGET_TYPE.PLAYER, EGroupId.None, false);
		// The target must be a player of any group; EGroupId.None with false is passed to
		// CheckTarget.
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		//ターゲットのターゲットの取得
		AcBattlePlayer targetPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId (targetObj.Id);
		// Finds the battle player by treating the target's Id as a user id; if none is found, the
		// task fails.
		if (targetPlayer == null) {
			return TaskStatus.Failure;
		}
		// Without a linked hero controller there is no HeroControlLink to read the target's own
		// target from.
		if (!targetPlayer.IsHeroControllerLinked ()) {
			return TaskStatus.Failure;
		}
		//相手拠点かのチェック
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (targetPlayer.HeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, _groupId, true);
		// Tests the target's target as a land, with the same _groupId and trailing true pattern as
		// BtCndTargettingBaseEnemy.
		return battleObj != null ? TaskStatus.Success : TaskStatus.Failure;
	}
}
