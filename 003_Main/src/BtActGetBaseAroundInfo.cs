/*
 * Action that reports, for one base chosen by team-relative number, how many living friends and
 * enemies have a complete NavMesh path to it within Range, and how far the nearest of each stands.
 * Players come from GetAlivePlayersInRangeNavMesh and are then split by group. Results go into
 * shared variables; a missing land zeroes them and fails, while an invalid base number fails
 * without writing them.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System.Collections.Generic;

[TaskCategory("Cps/Get"), TaskName("拠点XX周囲情報"), TaskDescription("拠点XXの周囲情報を取得。(NavMesh変更済み)")]
public class BtActGetBaseAroundInfo : BtActHasAiParam {
	public SharedInt		BaseNoToGet;		// 拠点番号 1: Blue側 一番近い, 5: Red側 一番近い
	public SharedFloat		Range;				// 範囲

	// Result
	public SharedInt		EnemyCount;			// 敵味方
	public SharedInt		FriendCount;
	public SharedFloat		DistanceToNearestEnemy;	// 距離
	public SharedFloat		DistanceToNearestFriend;

	/// <summary>
	/// Buffers created once in OnAwake and reused every update; the utility call clears players
	/// before refilling it.
	/// </summary>
	private List<AcBattlePlayer>	players;
	private NavMeshPath		path;

	public override void OnAwake () {
		players = new List<AcBattlePlayer>();
		path = new NavMeshPath();
	}

	public override TaskStatus OnUpdate () {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}

		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, BaseNoToGet.Value);
		// Base numbers outside 1–5 fail here, so the outputs keep their previous values.
		if(landId == EStageLandId.None) {
			return TaskStatus.Failure;
		}

		AcStageLand land = AcBattleController.GetLandPoint((int)landId);

		if(land != null) {

			AcAIUtility.GetAlivePlayersInRangeNavMesh(land.trans.position, Range.Value, path, players);

			float nearestEnemyDist = float.MaxValue;
			float nearestFriendDist = float.MaxValue;
			int numEnemies = 0;
			int numFriends = 0;

			for(int i = 0; i < players.Count; i++) {
				AcBattlePlayer p = players[i];

				// Straight-line distance, so it can be shorter than the path length used to filter
				// by Range.
				float distanceToTarget = (land.trans.position - p.HeroLink.trans.position).magnitude;

				// Players of groups other than this team and its inverse are counted in neither
				// total.
				if(p.GroupId == (int)_groupId) {
					numFriends++;

					if(distanceToTarget < nearestFriendDist) {
						nearestFriendDist = distanceToTarget;
					}
				} else if(p.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId)) {
					numEnemies++;

					if(distanceToTarget < nearestEnemyDist) {
						nearestEnemyDist = distanceToTarget;
					}
				}
			}

			EnemyCount.Value = numEnemies;
			FriendCount.Value = numFriends;
			// A side with no players reports 0 rather than float.MaxValue, so read each distance
			// together with its count.
			DistanceToNearestEnemy.Value = numEnemies <= 0 ? 0.0f : nearestEnemyDist;
			DistanceToNearestFriend.Value = numFriends <= 0 ? 0.0f : nearestFriendDist;

			return TaskStatus.Success;
		} else {
			EnemyCount.Value = 0;
			FriendCount.Value = 0;
			DistanceToNearestEnemy.Value = 0.0f;
			DistanceToNearestFriend.Value = 0.0f;

			return TaskStatus.Failure;
		}
	}
}
