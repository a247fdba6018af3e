/*
 * Drives the battle footer's slide-in and slide-out using one tween group and a set of tween
 * targets that it resets and repositions. A state table runs Setup, then Ready, then Empty on
 * EndBattle, then back to Setup on Rematch; the Setup and Empty tasks reset the tweens, and
 * entering Ready starts a slide-in. The static methods forward to the single instance and return
 * false when none exists. Update keeps the footer's vertical position in step with the configured
 * bottom-menu offset. m_slideState is set by the slide calls and moved to its Complete value by
 * the tween-end callback.
 */
using System;
using UnityEngine;
using XI;

public class AcBattleGuiFooter : Singleton<AcBattleGuiFooter> {
	//=========================================================================
	// クラス定義
	//=========================================================================
	private enum EEvent {
		EndSetup = 0,
		EndBattle = 1,
		Rematch = 2,
	}

	private enum ESlideState {
		None = 0,
		SlideIn = 1,
		CompleteSlideIn = 2,
		SlideOut = 3,
		CompleteSlideOut = 4,
	}

	private enum EState {
		Exception = 0,
		Empty = 1,
		Setup = 2,
		Ready = 3,
		Ignore = 4,
	}


	//=========================================================================
	// インスペクタ設定可能
	//=========================================================================
	[SerializeField] private AcTweenTarget[] m_twTargetList = null;
	/// <summary>
	/// Group 0 of this list plays forward for slide-in and in reverse for slide-out, and its
	/// tween-end callback is registered in Start.
	/// </summary>
	[SerializeField] private AcUguiTweenGroupList m_twGroupList = null;


	//=========================================================================
	// メンバ
	//=========================================================================
	private LcStateTableTask<EState, EEvent> m_stateTableTask;
	/// <summary>
	/// Starts as None, so the first slide-in is allowed; it is not reset when the state table
	/// returns to Setup.
	/// </summary>
	private ESlideState m_slideState;
	/// <summary>
	/// Offset level last applied in Update. It starts at 0, so a level of 0 on the first ready
	/// frame changes nothing.
	/// </summary>
	private int m_preBottomUIOffset;



	//=========================================================================
	// イベント関数
	//=========================================================================
	protected override void Awake() {
		base.Awake();
		this._initializeMember();
	}


	// Use this for initialization
	void Start() {
		// In replay or spectate mode the footer is hidden. _slideIn and _slideOut refuse in that
		// mode as well.
		if ( AcBattleController.IsReplayOrSpectate() ) {
			this.gameObject.SetActive( false );
		}

		// One callback serves both directions because slide-in and slide-out both play tween group
		// 0.
		AcGameUtility.RegistTweenListEndCallback( m_twGroupList.TweenGroupList[0].TweenList, _cbSlideInOut );

		// 初期化完了を待つ必要がないので，Start()でセット
		m_stateTableTask.SetInitialState( EState.Setup );
	}


	// Update is called once per frame
	void Update() {
		// The offset config is not read until master data exists and reports ready.
		if ( Singleton<AcMasterDataAll>.IsValid == false ) {
			return;
		}

		if ( Singleton<AcMasterDataAll>.Instance.IsReady() == false ) {
			return;
		}

		// 上余白の変更に対応
		if ( m_preBottomUIOffset != AcConfigParam.BottomMenuOffsetLevel ) {
			// A change is detected on the level, but the value written to the tweens is
			// BottomMenuOffsetValue.
			var lOffset = AcConfigParam.BottomMenuOffsetValue;

			var lCount = m_twTargetList.Length;
			for ( int i = 0;i < lCount;i++ ) {
				var lTwTarget = m_twTargetList[i];
				if ( lTwTarget == null ) {
					continue;
				}

				// target変更
				if ( lTwTarget.m_twInitialPosition != null ) {
					var lChange = lTwTarget.m_twInitialPosition.to;
					lChange.y = lOffset;
					lTwTarget.m_twInitialPosition.to = lChange;
				}
				if ( lTwTarget.m_twInitialAnchoredPosition != null ) {
					var lChange = lTwTarget.m_twInitialAnchoredPosition.to;
					lChange.y = lOffset;
					lTwTarget.m_twInitialAnchoredPosition.to = lChange;
				}
				// 実体反映
				if ( (m_stateTableTask.GetCurrentState() == EState.Ready) && (lTwTarget.m_goTarget != null) ) {
					var lRectTransform = lTwTarget.GetTargetRectTransform();
					var lChange = lRectTransform.anchoredPosition;
					lChange.y = lOffset;
					lRectTransform.anchoredPosition = lChange;
				}
			}

			m_preBottomUIOffset = AcConfigParam.BottomMenuOffsetLevel;
		}
	}



	//=========================================================================
	// static
	//=========================================================================
	public static bool EndBattle() {
		// Returns true whenever an instance exists, whether or not the state table accepts the
		// event.
		if ( Singleton<AcBattleGuiFooter>.IsValid == false ) {
			return false;
		}

		Singleton<AcBattleGuiFooter>.Instance.m_stateTableTask.TransitionState( EEvent.EndBattle );
		return true;
	}


	public static bool Rematch() {
		if ( Singleton<AcBattleGuiFooter>.IsValid == false ) {
			return false;
		}

		Singleton<AcBattleGuiFooter>.Instance.m_stateTableTask.TransitionState( EEvent.Rematch );
		return true;
	}



	public static bool SlideIn() {
		if ( Singleton<AcBattleGuiFooter>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiFooter>.Instance._slideIn();
	}

	public static bool SlideOut( bool aIsSkipAiCheck ) {
		if ( Singleton<AcBattleGuiFooter>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiFooter>.Instance._slideOut( aIsSkipAiCheck );
	}

	public static bool IsSlideOut() {
		if ( Singleton<AcBattleGuiFooter>.IsValid == false ) {
			return false;
		}

		// True both while the slide-out tween is playing and after it has finished.
		return Singleton<AcBattleGuiFooter>.Instance.m_slideState == ESlideState.SlideOut || Singleton<AcBattleGuiFooter>.Instance.m_slideState == ESlideState.CompleteSlideOut;
	}



	//=========================================================================
	// public/protected/private :メンバ関数
	//=========================================================================
	private void _initializeMember() {
		// Any event not listed for a state leads to Exception. For example, EndBattle during Setup
		// goes to Exception, not to Empty.
		m_stateTableTask = new LcStateTableTask<EState, EEvent>( EState.Exception, EState.Ignore );

		// ステート
		m_stateTableTask.RegistStateTransition( EState.Empty,
			EEvent.EndSetup, EState.Exception,
			EEvent.EndBattle, EState.Exception,
			EEvent.Rematch, EState.Setup
		);

		m_stateTableTask.RegistStateTransition( EState.Setup,
			EEvent.EndSetup, EState.Ready,
			EEvent.EndBattle, EState.Exception,
			EEvent.Rematch, EState.Exception
		);

		m_stateTableTask.RegistStateTransition( EState.Ready,
			EEvent.EndSetup, EState.Exception,
			EEvent.EndBattle, EState.Empty,
			EEvent.Rematch, EState.Exception
		);


		// タスク
		m_stateTableTask.RegistStateTask( EState.Empty, () => {
			// Empty resets the tweens but does not transition on its own. Only a Rematch event
			// moves it on to Setup.
			this._initializeTargetList();

			m_twGroupList.Initialize();
		}, null, null, null );

		m_stateTableTask.RegistStateTask( EState.Setup, () => {
			this._initializeTargetList();

			m_twGroupList.Initialize();

			// Setup finishes in the same task, so the footer moves straight on to Ready and its
			// slide-in.
			m_stateTableTask.TransitionState( EEvent.EndSetup );
		}, null, null, null );

		m_stateTableTask.RegistStateTask( EState.Ready, () => {
			// Goes through the static entry, so all of _slideIn's preconditions still apply.
			SlideIn();
		}, null, null, null );
	}



	private void _initializeTargetList() {
		for ( int i = 0;i < m_twTargetList.Length;i++ ) {
			m_twTargetList[i].Initialize( false );
		}
	}



	private bool _slideIn() {
		if ( m_stateTableTask.GetCurrentState() != EState.Ready ) {
			return false;
		}

		// A second slide-in request is refused while one is running or finished. Only a slide-out,
		// or the None state, lets it through.
		if ( (m_slideState == ESlideState.SlideIn) || (m_slideState == ESlideState.CompleteSlideIn) ) {
			return false;
		}


		if ( AcBattleGuiController.IsResultSequenceRunning() ) {
			return false;
		}

		if ( AcBattleController.IsReplayOrSpectate() ) {
			return false;
		}



		m_slideState = ESlideState.SlideIn;

		// The flag selects direction on the same tween group. _slideOut passes false to play it
		// back.
		m_twGroupList.Play( 0, true );


		AcBattleUtility.UpdateInputStickVisibleForAi();

		return true;
	}


	private bool _slideOut( bool aIsSkipAiCheck ) {
		if ( m_stateTableTask.GetCurrentState() != EState.Ready ) {
			return false;
		}

		if ( (m_slideState == ESlideState.SlideOut) || (m_slideState == ESlideState.CompleteSlideOut) ) {
			return false;
		}


		if ( AcBattleController.IsReplayOrSpectate() ) {
			return false;
		}


		// Cancels every card in the deck before the footer hides, then updates the slide state and
		// tween.
		AcBattleDeckCardManager.CancelCardAll();

		m_slideState = ESlideState.SlideOut;

		m_twGroupList.Play( 0, false );

		// With aIsSkipAiCheck the input stick is hidden outright. Otherwise its visibility is
		// recomputed by the AI-dependent rule, as after a slide-in.
		if ( aIsSkipAiCheck ) {
			AcBattleController.HideInputStick();
		} else {
			AcBattleUtility.UpdateInputStickVisibleForAi();
		}

		return true;
	}


	private void _cbSlideInOut() {
		// Called when tween group 0 ends. A finish that arrives when no slide is in progress
		// leaves the state as it is.
		if ( m_slideState == ESlideState.SlideIn ) {
			m_slideState = ESlideState.CompleteSlideIn;
		} else if ( m_slideState == ESlideState.SlideOut ) {
			m_slideState = ESlideState.CompleteSlideOut;
		}
	}
}
