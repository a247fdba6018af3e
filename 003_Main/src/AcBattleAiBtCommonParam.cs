/*
 * Singleton that keeps a snapshot of battle values for the AI trees: remaining time, number of
 * bases on the map, bases held by each team and team levels, all reached through static
 * properties. Awake arms the Setup state; the first Update while the battle runs caches the land
 * list and total, then switches to Running, which refreshes the timer and recounts held bases
 * every frame. GameTime written through a setter is overwritten on the next Running frame, the
 * counts too whenever the total is above zero, while team levels are never written by Update.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AcBattleAiBtCommonParam : Singleton<AcBattleAiBtCommonParam> {
	/////////////////////////////////////////////////////////////////////////////////////////////////
	//[ENUM 宣言]
	////////////////////////////////////////////////////////////////////////////////////////////////
	private enum EUpdateState {
		None = 0,
		Setup,
		Running,
	}


	/////////////////////////////////////////////////////////////////////////////////////////////////
	// [Serialize Field]
	////////////////////////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private float m_gameTime = 180.0f;						// ゲーム残り時間(秒)
	[SerializeField]
	private int m_totalBaseCount = 5;						// マップ上にある拠点の合計数
	[SerializeField]
	private int m_teamLevelBlue = 1;					// Blueのチームレベル
	/// <summary>
	/// Red team level; like the Blue one, it changes only through its static property.
	/// </summary>
	[SerializeField]
	private int m_teamLevelRed = 1;	

	[SerializeField]
	private int m_captureBaseCountBlue;						// Blueチームが占領中の拠点数
	[SerializeField]
	private int m_captureBaseCountRed;						// Redチームが占領中の拠点数

	/// <summary>
	/// When set in the inspector, Update returns at once and the serialized values stay as they
	/// are.
	/// </summary>
	[SerializeField]
	private bool m_isDebugNotUpdate;
	/// <summary>
	/// Goes from Setup to Running once and never back.
	/// </summary>
	private EUpdateState m_updateState;

	/// <summary>
	/// Cached in setup and scanned every Running frame; cleared and released on destroy.
	/// </summary>
	private List<AcStageLand> m_stageLandLink;


	/////////////////////////////////////////////////////////////////////////////////////////////////
	// [Property]
	////////////////////////////////////////////////////////////////////////////////////////////////
	public AcBattleAiBtCommonParam() {
	}

	public static float GameTime {
		get {
			return Singleton<AcBattleAiBtCommonParam>.Instance.m_gameTime;
		}

		set {
			Singleton<AcBattleAiBtCommonParam>.Instance.m_gameTime = value;
		}
	}
	public static int TotalBaseCount {
		get {
			return Singleton<AcBattleAiBtCommonParam>.Instance.m_totalBaseCount;
		}

		set {
			Singleton<AcBattleAiBtCommonParam>.Instance.m_totalBaseCount = value;
		}
	}
	public static int CaptureBaseCountBlue {
		get {
			return Singleton<AcBattleAiBtCommonParam>.Instance.m_captureBaseCountBlue;
		}

		set {
			Singleton<AcBattleAiBtCommonParam>.Instance.m_captureBaseCountBlue = value;
		}
	}
	public static int CaptureBaseCountRed {
		get {
			return Singleton<AcBattleAiBtCommonParam>.Instance.m_captureBaseCountRed;
		}

		set {
			Singleton<AcBattleAiBtCommonParam>.Instance.m_captureBaseCountRed = value;
		}
	}
	public static int TeamLevelBlue {
		get {
			return Singleton<AcBattleAiBtCommonParam>.Instance.m_teamLevelBlue;
		}

		set {
			Singleton<AcBattleAiBtCommonParam>.Instance.m_teamLevelBlue = value;
		}
	}
	public static int TeamLevelRed {
		get {
			return Singleton<AcBattleAiBtCommonParam>.Instance.m_teamLevelRed;
		}

		set {
			Singleton<AcBattleAiBtCommonParam>.Instance.m_teamLevelRed = value;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// [Protected Mthods]
	////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnDestroy () {
		if(m_stageLandLink != null) {
			m_stageLandLink.Clear();
			m_stageLandLink = null;
		}

		base.OnDestroy();
	}

	/// <summary>
	/// Only arms setup here; the land list and timer are read later, once the battle is running.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		m_updateState = EUpdateState.Setup;
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// [Private Methods]
	////////////////////////////////////////////////////////////////////////////////////////////////
	private void Update () {
		if(m_isDebugNotUpdate == true) {
			return;
		}

		if( ! AcBattleUtility.IsBattleRunning() ) {
			return;
		}

		switch(m_updateState) {
		case EUpdateState.Setup:
			_updateSetup();
			break;
		case EUpdateState.Running:
			_updateRunning();
			break;
		}
	}

	/// <summary>
	/// Runs once. A null or empty land list gives a total of 0, which later stops Running from
	/// touching the list.
	/// </summary>
	private void _updateSetup() {
		// ゲーム残り時間
		m_gameTime = AcBattleController.GameTimer;
		// ステージの拠点リストを初期化
		m_stageLandLink = AcBattleController.GetAllLandPoint();
		// マップ上にある拠点数
		m_totalBaseCount = !LcUtility.IsNullOrEmpty(m_stageLandLink) ? m_stageLandLink.Count : 0;

		// 拠点数をリセット
		m_captureBaseCountBlue = 0;
		m_captureBaseCountRed = 0;

		// Switching last means the next frame runs _updateRunning with the list and total already
		// in place.
		m_updateState = EUpdateState.Running;
	}

	/// <summary>
	/// Recounts from zero each frame: GroupId 1 adds to Blue, 2 to Red, anything else to neither.
	/// Lands with groups 1, 1, 2, 0, 0 give Blue 2 and Red 1.
	/// </summary>
	private void _updateRunning() {
		// ゲーム残り時間
		m_gameTime = AcBattleController.GameTimer;

		// 占領済拠点数取得
		if( 0 < m_totalBaseCount ) {
			m_captureBaseCountBlue = 0;
			m_captureBaseCountRed = 0;

			for(int i = 0; i < m_stageLandLink.Count; i++) {
				if( m_stageLandLink[i].GroupId == 1 ) {
					m_captureBaseCountBlue++;
				} else if( m_stageLandLink[i].GroupId == 2 ) {
					m_captureBaseCountRed++;
				}
			}
		}
	}
}
