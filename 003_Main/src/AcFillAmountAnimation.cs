/*
 * Animates a fill ratio linearly from a start value to a goal over a fixed duration, stepped by
 * Update with a caller time step and read back through GetCurrentFillRatio. Each goal is stored
 * twice: as given, to skip repeated Begin calls, and as a real target that is inverted to 1 minus
 * the goal unless aIsReverse is true. SetImmediate jumps straight to a goal without animating.
 */
using UnityEngine;

public class AcFillAmountAnimation
{
    private enum EAnimationState
    {
        Wait,
        Running,
        Complete,
    }

    private float m_lastGoalRatio;
    private float m_lastGoalRatioReal;
    private float m_changeStartRatio;
    private float m_elapsedTime;
    private float m_currentFillRatio;
    private float m_durationFillComplete;
    private EAnimationState m_animationState;

    /**
     * コンストラクタ
     */
    public AcFillAmountAnimation()
    {
        this._instantiateMember();
    }

    public AcFillAmountAnimation( float aDurationFillComplete )
    {
        this._instantiateMember();
        // A zero duration becomes 1 second so the Lerp divisor is not zero; the parameterless
        // constructor leaves it at 0, which makes the first Update complete at once.
        this.m_durationFillComplete = (aDurationFillComplete != 0.0f) ? aDurationFillComplete : 1f;
    }

    /**
     * Fill計算開始
     */
    public void Begin( float aChangeStartRatio, float aGoalRatio, bool aIsReverse )
    {
        // Repeating the goal just reached is ignored, but repeating it while still running
        // restarts the elapsed time from the new start ratio.
        if( this.m_animationState == EAnimationState.Complete && this.m_lastGoalRatio == aGoalRatio )
        {
            return;
        }

        this.m_changeStartRatio    = aChangeStartRatio;
        this.m_lastGoalRatio       = aGoalRatio;
        // E.g. a goal of 0.3 without reverse gives a real target of 0.7.
        this.m_lastGoalRatioReal   = (aIsReverse == false) ? 1f - aGoalRatio : aGoalRatio;
        this.m_elapsedTime         = 0.0f;
        this.m_animationState      = EAnimationState.Running;
    }

    /**
     * Fill値を即反映
     */
    public void SetImmediate( float aGoalRatio, bool aIsReverse )
    {
        this.m_lastGoalRatioReal   = (aIsReverse == false) ? 1f - aGoalRatio : aGoalRatio;
        this.m_lastGoalRatio       = aGoalRatio;
        this.m_changeStartRatio    = this.m_lastGoalRatioReal;
        this.m_currentFillRatio    = this.m_lastGoalRatioReal;
        this.m_animationState      = EAnimationState.Wait;
    }

    /**
     * 現在のFill値を取得
     */
    public float GetCurrentFillRatio()
    {
        return this.m_currentFillRatio;
    }

    /**
     * ゴールのFill値
     */
    public float GetLastGoalRatio()
    {
        return this.m_lastGoalRatio;
    }

    /**
     * 計算実行中かを取得
     */
    public bool IsRunning()
    {
        return (this.m_animationState == EAnimationState.Running);
    }

    /**
     * 更新
     */
    public void Update( float aDt )
    {
        if(! this.IsRunning() )
        {
            return;
        }

        this.m_elapsedTime += aDt;

        if( this.m_durationFillComplete <= this.m_elapsedTime )
        {
            this.m_changeStartRatio    = this.m_lastGoalRatioReal;
            this.m_currentFillRatio    = this.m_lastGoalRatioReal;
            this.m_animationState      = EAnimationState.Complete;
        }
        else
        {
            // E.g. start 0, target 0.7, duration 1 and elapsed 0.5 give 0.35.
            this.m_currentFillRatio    = Mathf.Lerp( m_changeStartRatio, m_lastGoalRatioReal, m_elapsedTime / m_durationFillComplete );
        }
    }

    /**
     * 停止
     */
    public void Stop()
    {
        this.m_animationState = EAnimationState.Wait;
    }

    /**
     * メンバの初期設定を行う
     */
    private void _instantiateMember()
    {
        this.m_lastGoalRatio     = 0.0f;
        this.m_lastGoalRatioReal = 0.0f;

        this.m_changeStartRatio  = 0.0f;
        this.m_elapsedTime       = 0.0f;
        this.m_currentFillRatio  = 0.0f;
        this.m_durationFillComplete = 0.0f;
        this.m_animationState    = EAnimationState.Wait;
    }
}
//EOF
