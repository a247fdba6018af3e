/*
 * Runs the battle's result phase as a table-driven state machine. Setup moves straight on to
 * WaitResultSequence, which waits for the static StartResultSequence call. Loading then loads
 * three UI prefabs asynchronously and parents them under this object, entering Running once the
 * third one arrives. Each frame, Running opens one result screen, polls its IsComplete, and then
 * advances; after the last screen it applies the battle result to user data and changes scene to
 * "Main". The Running delegates share m_resultStep and m_isStartRequest, and Awake must build the
 * table before Update or any static call uses it.
 */
using UnityEngine;
using System;
using UniRx;



/// <summary>
/// バトル全体ステートのリザルトフェーズで表示するUIのルート.
/// </summary>
public class AcBattleGuiResultRoot : Singleton<AcBattleGuiResultRoot> {

	// ------------------------------------------------
	// 定数・enum

	private enum EState
	{
		/// <summary>異常.</summary>
		Exception = 0,

		/// <summary>空.</summary>
		Empty,

		/// <summary>セットアップ.</summary>
		Setup,

		/// <summary>リザルト演出待ち.</summary>
		WaitResultSequence,

		/// <summary>読込中.</summary>
		Loading,

		/// <summary>実行中.</summary>
		Running,

		Ignore,
	}


	private enum EEvent
	{
		/// <summary>再戦.</summary>
		Rematch = 0,

		/// <summary>セットアップ終了.</summary>
		EndSetup,

		/// <summary>リザルト演出開始.</summary>
		StartResultSequence,

		/// <summary>ローディング終了.</summary>
		EndLoading,

		/// <summary>リザルト演出終了.</summary>
		EndResultSequence,

		/// <summary>バトル終了.</summary>
		EndBattle,
	}


	/// <summary>
	/// The three paths are loaded together in the Loading state, and _loadEnd waits for a count of
	/// 3, so adding or removing a path means changing that threshold too.
	/// </summary>
	private const string RESOURCE_PATH_RESULT_PLAYER_INFO = "Battle/UI/ResultBattleRank";
	private const string RESOURCE_PATH_RESULT_RADER_GRAPH = "Battle/UI/ResultRadarGraph";
	private const string RESOURCE_PATH_RESULT_REWARD_INFO = "Battle/UI/ResultRewardInfoRoot";


	// ------------------------------------------------
	// メンバ変数

	/// <summary>タスクステートテーブル.</summary>
	private LcStateTableTask<EState, EEvent> m_stateTableTask = null;

	/// <summary>
	/// Index of the current result screen while Running: 0 is battle rank, 1 is radar graph, 2 is
	/// reward info, and any higher value reaches the final branch that applies results and leaves
	/// the scene.
	/// </summary>
	private int m_resultStep;

	/// <summary>
	/// False means the current step's screen has not been opened yet; after Open it is true so
	/// later frames poll IsComplete instead, and each advance resets it to false.
	/// </summary>
	private bool m_isStartRequest;

	//
	// ------------------------------------------------


	/// <summary>
	/// 再戦.
	/// </summary>
	/// <returns>成否</returns>
	public static bool Rematch()
	{
		// Returns false without touching the table when there is no valid instance; in the table
		// only the Empty state maps Rematch to a real state (Setup).
		if( !IsValid == true ){ return false; }
		
		Instance.m_stateTableTask.TransitionState( EEvent.Rematch );

		return true;
	}


	/// <summary>
	/// バトル終了.
	/// </summary>
	/// <returns>成否</returns>
	public static bool EndBattle()
	{
		if( !IsValid == true ){ return false; }
		
		// Every registered state maps EndBattle to Exception in the table built by
		// _initializeMember.
		Instance.m_stateTableTask.TransitionState( EEvent.EndBattle );

		return true;
	}


	/// <summary>
	/// リザルト演出の開始.
	/// </summary>
	/// <returns>成否</returns>
	public static bool StartResultSequence()
	{
		if( !IsValid == true ){ return false; }
		
		// Only WaitResultSequence turns this event into Loading; in every other registered state
		// the table sends it to Exception.
		Instance.m_stateTableTask.TransitionState( EEvent.StartResultSequence );

		return true;
	}


	/// <summary>
	/// メンバの初期化.
	/// </summary>
	private void _initializeMember()
	{
		m_resultStep = 0;
		m_isStartRequest = false;


		m_stateTableTask = new LcStateTableTask<EState, EEvent>(
			EState.Exception, EState.Ignore );

		// ステート遷移設定
		m_stateTableTask.RegistStateTransition( EState.Empty,
			EEvent.Rematch,				EState.Setup,
			EEvent.EndSetup,			EState.Exception,
			EEvent.StartResultSequence,	EState.Exception,
			EEvent.EndLoading,			EState.Exception,
			EEvent.EndResultSequence,	EState.Exception,
			EEvent.EndBattle,			EState.Exception
			);

		m_stateTableTask.RegistStateTransition( EState.Setup,
			EEvent.Rematch,				EState.Exception,
			EEvent.EndSetup,			EState.WaitResultSequence,
			EEvent.StartResultSequence,	EState.Exception,
			EEvent.EndLoading,			EState.Exception,
			EEvent.EndResultSequence,	EState.Exception,
			EEvent.EndBattle,			EState.Exception
			);

		m_stateTableTask.RegistStateTransition( EState.WaitResultSequence,
			EEvent.Rematch,				EState.Exception,
			EEvent.EndSetup,			EState.Exception,
			EEvent.StartResultSequence,	EState.Loading,
			EEvent.EndLoading,			EState.Exception,
			EEvent.EndResultSequence,	EState.Exception,
			EEvent.EndBattle,			EState.Exception
			);

		// From Loading, EndLoading leads to Running, while EndResultSequence goes back to Empty.
		m_stateTableTask.RegistStateTransition( EState.Loading,
			EEvent.Rematch,				EState.Exception,
			EEvent.EndSetup,			EState.Exception,
			EEvent.StartResultSequence,	EState.Exception,
			EEvent.EndLoading,			EState.Running,
			EEvent.EndResultSequence,	EState.Empty,
			EEvent.EndBattle,			EState.Exception
			);

		m_stateTableTask.RegistStateTransition( EState.Running,
			EEvent.Rematch,				EState.Exception,
			EEvent.EndSetup,			EState.Exception,
			EEvent.StartResultSequence,	EState.Exception,
			EEvent.EndLoading,			EState.Exception,
			EEvent.EndResultSequence,	EState.Empty,
			EEvent.EndBattle,			EState.Exception
			);


		// ステートタスク登録
		m_stateTableTask.RegistStateTask( EState.Setup,
			delegate() {
				// Setup does no work of its own and fires EndSetup at once, so the machine passes
				// straight through to WaitResultSequence.
				m_stateTableTask.TransitionState( EEvent.EndSetup );
			},
			null,
			null,
			null
			);


		// No delegates are registered, so this state stays idle until StartResultSequence is
		// called.
		m_stateTableTask.RegistStateTask( EState.WaitResultSequence,
			null,
			null,
			null,
			null
			);


		m_stateTableTask.RegistStateTask( EState.Loading,
			delegate() {

				// All three callbacks capture this counter, so whichever load completes third
				// passes 3, whatever the order; for example, reward first gets 1, rank gets 2 and
				// radar gets 3, which triggers EndLoading.
				int loadEndCount = 0;
				// AddTo(this) ties each subscription to this component's GameObject, so it is
				// disposed when that object is destroyed.
				ObservableResources.LoadAsset<UnityEngine.Object>( RESOURCE_PATH_RESULT_PLAYER_INFO ).Subscribe( ( UnityEngine.Object aObj ) => {

					_loadEnd( aObj, ++loadEndCount );
				}).AddTo( this );

				ObservableResources.LoadAsset<UnityEngine.Object>( RESOURCE_PATH_RESULT_RADER_GRAPH ).Subscribe( ( UnityEngine.Object aObj ) => {

					_loadEnd( aObj, ++loadEndCount );
				}).AddTo( this );

				ObservableResources.LoadAsset<UnityEngine.Object>( RESOURCE_PATH_RESULT_REWARD_INFO ).Subscribe( ( UnityEngine.Object aObj ) => {

					_loadEnd( aObj, ++loadEndCount );
				}).AddTo( this );
			},
			null,
			null,
			null
			);


		m_stateTableTask.RegistStateTask( EState.Running,
			delegate() {

				// Custom, event and compe battles start at step 1, skipping the battle rank
				// screen; any other battle starts at step 0.
				if( AcGameUtility.IsCustomBattle() == true )
				{
					m_resultStep = 1;
				}
				else 
				{
					m_resultStep = AcBattleController.IsEventBattle == true ? 1 :
								   AcBattleController.IsCompeBattle == true ? 1 : 0;
				}
				m_isStartRequest = false;
			},
			null,
			delegate( float aDt ) {

				// Each step takes at least two frames: the first frame opens the screen, and later
				// frames poll IsComplete until it is done.
				switch( m_resultStep )
				{
				// プレイヤー一覧(戦績・累積撃墜)
				case 0:
					if( m_isStartRequest == false )
					{
						AcBattleGuiResultBattleRank.Open();

						m_isStartRequest = true;
					}
					else if( AcBattleGuiResultBattleRank.IsComplete() == true )
					{
						m_resultStep++;
						m_isStartRequest = false;
					}
					break;


				// レーダーチャート
				case 1:
					if( m_isStartRequest == false )
					{
						AcBattleGuiResultRadarGraph.Open();

						m_isStartRequest = true;
					}
					else if( AcBattleGuiResultRadarGraph.IsComplete() == true )
					{
						// カスタムバトルならすっ飛ばす
						if( AcGameUtility.IsCustomBattle() == true )
						{
							// For a custom battle this extra increment, together with the one
							// below, moves the step from 1 to 3, so the reward screen at step 2 is
							// skipped and the final branch runs next.
							m_resultStep++;
						}

						m_resultStep++;
						m_isStartRequest = false;
					}
					break;


				// 入手報酬
				case 2:
					if( m_isStartRequest == false )
					{
						AcBattleGuiResultRewardInfo.Open();

						m_isStartRequest = true;
					}
					else if( AcBattleGuiResultRewardInfo.IsComplete() == true )
					{
						m_resultStep++;
						m_isStartRequest = false;
					}
					break;


				// The guard makes this branch act once: it applies results, closes chat and starts
				// the scene change, and because m_isStartRequest stays true, later frames do
				// nothing.
				default:
					if( m_isStartRequest == false )
					{
						// ユーザーデータ反映. ( ランクマッチ or フレンド or イベント )
						AcBattleGuiController.AdaptBattleResultToUserData();

						m_isStartRequest = true;

						AcBattleUtility.CloseChat();
						Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransition( "Main" );
					}
					break;
				}
			},
			null
			);


		// 初期ステートをセット
		m_stateTableTask.SetInitialState( EState.Setup );
	}


	/// <summary>
	/// ロード終了.
	/// </summary>
	/// <param name="aLoadCount">ロード済み数</param>
	private void _loadEnd( UnityEngine.Object aObj, int aLoadCount )
	{
		// If the instantiated object is not a GameObject, the method returns before the count
		// check, so EndLoading fires only when the load that got count 3 produced a GameObject.
		GameObject goTemp = Instantiate( aObj ) as GameObject;
		if( goTemp == null ){ return; }

		// Passing false keeps the prefab's local position and scale relative to this root rather
		// than preserving its world placement.
		goTemp.transform.SetParent( transform, false );


		if( 3 <= aLoadCount )
		{
			m_stateTableTask.TransitionState( EEvent.EndLoading );
		}
	}


	//
	// 各種処理
	// ------------------------------------------------


	// ------------------------------------------------
	// エンジンイベント


	protected override void Awake()
	{
		base.Awake();

		_initializeMember();
	}


	//
	// エンジンイベント
	// ------------------------------------------------


	// Update is called once per frame
	void Update()
	{
		// The state table is advanced with the GAME timer's delta, which is passed on to the
		// Running state's per-frame delegate.
		m_stateTableTask.Update( AcTimer.GetTimer( TIMER.GAME ).deltaTime );
	}
}
