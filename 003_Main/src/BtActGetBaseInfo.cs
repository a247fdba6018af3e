/*
 * Action that describes one base, chosen by team-relative number: NavMesh distance from the hero,
 * who holds it, whether it is being captured or guarded, and its area sizes. Ownership compares
 * the land's GroupId with the hero's: friendly on a match, free when the land is Other, enemy when
 * it differs and is neither Other nor None. A None land for a different hero group sets all three
 * to false. A missing land zeroes every output and fails; an invalid base number fails without
 * writing them.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps/Get"), TaskName("拠点XX情報"), TaskDescription("拠点XXの情報を取得。(NavMesh変更済み)")]
public class BtActGetBaseInfo : BtActHasAiParam {
	public SharedInt		BaseNoToGet;		// 拠点番号 1: Blue側 一番近い, 5: Red側 一番近い
	// Result
	public SharedFloat		Distance;			// 距離
	public SharedBool		IsFriendBase;		// 味方の拠点か
	public SharedBool		IsEnemyBase;		// 敵の拠点か
	public SharedBool		IsFreeBase;			// だれのものでもない拠点か
	public SharedBool		IsCapturing;		// 攻め中か
	public SharedBool		IsGuarding;			// 守備中か
	public SharedFloat		MaxAreaSize;		// 拠点の攻めきれるエリアの最大サイズ
	public SharedFloat		CurrentAreaSize;	// 拠点の攻めきれるエリアの現在サイズ

	/// <summary>
	/// Path buffer reused across updates.
	/// </summary>
	private NavMeshPath		path;

	public override void OnAwake () {
		path = new NavMeshPath();
	}

	public override TaskStatus OnUpdate () {
		if(!_isValid()) {
			return TaskStatus.Failure;
		}

		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, BaseNoToGet.Value);
		if(landId == EStageLandId.None) {
			return TaskStatus.Failure;
		}

		AcStageLand land = AcBattleController.GetLandPoint((int)landId);

		if(land == null) {
			Distance.Value = 0.0f;
			IsFriendBase.Value = false;
			IsEnemyBase.Value = false;
			IsFreeBase.Value = false;
			IsCapturing.Value = false;
			IsGuarding.Value = false;
			MaxAreaSize.Value = 0.0f;
			CurrentAreaSize.Value = 0.0f;
			return TaskStatus.Failure;
		}

		float distance;

		// With no complete path Distance becomes 0, the same value as standing on the base, so the
		// two cases cannot be told apart from Distance alone.
		if(AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, land.trans.position, path, out distance, true)) {
			Distance.Value = distance;
		} else {
			Distance.Value = 0.0f;
		}

		if( _hero.GroupId == (land.GroupId) ) {
			IsFriendBase.Value = true;
		} else {
			IsFriendBase.Value = false;
		}

		if(_hero.GroupId != (land.GroupId) && land.GroupId != (int)EGroupId.Other && land.GroupId != (int)EGroupId.None) {
			IsEnemyBase.Value = true;
		} else {
			IsEnemyBase.Value = false;
		}
		
		if(land.GroupId == (int)EGroupId.Other) {
			IsFreeBase.Value = true;
		} else {
			IsFreeBase.Value = false;
		}

		IsCapturing.Value = land.IsCapturing;
		IsGuarding.Value = land.IsGuarding;
		MaxAreaSize.Value = land.MaxAreaSize;
		CurrentAreaSize.Value = land.AreaSize;

		return TaskStatus.Success;
	}
}
