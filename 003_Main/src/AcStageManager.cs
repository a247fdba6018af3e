/*
 * Loads an arena stage scene additively, adopts its root Stage object, and is the single front for
 * everything the battle asks of the loaded AcStage. LoadStage by id resolves a master-data record
 * to a scene name. The string overload runs StateLoadStage, which removes the previous stage,
 * waits for the asset-bundle scene load, then finds and reparents the new root. Until an AcStage
 * component has been found, each query returns a neutral value (null, false, 0, an empty list or a
 * 2.0 grid size) and each command does nothing. m_isLoading blocks overlapping loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

//--------------------------------------------------------------------
// ステージを操作するクラス
//--------------------------------------------------------------------

public class AcStageManager : MonoBehaviour, LiIsReady {
	// 読み込み中
	private bool m_isLoading = false;

	// 読み込んだステージ
	private GameObject m_goLoadedStage = null;

	/// <summary>
	/// Set only when the new root carries an AcStage; every forwarding method checks this value.
	/// </summary>
	private AcStage m_loadedStage = null;

	/// <summary>
	/// Overwritten by each LoadStage(int) call, with null when the id is unknown. LoadStage(string)
	/// leaves it as it was.
	/// </summary>
	private AcMasterDataArenaStageInfoRecord m_stageInfoRecordLink = null;

	void OnDestroy() {
		// Drops the master-data record reference when the manager is destroyed.
		m_stageInfoRecordLink = null;
	}

	// -------------------------------------------
	// public methods
	public bool IsReady() {
		// Ready means a stage component was found, not merely that a load finished.
		return m_loadedStage != null;
	}

	public bool IsLoading() {
		return m_isLoading;
	}

	public bool IsValidCamera() {
		if( m_loadedStage == null ) return false;
		return m_loadedStage.IsValidCamera();
	}

	public Camera GetStageCamera() {
		if( IsValidCamera() ) {
			// Includes inactive children, so a disabled camera object under the controller is
			// still found.
			return m_loadedStage.m_StageCameraController.GetComponentInChildren<Camera>(true);
		}
		return null;
	}

	// ステージを読み込む
	public void LoadStage( int aStageId ) {
		// Stored before loading starts so GetStageInfoRecord can return it once the stage exists.
		m_stageInfoRecordLink = AcMasterDataArenaStageInfo.GetById(aStageId);

		if (m_stageInfoRecordLink != null) {
			LoadStage(m_stageInfoRecordLink.file);
		} else {
			// For an unknown id, an error is logged, no load starts, and the stored record is now
			// null.
			Debug.LogErrorFormat("Can't find arena stage info record : {0}", aStageId);
		}
	}
	public void LoadStage( string aStageName ) {
		// Ignores requests while a load runs; the name is dropped, not queued.
		if(m_isLoading) {
			return;
		}

		// The coroutine runs synchronously up to its first yield, so m_isLoading is already true
		// when this returns, unless the game is exiting.
		StartCoroutine(StateLoadStage(aStageName));
	}
	private IEnumerator StateLoadStage( string aStageName ) {

		// When the battle is exiting, nothing is loaded and the flag stays false.
		if(AcBattleController.IsGameExit) yield break;
		// フラグを立てる
		m_isLoading = true;

		// 前に読み込んだステージを削除する
		if(m_goLoadedStage != null) {
			GameObject.Destroy(m_goLoadedStage);
			m_goLoadedStage = null;
		}

		// 読み込み状態
		bool isStageLoaded = false;

		LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;

		// Finally sets the flag when the observable terminates, so the wait loop below ends once
		// the load sequence is over.
		LcAssetBundleLoaderEx.LoadSceneAsObservable(aStageName, UnityEngine.SceneManagement.LoadSceneMode.Additive)
		.Finally(()=>
		{
			isStageLoaded = true;
		})
		.Subscribe(
		_=>
		{
		});

		// ステージ読み込み
		while( !isStageLoaded )
		{

			// Polls one frame at a time until the Finally callback runs.
			yield return null;
		}

		// The leading slash matches only a root-level object named Stage. Earlier stages were
		// moved under this manager, so they no longer match. Parenting the new one here lets the
		// next load destroy it through m_goLoadedStage.
		m_goLoadedStage = GameObject.Find( "/Stage" );
		if( m_goLoadedStage != null ) {
			m_goLoadedStage.transform.SetParent(this.transform);
			// If no root Stage is found, m_loadedStage is not reassigned.
			m_loadedStage = m_goLoadedStage.GetComponent<AcStage>();
		}

		// フラグを降ろす
		m_isLoading = false;
	}

	// カメラを再生する
	public void PlayCamera( int aGroupId ) {
		if( m_loadedStage != null ) {
			m_loadedStage.PlayCamera(aGroupId);
		}
	}

	// カメラを停止する
	public void StopCamera() {
		if( m_loadedStage != null ) {
			m_loadedStage.StopCamera();
		}
	}

	public void ChangeLandList(int aId) {
		if( m_loadedStage != null ) {
			AcStageMultiLandListHolder multi_land = m_loadedStage.gameObject.GetComponent<AcStageMultiLandListHolder>();
			// aId indexes LandListRoots directly, so it must be a valid index, and the stage must
			// carry an AcStageMultiLandListHolder.
			m_loadedStage.SetupLandPoints(multi_land.LandListRoots[aId], true);
		}
	}

	public void EnableAllLand() {
		if( m_loadedStage != null ) {
			m_loadedStage.EnableAllLand();
		}
	}

	public void DisableAllLand() {
		if( m_loadedStage != null ) {
			m_loadedStage.DisableAllLand();
		}
	}

	public void EnableLiveArea() {
		if( m_loadedStage != null ) {
			m_loadedStage.EnableLiveArea();
		}
	}

	public void DisableLiveArea() {
		if( m_loadedStage != null ) {
			m_loadedStage.DisableLiveArea();
		}
	}

	public void EnableLiveAreaBlue() {
		if( m_loadedStage != null ) {
			m_loadedStage.EnableLiveAreaBlue();
		}
	}

	public void EnableLiveAreaRed() {
		if( m_loadedStage != null ) {
			m_loadedStage.EnableLiveAreaRed();
		}
	}

	public void StopSyncLand() {
		if( m_loadedStage != null ) {
			m_loadedStage.StopSyncLand();
		}
	}

	public Transform GetRespawnPoint( int aGroupId, int aPointId ) {
		if( m_loadedStage == null ) return null;
		return m_loadedStage.GetRespawnPoint(aGroupId, aPointId);
	}

	public Transform GetResultPoint( int aGroupId, int aPointId ) {
		if( m_loadedStage == null ) return null;
		return m_loadedStage.GetResultPoint(aGroupId, aPointId);
	}

	public int CalcWinnerGroup() {
		if( m_loadedStage == null ) return 0;
		return m_loadedStage.CalcWinnerGroup();
	}

	public List<AcStageLand> GetLandPointList() {
		// Returns a new empty list rather than null, so callers can iterate without checks.
		if( m_loadedStage == null ) return new List<AcStageLand>();
		return m_loadedStage.GetLandPointList();
	}

	public AcStageLand GetLandPoint( int aLandId ) {
		if( m_loadedStage == null ) return null;
		return m_loadedStage.GetLandPoint(aLandId);
	}

	public List<AcStageRelayPoint> GetRelayPointList() {
		if( m_loadedStage == null ) return new List<AcStageRelayPoint>();
		return m_loadedStage.GetRelayPointList();
	}

	public AcStageRelayPoint GetRelayPoint( int aId ) {
		if( m_loadedStage == null ) return null;
		return m_loadedStage.GetRelayPoint(aId);
	}

	public bool IsAllLandDestroyed( int aGroupId ) {
		if( m_loadedStage == null ) return false;
		return m_loadedStage.IsAllLandDestroyed(aGroupId);
	}

	public int  GetCapturedLandNum( int aGroupId ) {
		if( m_loadedStage == null ) return 0;
		return m_loadedStage.GetCapturedLandNum(aGroupId);
	}

	public void GetEnteredBattleObjectArea( AcBattleObject aObj, List<AcStageLand> buffer ) {
		if( m_loadedStage == null ) return;
		m_loadedStage.GetEnteredBattleObjectArea(aObj, buffer);
	}

	public AcStageLand GetNearestLand( Vector3 aPos, int aGroupId ) {
		if( m_loadedStage == null ) return null;
		// aPos is a local copy, so passing it by ref cannot change the caller's vector.
		return m_loadedStage.GetNearestLand(ref aPos, aGroupId);
	}

	public AcStageLand GetNearestDangerLand( Vector3 aPos, int aGroupId ) {
		if( m_loadedStage == null ) return null;
		return m_loadedStage.GetNearestDangerLand(ref aPos, aGroupId);
	}

	public Transform GetOverheadCameraPosition() {
		if( m_loadedStage == null ) return null;
		return m_loadedStage.GetOverheadCameraPosition();
	}

	public float GetGroundGridSize() {
		// Falls back to a grid size of 2.0 when no stage is loaded.
		if( m_loadedStage == null ) return 2.0f;
		return m_loadedStage.GetGroundGridSize();
	}

	public MinimapInfo GetMinimapInfo() {
		if( m_loadedStage == null ) return null;
		return m_loadedStage.GetMinimapInfo();
	}

	// -------------------------------------------
	// ライティング用
	// -------------------------------------------

	/// <summary>
	/// フォッグ密度 を リザルト/リプレイ 用に設定.
	/// </summary>
	public void AdatpFogDensity() {
		// The lighting commands below forward to the loaded stage and are skipped when none is
		// loaded.
		if (m_loadedStage != null) {
			m_loadedStage.AdatpFogDensity();
		}
	}

	/// <summary>
	/// フォッグ密度 を バトルスタート 用に設定.
	/// </summary>
	public void AdatpFogDensityStart() {
		if (m_loadedStage != null) {
			m_loadedStage.AdatpFogDensityStart();
		}
	}

	/// <summary>
	/// ディレクショナルライトの回転を デフォルト に合わせます.
	/// </summary>
	public void AdaptDirectionalLightRotationDefault() {
		if (m_loadedStage != null) {
			m_loadedStage.AdaptDirectionalLightRotationDefault();
		}
	}

	/// <summary>
	/// ディレクショナルライトの回転を WIN-BLUE に合わせます.
	/// </summary>
	public void AdaptDirectionalLightRotationWinBlue(Quaternion? winLightRotation = null) {
		if (m_loadedStage != null) {
			m_loadedStage.AdaptDirectionalLightRotationWinBlue(winLightRotation);
		}
	}

	/// <summary>
	/// ディレクショナルライトの回転を WIN-RED に合わせます.
	/// </summary>
	public void AdaptDirectionalLightRotationWinRed(Quaternion? winLightRotation = null) {
		if (m_loadedStage != null) {
			m_loadedStage.AdaptDirectionalLightRotationWinRed(winLightRotation);
		}
	}

	/// <summary>
	/// 主人公×特殊 の ディレクショナルライトの強さ を反映します.
	/// </summary>
	public void AdaptDirectionalLightIntensityHeroSpecial() {
		if (m_loadedStage != null) {
			m_loadedStage.AdaptDirectionalLightIntensityHeroSpecial();
		}
	}

	/// <summary>
	/// ディレクショナルライトを デフォルト に戻します.
	/// </summary>
	public void RevertDirectionalLightDefault() {
		if (m_loadedStage != null) {
			m_loadedStage.RevertDirectionalLightDefault();
		}
	}

	public Light GetDireactionalLight() {
		if (m_loadedStage == null) { return null; }

		return m_loadedStage.GetDireactionalLight();
	}
	public AcMasterDataArenaStageInfoRecord GetStageInfoRecord() {
		if (m_loadedStage == null) { return null; }

		// Returns the record only once a stage component exists, even if LoadStage(int) already
		// stored it.
		return m_stageInfoRecordLink;
	}
}
