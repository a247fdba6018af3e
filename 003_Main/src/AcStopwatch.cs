/// <summary>
/// ストップウォッチクラス
/// </summary>
public class AcStopwatch
{
    /// <summary>
    /// Time only advances through Update with a caller-supplied delta; nothing runs on its own.
    /// </summary>
    private enum ERunningState
    {
        /// <summary>
        /// 停止(待機)中
        /// </summary>
        Wait,

        /// <summary>
        /// 動作中
        /// </summary>
        Running,
    }

    private ERunningState m_runningState;
    private float m_elapsedTimeSec;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AcStopwatch()
    {
        m_runningState = ERunningState.Wait;
    }

    /// <summary>
    /// 計測開始(リスタート)
    /// </summary>
    /// <returns>true:正常に開始できた/false:動作中に実行された</returns>
    public bool Begin()
    {
        // Begin while running stops the watch and returns false. It does not restart it, and the
        // elapsed time is kept.
        if (this.IsRunning())
        {
            m_runningState = ERunningState.Wait;
            return false;
        }
        else
        {
            // A fresh start always clears the previous elapsed time.
            m_elapsedTimeSec = 0;
            m_runningState = ERunningState.Running;
            return true;
        }
    }

    /// <summary>
    /// 計測終了.
    /// </summary>
    /// <returns>true:計測中に実行された/false:計測が開始されていない</returns>
    public bool End()
    {
        // End keeps the elapsed time, so GetElapsedTimeSec still reads it afterwards.
        bool bRet = this.IsRunning();
        _end();
        return bRet;
    }

    /// <summary>
    /// 時間加算処理を付与してカウントしている場合、時間を更新して経過時間を返します
    /// </summary>
    /// <param name="aDt">Deltatime</param>
    /// <returns>経過時間</returns>
    public float Update(float aDt)
    {
        // While stopped this returns 0 even if elapsed time was kept; GetElapsedTimeSec returns
        // the kept value.
        if (!this.IsRunning())
        {
            return 0f;
        }

        m_elapsedTimeSec += aDt;

        return m_elapsedTimeSec;
    }

    /// <summary>
    /// 経過時間を取得します
    /// </summary>
    /// <returns>経過時間</returns>
    public float GetElapsedTimeSec()
    {
        return m_elapsedTimeSec;
    }

    /// <summary>
    /// 動作中/停止中の判定を行います
    /// </summary>
    /// <returns>true:計測中/false:計測停止</returns>
    public bool IsRunning()
    {
        return (ERunningState.Running == m_runningState);
    }

    /// <summary>
    /// 終了時の初期処理を行います
    /// </summary>
    private void _end()
    {
        m_runningState = ERunningState.Wait;
    }
}
