using battle;

/// <summary>
/// 死亡情報.
/// </summary>
public class AcBattleDeathRecord : LcDisposable
{
    private int m_attackerUserId; //!< 与ダメを与えたユーザID
    private DEATH_REASON m_deathReason; //!< 死亡理由.

    //-------------------------------------------------------------------------
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <remarks>
    /// 渡すだけ.
    /// </remarks>
    public AcBattleDeathRecord()
    {
        // With no arguments the record holds attacker id 0 and DEATH_REASON.NONE until SetParam
        // overwrites both fields.
        _setParam(0, DEATH_REASON.NONE);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="aAttackerUserId">死亡させたユーザID.</param>
    /// <param name="aDeathReason">死亡理由.</param>
    /// <remarks>
    /// 渡すだけ.
    /// </remarks>
    public AcBattleDeathRecord(int aAttackerUserId, DEATH_REASON aDeathReason)
    {
        _setParam(aAttackerUserId, aDeathReason);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 死亡させたユーザID.
    /// </summary>
    public int AttackerUserId { get { return m_attackerUserId; } }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 死亡理由.
    /// </summary>
    public DEATH_REASON DeathReason { get { return m_deathReason; } }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 設定.
    /// </summary>
    /// <param name="aAttackerUserId">死亡させたユーザID.</param>
    /// <param name="aDeathReason">死亡理由.</param>
    /// <remarks>
    /// 渡すだけ.
    /// </remarks>
    public void SetParam(int aAttackerUserId, DEATH_REASON aDeathReason)
    {
        _setParam(aAttackerUserId, aDeathReason);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 設定.
    /// </summary>
    /// <param name="aAttackerUserId">死亡させたユーザID.</param>
    /// <param name="aDeathReason">死亡理由.</param>
    /// <remarks>
    /// 渡すだけ.
    /// </remarks>
    private void _setParam(int aAttackerUserId, DEATH_REASON aDeathReason)
    {
        // Both constructors and SetParam assign through here, so the two fields are always set
        // together and a reused instance keeps nothing from its previous death.
        m_attackerUserId = aAttackerUserId;
        m_deathReason = aDeathReason;
    }
}
