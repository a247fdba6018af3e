/// <summary>
/// Tracks one countdown timer. Setting or adding time enters the cooling state, Update subtracts
/// elapsed time, and once the value reaches zero or below, ExitCoolDown resets the timer, the state
/// and the ratio base together. m_ratioBaseTime holds the largest time since the last set, so
/// GetCoolDownTimeRatio stays between 0 and 1. For example, after setting 10 and waiting 4 seconds,
/// the ratio is 0.6.
/// </summary>
public class AcBattleCoolDown : LcDisposable
{
    private enum ECoolDownState
    {
        None,           // 非クールダウン中
        CoolDowning,    // クールダウン中
    }

    private ECoolDownState m_cdState; // クールダウンの状態
    private AcPairFloatString m_timerCd; // クールダウンタイマー
    private float m_ratioBaseTime; // クールダウン割合の元時間

    public AcBattleCoolDown()
    {
        _initializeMember();
    }

    //▼プロパティ.
    //===================================================================================
    public float TimerCd
    {
        get { return m_timerCd.TrueValue(); }
    }
    //▼public.
    //===================================================================================
    public bool IsCoolDown() { return m_cdState == ECoolDownState.CoolDowning; }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update(float aDt)
    {
        _update(aDt);
    }

    /// <summary>
    /// クールダウン時間追加.
    /// </summary>
    public void AddCoolDownTime(float aCoolDownTime)
    {
        m_timerCd.Add(aCoolDownTime);

        // Adding beyond the base raises it: 6 seconds left on base 10, plus 5, gives 11, so the
        // new base is 11 and the ratio is 1.
        var value = m_timerCd.TrueValue();

        // 倍率が ０～１になるように、各クールダウンの元時間を更新.
        if (m_ratioBaseTime < value)
        {
            m_ratioBaseTime = value;
        }

        if (!_checkCoolDownEnd())
        {
            m_cdState = ECoolDownState.CoolDowning;
        }
    }

    /// <summary>
    /// クールダウン時間減算.
    /// </summary>
    public void SubCoolDownTime(float aCoolDownTime)
    {
        AddCoolDownTime(-aCoolDownTime);
    }

    /// <summary>
    /// クールダウン時間を設定.
    /// </summary>
    public void SetCoolDownTime(float aCoolDownTime)
    {
        m_timerCd.Set(aCoolDownTime);
        m_ratioBaseTime = aCoolDownTime;

        if (!_checkCoolDownEnd())
        {
            m_cdState = ECoolDownState.CoolDowning;
        }
    }

    /// <summary>
    /// 現在のクールダウン時間より値が大きい場合に、クールダウン時間を設定.
    /// </summary>
    public void SetCoolDownTimeMax(float aCoolDownTime)
    {
        // Only raises the timer: a request for 3 while 5 remain is ignored, which also keeps the
        // current ratio base.
        if (aCoolDownTime <= m_timerCd.TrueValue())
        {
            return;
        }
        SetCoolDownTime(aCoolDownTime);
    }

    /// <summary>
    /// クールダウン終了.
    /// </summary>
    public void ExitCoolDown()
    {
        m_timerCd.Set(0f);
        m_cdState = ECoolDownState.None;
        m_ratioBaseTime = 0;
    }

    /// <summary>
    /// クールダウン割合の取得( 0 ～ 1 ).
    /// </summary>
    public float GetCoolDownTimeRatio()
    {
        // A base of 0 means no cooldown since the last exit, and it is reported as ratio 0 rather
        // than dividing by zero.
        if (m_ratioBaseTime == 0)
        {
            return 0f;
        }

        return m_timerCd.TrueValue() / m_ratioBaseTime;
    }

    void _initializeMember()
    {
        m_cdState = ECoolDownState.None;
        m_timerCd = new AcPairFloatString(0f);
        m_ratioBaseTime = 0f;
    }

    void _update(float aDt)
    {
        // 待機中.
        if (!IsCoolDown())
        {
            return;
        }

        // クールダウンタイマー更新.
        m_timerCd.Add(-aDt);

        // The result is not used here; the end of the cooldown shows only as the state change made
        // inside ExitCoolDown.
        _checkCoolDownEnd();
    }

    /// <summary>
    /// クールダウン終了判定.
    /// </summary>
    /// <returns>終了状態( true: クールダウンが終了した。 false: まだクールダウン中。 )</returns>
    bool _checkCoolDownEnd()
    {
        // CT 終了したか判定.
        if (m_timerCd.TrueValue() <= 0f)
        {
            ExitCoolDown();
            return true;
        }
        return false;
    }
}
