/*
 * Eases a float from a start value to a goal over a duration, advanced by Update with a
 * caller-supplied time step and evaluated through uTools' EaseManager. Calling Setup while a run
 * is in progress only records a new goal in m_nextTo. When the current run reaches its end, Update
 * restarts from the old goal toward that pending one instead of completing.
 */
using UnityEngine;
using uTools;

public class AcEaseFloat
{
    private enum ERunningState
    {
        None = 0,
        Running,
        Complete,
    }

    // EaseManagerのパラメタ
	private float m_to;
	private float m_from;
	private float m_duration;
    private uTools.EaseType m_easeType;

    private float m_nextTo;                         //ゴール値の更新
    private float m_elapsedTime;                    //開始からの経過時間
    private float m_value;                          //値
    /// <summary>
    /// None before the first Setup, Running while easing, Complete once the goal is reached with no
    /// pending goal; Complete makes Update return the last value.
    /// </summary>
    private ERunningState m_runningState;                 //アニメーション実行中か

    /**
     * コンストラクタ
     */ 
    public AcEaseFloat()
    {
        this._instantiateMember();
    }

    /**
     * 計算開始.
     */
    public void Setup( float aFrom, float aTo, float aDuration, bool aIsContinue, uTools.EaseType aEaseType = EaseType.linear )
    {
        if( this.m_runningState == ERunningState.Running )
        {
            // The pending goal takes effect only after the current run finishes, so the curve is
            // never retargeted midway.
            this.m_nextTo    = aTo;
        }
        else
        {
            this.m_from        = aFrom;
            this.m_to          = aTo;
            this.m_elapsedTime = 0.0f;
            this.m_nextTo      = aTo;
            this.m_value       = EaseManager.EasingFromType( this.m_from, this.m_to, this.m_elapsedTime / this.m_duration, this.m_easeType );
            this.m_duration    = aDuration;
            this.m_easeType        = aEaseType;
            this.m_runningState    = ERunningState.Running;
        }
    }

    /**
     * 更新
     */
    public float Update( float aDt )
    {
        if( this.m_runningState == ERunningState.Complete )
        {
            return this.m_value;
        }

        this.m_elapsedTime += aDt;

        // Snaps to the exact goal at the end, e.g. 0 to 10 over 1 s with steps of 0.6: the first
        // Update returns the eased value at 0.6, the second reaches 1.2 and returns 10.
        if( this.m_duration <= this.m_elapsedTime )
        {
            this.m_value       = this.m_to;

            // 終了後もゴールの更新があれば.
            if( this.m_nextTo != this.m_to )
            {
                // 終了して再始動.
                this.m_elapsedTime = 0.0f;
                // The follow-up run keeps the same duration and ease type.
                this.m_from         = this.m_to;
                this.m_to           = this.m_nextTo;
            }
            else
            {
                this.m_runningState     = ERunningState.Complete;
            }
        }
        else
        {
            this.m_value = EaseManager.EasingFromType( this.m_from, this.m_to, this.m_elapsedTime / this.m_duration, this.m_easeType );
        }

        return this.m_value;
    }

    /**
     * 目標値を取得.
     */
    public float GetTo()
    {
        return this.m_to;
    }

    /**
     * メンバの初期設定を行う
     */
    private void _instantiateMember()
    {
        this.m_to              = 0.0f;
        this.m_from            = 0.0f;
        this.m_duration        = 0.0f;
        this.m_easeType            = EaseType.linear;
        this.m_elapsedTime     = 0.0f;
        this.m_value           = 0.0f;
        this.m_runningState        = ERunningState.None;
    }
}
