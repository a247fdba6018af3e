/*
 * Drives the game timer's time scale through a small state machine. RequestFreezeTime enters
 * FREEZE_ACTION_TIME with a target scale of 1/256 and starts the color filter. Each Update counts
 * the timer down and switches to FREEZE_PRODUCTION_TIME once less than PRODUCTION_TIME remains.
 * The timer reaching zero does not end the freeze: only RequestEndFreezeTime moves to
 * END_FREEZE_TIME. Update then interpolates back toward the game speed ratio and returns to NONE
 * once within epsilon. The custom-rule and replay ratios combine into that ratio, which is applied
 * directly only while no freeze is active.
 */
using UnityEngine;

/**
 * @brief バトルゲーム時タイムスケール制御
 */
public class AcBattleTimeScaleManager : Singleton<AcBattleTimeScaleManager>
{
	enum Mode
	{
		NONE							= 0,
		FREEZE_ACTION_TIME				= 1,
		FREEZE_PRODUCTION_TIME			= 2,
		END_FREEZE_TIME					= 3,
	}

	/// <summary>
	/// Starts as NONE, the enum's zero value.
	/// </summary>
	private Mode					m_mode;
	[SerializeField]
	private float					m_inTimeScaleInter				= 4f;
	private float					m_freezeTimeTimer;
	private float					m_freezeTimeDuration;
	[SerializeField]
	private BattleColorFilter		m_freezeTimeColorFilterParam	= new BattleColorFilter();
	// 一応5倍ぐらい
	private const float				PRODUCTION_TIME					= 4.67f;
		
	private float					m_currentTimeScale				= 1f;
	private float					m_targetTimeScale				= 1f;
	private float 					m_customRuleTimeScale			= 1f;
	private float 					m_replayTimeScale				= 1f;
	private float					m_gameSpeedRatio				= 1f;

	public float FreezeTimeTimer
	{
		get { return m_freezeTimeTimer; }
	}
	public float FreezeTimeDuration
	{
		get { return m_freezeTimeDuration; }
	}
	
	/// <summary>
	/// Unlike IsFreezeTime, this is false in production mode and also once the countdown has
	/// reached zero.
	/// </summary>
	public bool IsInFreezeTime()
	{
		return m_mode == Mode.FREEZE_ACTION_TIME
			&& m_freezeTimeTimer > Mathf.Epsilon;
	}

	public bool IsFreezeTime()
	{
		return m_mode == Mode.FREEZE_ACTION_TIME
			|| m_mode == Mode.FREEZE_PRODUCTION_TIME;
	}
	
	public bool IsInFreezeActionTime()
	{
		return m_mode == Mode.FREEZE_ACTION_TIME;
	}
	
	public bool IsInFreezeProductionTime()
	{
		return m_mode == Mode.FREEZE_PRODUCTION_TIME;
	}

	public float GetCurrentTimeScale()
	{
		return m_currentTimeScale;
	}
	
	// ゲーム速度補正
	public void RequestFreezeTime(float aTime)
	{
		m_mode = Mode.FREEZE_ACTION_TIME;
		// Target scale is 1/256, so game time runs at about 0.004 of real time while frozen.
		m_targetTimeScale			= 1f / 256f;
		m_freezeTimeTimer			= aTime;
		m_freezeTimeDuration		= aTime;
		// The filter runs for twice the freeze length. For example, aTime 3 gives a filter time of
		// 6.
		m_freezeTimeColorFilterParam.time = aTime * 2f;
		if( m_freezeTimeColorFilterParam.useCurve
			&& m_freezeTimeColorFilterParam.curve != null
			&& m_freezeTimeColorFilterParam.curve.length > 0
			)
		{
			float lastTime = m_freezeTimeColorFilterParam.curve[m_freezeTimeColorFilterParam.curve.length - 1].time;
			// If the curve ends early, for example with its last key at 4 while the filter time is
			// 6, a key is added at 6 holding the last key's value.
			if( lastTime < aTime * 2f )
			{
				// キーが足りてない時は最終キーの値を引き伸ばす
				Keyframe[] keys = m_freezeTimeColorFilterParam.curve.keys;
				m_freezeTimeColorFilterParam.curve.AddKey(aTime * 2f, keys[keys.Length - 1].value);
			}
		}
		if( Singleton<AcBattleColorFilterManager>.IsValid )
		{
			Singleton<AcBattleColorFilterManager>.Instance.Request(m_freezeTimeColorFilterParam);
		}
	}

	public void RequestEndFreezeTime()
	{
		// Does nothing unless a freeze is active, so the filter is only finished once.
		if( IsFreezeTime() )
		{
			m_mode = Mode.END_FREEZE_TIME;
			if( Singleton<AcBattleColorFilterManager>.IsValid )
			{
				Singleton<AcBattleColorFilterManager>.Instance.Finish(m_freezeTimeColorFilterParam);
			}
			// Zeroing the timer stops the countdown in Update, which then only eases the scale
			// back.
			m_freezeTimeTimer = 0f;
		}
	}

	public void SetCustomRuleSpeedRatio(float aRatio)
	{
		m_customRuleTimeScale = aRatio;
		_updateGameSpeedRatio();
	}

	public void SetReplaySpeedRatio(float aRatio)
	{
		m_replayTimeScale = aRatio;
		_updateGameSpeedRatio();
	}

	private void _updateGameSpeedRatio()
	{
		// Example: custom 2 and replay 0.5 give a ratio of 1.
		m_gameSpeedRatio = m_customRuleTimeScale * m_replayTimeScale;
		// During a freeze or its end phase the new ratio is not applied here; END_FREEZE_TIME
		// picks it up as its target in Update.
		if( m_mode == Mode.NONE )
		{
			AcGameTimer.System.timeScale = m_currentTimeScale = m_gameSpeedRatio;
		}
	}

	public float ReplaySpeedRatio
	{
		get { return m_replayTimeScale; }
	}
	
	
	void Update()
	{
		if (AcGameTimer.IsStopTime)
		{
			return;
		}

		// Re-reads the scale from the timer each frame, so the interpolation starts from whatever
		// value the timer holds.
		m_currentTimeScale = AcGameTimer.System.timeScale;
		float deltaTime = AcGameTimer.System.unscaledDeltaTime;
		
		// フリーズ終了処理
		if( m_freezeTimeTimer > Mathf.Epsilon )
		{
			m_freezeTimeTimer -= deltaTime;
			if( m_freezeTimeTimer < Mathf.Epsilon )
			{
				m_freezeTimeTimer = 0f;
			}
			// Example: RequestFreezeTime(6) switches to production mode after about 1.33 units of
			// delta. Any aTime below 4.67 switches on the first counted frame.
			if( IsInFreezeActionTime() && m_freezeTimeTimer < PRODUCTION_TIME )
			{
				m_mode = Mode.FREEZE_PRODUCTION_TIME;
			}
		}

		if( m_mode == Mode.NONE )
		{
			return;
		}

		float targetScale = m_gameSpeedRatio;

		switch( m_mode )
		{
			case Mode.FREEZE_ACTION_TIME:
			case Mode.FREEZE_PRODUCTION_TIME:
				targetScale = m_targetTimeScale;
				break;
			case Mode.END_FREEZE_TIME:
				targetScale = m_gameSpeedRatio;
				break;
		}

		// END_FREEZE_TIME returns to NONE only after the scale has settled within epsilon of the
		// game speed ratio. The freeze modes simply hold at their target.
		if( Mathf.Abs(m_currentTimeScale - targetScale) < Mathf.Epsilon )
		{
			if( m_mode == Mode.END_FREEZE_TIME )
			{
				m_mode = Mode.NONE;
			}
		}
		else
		{
			// Moves the scale toward the target with m_inTimeScaleInter and this frame's delta,
			// then writes it back to the timer.
			m_currentTimeScale = AcGameUtility.CalcInterpolation(m_currentTimeScale, targetScale, m_inTimeScaleInter, deltaTime);
			AcGameTimer.System.timeScale = m_currentTimeScale;
		}
	}
}
