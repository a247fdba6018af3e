/*
 * Static helpers that behaviour-tree tasks call for team and distance questions during a battle.
 * Base numbers 1–5 count from each team's own side, so BaseNoToLandId and LandIdToBaseNo keep the
 * A–E order for Blue and mirror it for every other group. Distances are either straight-line or
 * the summed corner lengths of a NavMesh path. The list queries clear the caller's list before
 * filling it, and the player queries walk AcBattlePlayerManager.BattlePlayerList in order,
 * filtering by group, HP or both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// BATTLE AI : BehaviorTree 便利メソッド集
/// </summary>
public static class AcAIUtility {
	/// <summary>
	/// Blue counts A to E as 1 to 5; any other group counts from E, so base 1 is E for Red and base
	/// 3 is C for both. Numbers outside 1–5 give None.
	/// </summary>
	public static EStageLandId BaseNoToLandId(EGroupId groupId, int baseNo) {
		switch( baseNo ) {
		case 1:
			return groupId == EGroupId.Blue ? EStageLandId.A : EStageLandId.E;
		case 2:
			return groupId == EGroupId.Blue ? EStageLandId.B : EStageLandId.D;
		case 3:
			return groupId == EGroupId.Blue ? EStageLandId.C : EStageLandId.C;
		case 4:
			return groupId == EGroupId.Blue ? EStageLandId.D : EStageLandId.B;
		case 5:
			return groupId == EGroupId.Blue ? EStageLandId.E : EStageLandId.A;
		default:
			return EStageLandId.None;
		}
	}

	/// <summary>
	/// Inverse of BaseNoToLandId: land D is base 4 for Blue and 2 for any other group. Ids outside
	/// A–E give 0, which BaseNoToLandId maps to None.
	/// </summary>
	public static int LandIdToBaseNo(EGroupId groupId, EStageLandId landId) {
		switch( landId ) {
		case EStageLandId.A:
			return groupId == EGroupId.Blue ? 1 : 5;
		case EStageLandId.B:
			return groupId == EGroupId.Blue ? 2 : 4;
		case EStageLandId.C:
			return groupId == EGroupId.Blue ? 3 : 3;
		case EStageLandId.D:
			return groupId == EGroupId.Blue ? 4 : 2;
		case EStageLandId.E:
			return groupId == EGroupId.Blue ? 5 : 1;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Range is compared squared to avoid a square root. The cone uses half of angleDegree, so 90
	/// allows ±45° and the dot product must exceed cos 45° ≈ 0.707. A target at the same position
	/// normalizes to zero, so it passes only when angleDegree is above 180.
	/// </summary>
	public static bool IsInFrontRange(Transform source, Transform target, float range, float angleDegree) {
		Vector3 dirSourceToPoint = target.position - source.position;

		if(dirSourceToPoint.sqrMagnitude <= range * range) {
			Vector3 directionToTarget = dirSourceToPoint.normalized;

			if(Vector3.Dot(source.TransformDirection(Vector3.forward), directionToTarget) > Mathf.Cos(angleDegree * Mathf.Deg2Rad * 0.5f)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Searches all areas (mask -1) and writes into the caller's reusable path. Corners (0,0,0),
	/// (3,0,4) and (3,0,10) give 5 + 6 = 11. Partial paths count only when isAllowCompletePathOnly
	/// is false; on failure distance stays 0.
	/// </summary>
	public static bool TryGetDistanceByNavMesh(Vector3 source, Vector3 target, NavMeshPath path, out float distance, bool isAllowCompletePathOnly = true) {
		distance = 0.0f;

		if( NavMesh.CalculatePath(source, target, -1, path) ) {
			if( path.status == NavMeshPathStatus.PathComplete || !isAllowCompletePathOnly ) {
				for(int i = 0; i < path.corners.Length - 1; i++) {
					distance += (path.corners[i] - path.corners[i + 1]).magnitude;
				}
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Keeps living players whose complete path length from center is at most range, so a player
	/// close in a straight line but unreachable is left out. The shared path is overwritten for
	/// each player.
	/// </summary>
	public static void GetAlivePlayersInRangeNavMesh(Vector3 center, float range, NavMeshPath path, List<AcBattlePlayer> resultPlayers) {
		resultPlayers.Clear();

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++) {
			AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[i];

			if( player.HeroLink.Hp <= 0 ) {
				continue;
			}

			float distance;
	
			if( TryGetDistanceByNavMesh(center, player.HeroLink.trans.position, path, out distance, true) ) {
				if( distance <= range ) {
					resultPlayers.Add(player);
				}
			}
		}
	}

	/// <summary>
	/// Straight-line variant: range 10 accepts lands whose squared distance is at most 100.
	/// </summary>
	public static void GetLandsInRange(Vector3 center, float range, List<AcStageLand> resultLands) {
		resultLands.Clear();

		List<AcStageLand> stageLandLink = AcBattleController.GetAllLandPoint();

		for(int i = 0; i < stageLandLink.Count; i++) {
			AcStageLand landPoint = stageLandLink[i];

			if( ( landPoint.trans.position - center).sqrMagnitude <= range * range ) {
				resultLands.Add(landPoint);
			}
		}
	}

	/// <summary>
	/// NavMesh variant of GetLandsInRange; lands with no complete path are skipped.
	/// </summary>
	public static void GetLandsInRangeNavMesh(Vector3 center, float range, NavMeshPath path, List<AcStageLand> resultLands) {
		resultLands.Clear();

		List<AcStageLand> stageLandLink = AcBattleController.GetAllLandPoint();

		for(int i = 0; i < stageLandLink.Count; i++) {
			AcStageLand landPoint = stageLandLink[i];

			float distance;
	
			if( TryGetDistanceByNavMesh(center, landPoint.trans.position, path, out distance, true) ) {
				if( distance <= range ) {
					resultLands.Add(landPoint);
				}
			}
		}
	}

	/// <summary>
	/// Each player stores GroupId as an int, so the enum is cast for the comparison; HP is not
	/// checked.
	/// </summary>
	public static void GetPlayersByGroupId(EGroupId groupId, List<AcBattlePlayer> resultPlayers) {
		resultPlayers.Clear();

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++) {
			AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[i];

			if(player.GroupId == (int)groupId) {
				resultPlayers.Add(player);
			}
		}
	}

	public static void GetAlivePlayersByGroupId(EGroupId groupId, List<AcBattlePlayer> resultPlayers) {
		resultPlayers.Clear();

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++) {
			AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[i];

			if(player.HeroLink.Hp > 0 && player.GroupId == (int)groupId) {
				resultPlayers.Add(player);
			}
		}
	}

	/// <summary>
	/// Only living, controller-linked players of the opposite group are checked, and the link check
	/// runs before HeroControlLink is read.
	/// </summary>
	public static bool IsPlayerAttacked(AcBattlePlayer player) {
		int targetGroupId = (int)AcBattleUtility.GetGroupIdInverse((EGroupId)player.GroupId);

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++) {
			AcBattlePlayer p = AcBattlePlayerManager.BattlePlayerList[i];

			if(p.GroupId != targetGroupId || !p.IsHeroControllerLinked() || p.HeroLink.Hp <= 0) {
				continue;
			}

			if(p.HeroLink.IsAnyAttacking() && p.HeroControlLink.TargetObj == player.HeroLink) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// チーム内のプレイヤーを、
	/// 追加された順で指定インデックスのものを取得します。
	/// </summary>
	public static AcBattlePlayer GetPlayerByIndexInTeam(int index, EGroupId groupId) {
		// Counts only members of the group, so index 1 is the second member in list order even
		// when other groups sit between; null when the group has index or fewer members.
		int currentIndex = 0;

		for(int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++) {
			AcBattlePlayer player = AcBattlePlayerManager.BattlePlayerList[i];

			if(player.GroupId == (int)groupId) {
				if(currentIndex == index) {
					return player;
				}
				currentIndex++;
			}
		}

		return null;
	}

	public static void GetLandsByGroupId(EGroupId groupId, List<AcStageLand> resultLands) {
		resultLands.Clear();

		List<AcStageLand> stageLandLink = AcBattleController.GetAllLandPoint();

		for(int i = 0; i < stageLandLink.Count; i++) {
			AcStageLand landPoint = stageLandLink[i];

			if(landPoint.GroupId == (int)groupId) {
				resultLands.Add(landPoint);
			}
		}
	}

	/// <summary>
	/// Copies field by field into the existing target, so every holder of that record sees the new
	/// values.
	/// </summary>
	public static void CopyCameraParameter(AcMasterDataHeroCameraRecord source, AcMasterDataHeroCameraRecord target) {
		target.id = source.id;
		target.type = source.type;
		target.pos_x = source.pos_x;
		target.pos_y = source.pos_y;
		target.pos_z = source.pos_z;
		target.pos_comp = source.pos_comp;
		target.look_x = source.look_x;
		target.look_y = source.look_y;
		target.look_z = source.look_z;
		target.look_comp = source.look_comp;
		target.fov = source.fov;
		target.fov_comp = source.fov_comp;
		target.shake_pos_freq = source.shake_pos_freq;
		target.shake_rot_freq = source.shake_rot_freq;
		target.shake_pos_amount = source.shake_pos_amount;
		target.shake_rot_amount = source.shake_rot_amount;
		target.reset = source.reset;
	}
}
