/// <summary>
/// カードのバトル用システム.
/// </summary>
public class AcBattleCardSystem : LcDisposable
{
    /// <summary>
    /// Card this system belongs to. While it is null, EquipCard, EquipCardFirst and ExecSkill
    /// return without changing state, and IsValid reports false.
    /// </summary>
    private AcCardReal m_cardRealLink;

    // CD管理用データ.
    private AcBattleCoolDown m_cd;
    /// <summary>
    /// Set by EquipCard(ratio), EquipCardFirst and SetIsEquip, assigned directly by the
    /// three-argument EquipCard, and cleared by Clear.
    /// </summary>
    private bool m_isEquip;

    // カードの使用回数
    private int m_useCount;

    /// <summary>
    /// When true, ExecSkill calls SetCoolDownTimeMax(0), which never raises the timer, so using the
    /// skill adds no cooldown.
    /// </summary>
    private bool m_isSkipSkillCoolDown;

    /// <summary>
    /// Leaves the card link null, so SetCardReal must be called before equip or skill calls have
    /// any effect.
    /// </summary>
    public AcBattleCardSystem()
    {
        _instantiateMember();
    }

    public AcBattleCardSystem(AcCardReal aCardReal)
    {
        _instantiateMember();

        m_cardRealLink = aCardReal;
    }

    //▼プロパティ.
    //===================================================================================
    #region プロパティ

    public AcCardReal CardRealLink
    {
        get { return m_cardRealLink; }
    }

    public AcMasterDataCardRecord MdCardRecordLink
    {
        get { return m_cardRealLink.MdCardRecordLink; }
    }

    public AcCardParamGrowth CardParamGrowthLink
    {
        get { return m_cardRealLink.CardParamGrowth; }
    }

    public AcMasterDataCardSkillRecord MdCardSkillRecord
    {
        get { return m_cardRealLink.MdCardSkillRecordLink; }
    }

    public AcSkillParamGrowth SkillParamGrowthLink
    {
        get { return m_cardRealLink.SkillParamGrowth; }
    }

    public bool IsSkipSkillCoolDown
    {
        get { return m_isSkipSkillCoolDown; }
        set { m_isSkipSkillCoolDown = value; }
    }

    #endregion
    //▼public.
    //===================================================================================
    /// <summary>
    /// Cardセット.
    /// </summary>
    public void SetCardReal(AcCardReal aCardReal)
    {
        m_cardRealLink = aCardReal;
    }

    /// <summary>
    /// クールダウン中かどうか.
    /// </summary>
    public bool IsCoolDown()
    {
        return m_cd.IsCoolDown();
    }

    /// <summary>
    /// クールダウン終了.
    /// </summary>
    public void ExitCoolDown()
    {
        m_cd.ExitCoolDown();
    }

    /// <summary>
    /// 現在のクールダウン時間の取得.
    /// </summary>
    public float GetCoolDownTime()
    {
        return m_cd.TimerCd;
    }

    /// <summary>
    /// 現在のクールダウン割合(0〜1)の取得.
    /// </summary>
    public float GetCoolDownTimeRatio()
    {
        return m_cd.GetCoolDownTimeRatio();
    }

    /// <summary>
    /// 使用回数の取得.
    /// </summary>
    public int GetUseCount()
    {
        return m_useCount;
    }

    //==========================================================
    //	更新.
    //==========================================================
    /// <summary>
    /// 更新.
    /// </summary>
    public void Update(float aDt)
    {
        m_cd.Update(aDt);
    }

    /// <summary>
    /// データが有効かどうか.
    /// </summary>
    public bool IsValid()
    {
        if (m_cardRealLink == null)
        {
            return false;
        }

        return m_cardRealLink.IsValid();
    }

    /// <summary>
    /// スキル実行.
    /// </summary>
    public void ExecSkill(AcBattleHeroControl aHero, float ratio)
    {
        // With no card the skill is neither timed nor counted; otherwise the use count rises on
        // both the skip path and the normal path.
        if (m_cardRealLink == null)
        {
            return;
        }

        // The cooldown starts from the card's TimerSkill growth value, is adjusted by the hero's
        // SkillCoolDown buffs and debuffs for the card's attack attribute, and is then scaled by
        // ratio. For example, a buffed 8 seconds with ratio 0.5 becomes 4, but a card with 6
        // seconds left keeps 6 because SetCoolDownTimeMax only raises the timer.
        if (m_isSkipSkillCoolDown)
        {
            m_cd.SetCoolDownTimeMax(0);
        }
        else
        {
            var after = AcBattleUtility.CalcBuffDebuffParam(
            // 初期値クールダウン.
            m_cardRealLink.CardParamGrowth.TimerSkill,
            // バフデバフ.
            aHero.BattlePlayer.HeroLink.GetBuffDebuffList(),
            // バフデバフの種類.
            EBuffDebuffPotencyType.SkillCoolDown,
            // バフデバフしたい元データの属性.
            (int)AcGameUtility.ConvertCardAttrToAtkAttr(m_cardRealLink.GetAttributeType()),
            // カード自体.
            m_cardRealLink.MdCardSkillRecordLink , null );

            after *= ratio;

            // クールダウン登録.
            m_cd.SetCoolDownTimeMax(after);
        }

        // 使用回数を増加.
        ++m_useCount;
    }

    /// <summary>
    /// カードの装備.
    /// </summary>
    public bool EquipCard(float ratio)
    {
        if (m_cardRealLink == null)
        {
            return false;
        }

        // The equip cooldown is the HR_CARD_PARAM master record's param1 scaled by ratio, the same
        // value the deck applies to the other slots.
        var attr = AcMasterDataAll.GetById("HR_CARD_PARAM").param1 * ratio;

        m_cd.SetCoolDownTimeMax(attr);
        SetIsEquip(true);

        return true;
    }

    public bool EquipCard(float aCoolDownTimeAttribute, bool aIsEquip, float ratio)
    {
        if (m_cardRealLink == null)
        {
            return false;
        }

        m_cd.SetCoolDownTimeMax(aCoolDownTimeAttribute * ratio);
        // Unlike the one-argument overload, this sets the flag to the given value, so the deck
        // calls it with false to unequip a card while raising its cooldown.
        m_isEquip = aIsEquip;

        return true;
    }

    // 最初のカードを装備.
    public bool EquipCardFirst()
    {
        if (m_cardRealLink == null)
        {
            return false;
        }

        SetIsEquip(true);

        return true;
    }

    /// <summary>
    /// 装備状態のセット.
    /// </summary>
    public void SetIsEquip(bool aIsEquip)
    {
        m_isEquip = aIsEquip;
    }

    /// <summary>
    /// 装備状態かどうか.
    /// </summary>
    public bool IsEquip()
    {
        return m_isEquip;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Clear()
    {
        // Resets the equip flag and the cooldown but keeps the use count and the skip flag.
        m_isEquip = false;
        m_cd.ExitCoolDown();
    }

    public bool Rematch()
    {
        // Rematch only runs Clear and always reports success.
        Clear();

        return true;
    }

    // 開放処理.
    protected override void _onDisposeManaged()
    {
        // The cooldown object is created in _instantiateMember and owned here, so it is disposed
        // along with this system.
        m_cd.Dispose();
        m_cardRealLink = null;
    }

    void _instantiateMember()
    {
        m_cardRealLink = null;
        m_cd = new AcBattleCoolDown();
        m_isEquip = false;
        m_useCount = 0;
    }
}
