/*
 * Shows the remaining battle time as mm:ss and drives the time-warning voices, sounds and
 * call-outs. Update steps through a one-way state machine: it waits for the synced game and enters
 * the band that matches the current timer, then drops to the next band as the timer crosses 120,
 * 60, 30 and 10 seconds, and finishes when the timer reaches zero. Only the 60, 30 and 10 second
 * crossings also trigger a call-out through AcBattleGuiGameCallManager. The text is rebuilt only
 * when the displayed second changes. Rematch returns the machine to waiting for the game to start.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class AcBattleGuiGameTimeLimit : Singleton<AcBattleGuiGameTimeLimit> {
	//=========================================================================
	// クラス定義
	//=========================================================================
	private enum ETimeLimitState {
		Initialize = 0,
		WaitGameStart,
		Last3Min,
		Last2Min,
		Last1Min,
		Last30Sec,
		Last10Sec,
		GameEnd,
	}



	//=========================================================================
	// インスペクタ設定可能
	//=========================================================================
	[SerializeField]
	private Text m_txtTimeLimit = null;

	[SerializeField]
	private uTweenRotation m_twRotate = null;

	[SerializeField]
	private Text m_txtTimeLimitResult = null;


	//=========================================================================
	// メンバ
	//=========================================================================
	private float m_elapsedTime;

	/// <summary>
	/// The ceiling of the remaining time last written to the text, used to skip rebuilding the
	/// string when the second has not changed.
	/// </summary>
	private int m_lastUpdateSec;

	private ETimeLimitState m_timeLimitState;




	//=========================================================================
	// static 関数
	//=========================================================================
	public static bool Rematch() {
		if ( Singleton<AcBattleGuiGameTimeLimit>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameTimeLimit>.Instance._rematch();
	}

	public static void SetIsEnable( bool aIsEnable ) {
		if ( Singleton<AcBattleGuiGameTimeLimit>.IsValid == false ) {
			return;
		}

		// Disabling the component stops Update, so both the countdown text and the warnings
		// freeze.
		Singleton<AcBattleGuiGameTimeLimit>.Instance.enabled = aIsEnable;
	}



	//=========================================================================
	// イベント関数
	//=========================================================================
	protected override void Awake() {
		base.Awake();

		m_timeLimitState = ETimeLimitState.Initialize;

		m_twRotate.enabled = false;
	}


	void Start() {
		// A tutorial battle with no tutorial instance turns the timer display off.
		if ( AcBattleController.IsTutorial() ) {
			if ( Singleton<AcBattleTutorialBase>.IsValid == false ) {
				SetIsEnable( false );
			}
		}
	}


	void Update() {
		switch ( m_timeLimitState ) {
		case ETimeLimitState.Initialize:
			this._updateTimeLimit();

			m_timeLimitState = ETimeLimitState.WaitGameStart;
			break;


		case ETimeLimitState.WaitGameStart:
			if ( AcBattleController.IsSyncedGame == false ) {
				break;
			}

			if ( AcBattleController.IsCountdown || AcBattleController.IsGameRunning ) {
				// The first band is chosen from the current timer, so warnings above it are
				// skipped. For example, at 45 s the state becomes Last1Min, and the 1-minute
				// call-out, which fires on leaving Last2Min, never plays.
				if ( 60.0f < AcBattleController.GameTimer ) {
					m_timeLimitState = ETimeLimitState.Last3Min;
				} else if ( 30.0f < AcBattleController.GameTimer ) {
					m_timeLimitState = ETimeLimitState.Last1Min;
				} else if ( 10.0f < AcBattleController.GameTimer ) {
					m_timeLimitState = ETimeLimitState.Last30Sec;
				} else {
					m_timeLimitState = ETimeLimitState.Last10Sec;
				}
			} else if ( AcBattleController.IsGameEnded ) {
				m_timeLimitState = ETimeLimitState.GameEnd;
			}
			break;


		case ETimeLimitState.Last3Min:
			this._updateTimeLimit();

			// Entered whenever more than 60 s remain, so starting at 90 s drops to Last2Min on
			// this frame and plays the 2-minute voice.
			this._update( 120.0f, ETimeLimitState.Last2Min, EAudioVoice.vo_sys_battle_time_2min );
			break;

		case ETimeLimitState.Last2Min:
			this._updateTimeLimit();

			if ( this._update( 60.0f, ETimeLimitState.Last1Min, EAudioVoice.vo_sys_battle_time_1min,true ) ) {
				AcAudioManager.ScriptOnlyPlayLast60Last30CountDown();
				AcBattleGuiGameCallManager.CallLast1min();
			}
			break;

		case ETimeLimitState.Last1Min:
			this._updateTimeLimit();

			if ( this._update( 30.0f, ETimeLimitState.Last30Sec, EAudioVoice.vo_sys_battle_time_30sec, true ) ) {
				AcAudioManager.ScriptOnlyPlayLast60Last30CountDown();
				AcBattleGuiGameCallManager.CallLast30sec();
			}
			break;

		case ETimeLimitState.Last30Sec:
			this._updateTimeLimit();

			if ( this._update( 10.0f, ETimeLimitState.Last10Sec, EAudioVoice.vo_sys_battle_time_10sec, true ) ) {
				AcAudioManager.ScriptOnlyPlayLast60Last30CountDown();
				AcBattleGuiGameCallManager.CallLast10sec();
			}
			break;

		case ETimeLimitState.Last10Sec:
			this._updateTimeLimit();

			// Fires once at zero or below, plays the end-game audio and rotate tween, and forces
			// "00:00" instead of the computed text.
			if ( m_elapsedTime <= 0.0f ) {
				AcAudioManager.ScriptOnlyPlayEndGame();

				AcGameUtility.PlayTweenBegining( m_twRotate, true );
				_setText( "00:00" );
				AcAudioManager.PlaySe( "se_game_cutin_gamefinish00",0.0f,0.0f,false );
				m_timeLimitState = ETimeLimitState.GameEnd;
			}
			break;
		}
	}



	//=========================================================================
	// private/protected/public : メンバ関数
	//=========================================================================
	private bool _update( float aStateChangeTime, ETimeLimitState aNextState, EAudioVoice aVoiceKey,bool aIsSkipAnnounce=false ) {
		// Keeps waiting while more time remains than the threshold. Reaching it exactly counts as
		// crossing: at 60.0 the state changes and the voice plays.
		if ( aStateChangeTime < m_elapsedTime ) {
			return false;
		}

		// 状態変更
		m_timeLimitState = aNextState;

		// アナウンス
		AcAudioManager.PlaySystemVoice( aVoiceKey.ToString() );

		return true;
	}


	private void _updateTimeLimit() {
		m_elapsedTime = AcBattleController.GameTimer;

		// For example, 59.4 s stores a ceiling of 60. Later frames, while (int)time + 1 is still
		// 60, skip building the string.
		if ( m_lastUpdateSec == (int)m_elapsedTime + 1 ) {	// 負荷軽減のためにインクリメント後の数値で比較
			return;
		}
		m_lastUpdateSec = Mathf.CeilToInt( m_elapsedTime );
		// 60 seconds gives minutes 1 and seconds 0, and 75 gives 1 and 15.
		var lMin = m_lastUpdateSec / 60;
		var lSec = m_lastUpdateSec % 60;

		string lText = StringBufferTemporary.Sbt.i + StringBufferTemporary.Sbt.ToStringBuilder( lMin, 2 ) + ":" + StringBufferTemporary.Sbt.ToStringBuilder( lSec, 2 );
		_setText( lText );
	}


	private bool _rematch() {
		// Also stops the rotate tween that plays when time runs out. The component is not
		// re-enabled here.
		m_timeLimitState = ETimeLimitState.WaitGameStart;

		m_twRotate.enabled = false;

		return true;
	}

	private void _setText( string aText ) {
		// Writes the same string to both the main text and the result text, and skips any that is
		// not assigned.
		if ( m_txtTimeLimit != null ) {
			m_txtTimeLimit.text = aText;
		}
		if ( m_txtTimeLimitResult != null ) {
			m_txtTimeLimitResult.text = aText;
		}
	}
}
