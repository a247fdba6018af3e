/*
 * Keeps one player's running battle statistics and turns them into a total battle score. Game code
 * reports events through the Add methods and UpdateContinuousKillMax, which store values in
 * AcPairIntString or AcPairFloatString holders and set isDirty. The BattleScore property
 * recomputes the total from four master-data point formulas only when isDirty is set.
 * ToBattleScoreStructure copies every public statistic except ExpandingAreaTimeSecondsTemp into a
 * common.BattleScore, and CopyFromBattleScoreStructure brings the counters back in line with such
 * a structure. Rematch zeroes the counters so the same object serves the next match.
 */
using System.Collections.Generic;

public class AcBattlePlayerScore : LcDisposable
{
    AcPairIntString m_killCount;
    AcPairIntString m_deathCount;
    AcPairIntString m_assistCount;
    AcPairIntString m_captureCount;
    /// <summary>
    /// Holds one record per AddDeathInfo call, in call order, so the last entry is the newest
    /// death; its Count is what DeathCount reports.
    /// </summary>
    List<AcBattleDeathRecord> m_deathRecordList;

    /// <summary>
    /// Cached sum of the four battle point values, refreshed by UpdateBattleScore only when
    /// BattleScore is read while isDirty is set.
    /// </summary>
    AcPairIntString m_battleScore;

    AcPairIntString m_sentDamage;
    AcPairIntString m_sentDamageRaw;
    AcPairIntString m_receivedDamage;
    AcPairIntString m_receivedDamageRaw;

    AcPairIntString m_heal;

    AcPairFloatString m_movingDistance;

    AcPairIntString m_cardSkillCount;

    AcPairIntString m_specialSkillCount;
    AcPairFloatString m_expandingAreaTimeSeconds;

    AcPairIntString m_killAssistCount;
    AcPairIntString m_changeAttrCount;
    AcPairIntString m_heroActionCount;
    AcPairIntString m_conitinuousKillMax;

    AcPairIntString m_cardHealCount;
    AcPairIntString m_actionHealCount;
    AcPairIntString m_heroSkillHealCount;

    /// <summary>
    /// Set by each Add method, by UpdateContinuousKillMax when it raises the maximum, and by
    /// Rematch; starting true makes the first BattleScore read compute the total instead of
    /// returning the initial 0.
    /// </summary>
    bool isDirty = true;

    #region properly

    public int KillCount                    { get { return m_killCount.TrueValue(); } }
    /// <summary>
    /// Counts death records, so AddDeathInfo changes it, while AddDeathCount, which writes
    /// m_deathCount, does not.
    /// </summary>
    public int DeathCount                   { get { return m_deathRecordList.Count; } }
    public int AssistCount                  { get { return m_assistCount.TrueValue(); } }
    public int CaptureCount                 { get { return m_captureCount.TrueValue(); } }
    /// <summary>
    /// Exposes the list itself, so a caller that changes it also changes DeathCount and
    /// GetLastDeathRecord.
    /// </summary>
    public List<AcBattleDeathRecord> DeathRecordList { get { return m_deathRecordList; } }

    /// <summary>
    /// Recomputes lazily: many Add calls between two reads cost one recomputation, and reads with
    /// no change in between return the cached value.
    /// </summary>
    public int BattleScore
    {
        get
        {
            if (isDirty)
            {
                UpdateBattleScore();
                isDirty = false;
            }

            return m_battleScore.TrueValue();
        }
    }

    public int SentDamage                   { get { return m_sentDamage.TrueValue(); } }
    public int SentDamageRaw                { get { return m_sentDamageRaw.TrueValue(); } }
    public int ReceivedDamage               { get { return m_receivedDamage.TrueValue(); } }
    public int ReceivedDamageRaw            { get { return m_receivedDamageRaw.TrueValue(); } }

    public int Heal                         { get { return m_heal.TrueValue(); } }

    public float MovingDistance             { get { return m_movingDistance.TrueValue(); } }

    public int CardSkillCount               { get { return m_cardSkillCount.TrueValue(); } }

    public int SpecialSkillCount            { get { return m_specialSkillCount.TrueValue(); } }
    public float ExpandingAreaTimeSeconds   { get { return m_expandingAreaTimeSeconds.TrueValue(); } }
    /// <summary>
    /// A plain value outside the counter holders; it is not copied into or out of
    /// common.BattleScore and is reset only by Rematch and construction.
    /// </summary>
    public float ExpandingAreaTimeSecondsTemp {get;set;}

    public int KillAssistCount              { get { return m_killAssistCount.TrueValue(); } }
    public int ChangeAttrCount              { get { return m_changeAttrCount.TrueValue(); } }
    public int HeroActionCount              { get { return m_heroActionCount.TrueValue(); } }
    public int ContinuousKillMax            { get { return m_conitinuousKillMax.TrueValue(); } }

    public int CardHealCount                { get { return m_cardHealCount.TrueValue(); } }
    public int ActionHealCount              { get { return m_actionHealCount.TrueValue(); } }
    public int HeroSkillHealCount           { get { return m_heroSkillHealCount.TrueValue(); } }

    #endregion

    public AcBattlePlayerScore()
    {
        _instantiateMember();
    }

    /// <summary>
    /// Zeroes each counter and clears the death records for a new match, and always returns true.
    /// m_battleScore is not zeroed, but setting isDirty makes the next BattleScore read recompute
    /// it from the zeroed counters.
    /// </summary>
    public bool Rematch()
    {
        m_killCount.Set(0);
        m_deathCount.Set(0);
        m_assistCount.Set(0);
        m_captureCount.Set(0);
        m_deathRecordList.Clear();
        
        m_sentDamage.Set(0);
        m_receivedDamage.Set(0);
        m_sentDamageRaw.Set(0);
        m_receivedDamageRaw.Set(0);
        
        m_heal.Set(0);
        
        m_movingDistance.Set(0);
        
        m_cardSkillCount.Set(0);
        
        m_specialSkillCount.Set(0);
        m_expandingAreaTimeSeconds.Set(0);
        ExpandingAreaTimeSecondsTemp = 0;
        
        m_killAssistCount.Set(0);
        m_changeAttrCount.Set(0);
        m_heroActionCount.Set(0);
        m_conitinuousKillMax.Set(0);

        m_cardHealCount.Set(0);
        m_actionHealCount.Set(0);
        m_heroSkillHealCount.Set(0);

        isDirty = true;
        
        return true;
    }

    /// <summary>
    /// Each Add method passes its value to the holder's Add and sets isDirty so the next
    /// BattleScore read includes it; negative values are passed as given, as
    /// CopyFromBattleScoreStructure does when the incoming value is below the current one.
    /// </summary>
    public void AddKillCount(int aValue = 1)
    {
        m_killCount.Add(aValue);

        isDirty = true;
    }

    public void AddDeathCount(int aValue = 1)
    {
        m_deathCount.Add(aValue);

        isDirty = true;
    }

    public void AddAssistCount(int aValue = 1)
    {
        m_assistCount.Add(aValue);

        isDirty = true;
    }

    public void AddCaptureCount(int aValue = 1)
    {
        m_captureCount.Add(aValue);

        isDirty = true;
    }

    /// <summary>
    /// Appends a record of the attacker's user id and the death reason; this alone raises
    /// DeathCount and marks the score dirty.
    /// </summary>
    public void AddDeathInfo(int aAttackerUserId, battle.DEATH_REASON aDeathReason)
    {
        m_deathRecordList.Add(new AcBattleDeathRecord(aAttackerUserId, aDeathReason));

        isDirty = true;
    }

    /// <summary>
    /// Returns the newest record, or null when no death has been recorded, including right after
    /// Rematch.
    /// </summary>
    public AcBattleDeathRecord GetLastDeathRecord()
    {
        if (0 < m_deathRecordList.Count)
        {
            return m_deathRecordList[m_deathRecordList.Count - 1];
        }

        return null;
    }

    public void AddSentDamage(int aAdd)
    {
        m_sentDamage.Add(aAdd);

        isDirty = true;
    }

    public void AddReceivedDamage(int aAdd)
    {
        m_receivedDamage.Add(aAdd);

        isDirty = true;
    }

    public void AddSentDamageRaw(int aAdd)
    {
        m_sentDamageRaw.Add(aAdd);

        isDirty = true;
    }

    public void AddReceivedDamageRaw(int aAdd)
    {
        m_receivedDamageRaw.Add(aAdd);

        isDirty = true;
    }


    public void AddHeal(int aAdd)
    {
        m_heal.Add(aAdd);

        isDirty = true;
    }

    public void AddMovingDistance(float aAdd)
    {
        m_movingDistance.Add(aAdd);

        isDirty = true;
    }

    public void AddCardSkillCount(int aAdd)
    {
        m_cardSkillCount.Add(aAdd);

        isDirty = true;
    }
    public void AddSpecialSkillCount(int aAdd)
    {
        m_specialSkillCount.Add(aAdd);

        isDirty = true;
    }

    public void AddExpandingAreaTimeSeconds(float aAdd)
    {
        m_expandingAreaTimeSeconds.Add(aAdd);

        isDirty = true;
    }

    public void AddKillAssistCount(int aAdd)
    {
        m_killAssistCount.Add(aAdd);

        isDirty = true;
    }
    
    public void AddChangeAttrCount(int aAdd)
    {
        m_changeAttrCount.Add(aAdd);

        isDirty = true;
    }

    public void AddHeroActionCount(int aAdd = 1)
    {
        m_heroActionCount.Add(aAdd);

        isDirty = true;
    }

    /// <summary>
    /// Keeps the highest value seen: aNum is stored only when it exceeds the current maximum. With
    /// a current maximum of 5, aNum 3 changes nothing and leaves isDirty as it was, while aNum 7
    /// stores 7.
    /// </summary>
    public void UpdateContinuousKillMax(int aNum)
    {
        if (aNum <= m_conitinuousKillMax.TrueValue())
            return;
        m_conitinuousKillMax.Set(aNum);
        
        isDirty = true;
    }
    
    public void AddCardHealCount(int aAdd)
    {
        m_cardHealCount.Add(aAdd);

        isDirty = true;
    }

    public void AddActionHealCount(int aAdd)
    {
        m_actionHealCount.Add(aAdd);

        isDirty = true;
    }

    public void AddHeroSkillHealCount(int aAdd)
    {
        m_heroSkillHealCount.Add(aAdd);

        isDirty = true;
    }

    /// <summary>
    /// 拠点ポイント(キャプチャー数から算出)
    /// </summary>
    /// <returns>拠点ポイント</returns>
    public int GetBattlePointBaseCapture()
    {
        return (int)AcMasterDataUtility.GetBattlePointBaseCapture(CaptureCount);
    }

    /// <summary>
    /// キルポイント(撃破数とキルアシスト数から算出)
    /// </summary>
    /// <returns>キルポイント</returns>
    public int GetBattlePointKill()
    {
        return (int)AcMasterDataUtility.GetBattlePointKill(KillCount, KillAssistCount);
    }

    /// <summary>
    /// サポートポイント(アシスト数、カード治療とスキル発動数、スキル治療数から算出)
    /// </summary>
    /// <returns>サポートポイント</returns>
    public int GetBattlePointAssist()
    {
        return (int)AcMasterDataUtility.GetBattlePointAssist(AssistCount, CardHealCount, ActionHealCount, HeroSkillHealCount);
    }

    /// <summary>
    /// グッドポイント(カードスキル、必殺数、フィールド発動時間
    /// </summary>
    /// <returns>グッドポイント</returns>
    public int GetBattlePointGood()
    {
        return (int)AcMasterDataUtility.GetBattlePointGood(CardSkillCount, SpecialSkillCount, ExpandingAreaTimeSeconds);
    }


    /// <summary>
    /// Sums the capture, kill, support and good points, each cast to int by its getter; for example
    /// 100 + 240 + 60 + 35 stores 395.
    /// </summary>
    void UpdateBattleScore()
    {
        m_battleScore.Set( GetBattlePointBaseCapture() +
                           GetBattlePointKill() +
                           GetBattlePointAssist() +
                           GetBattlePointGood() );
    }

    /// <summary>
    /// Creates every holder at zero and an empty death list; only the constructor calls it, and
    /// Rematch later reuses these instances rather than recreating them.
    /// </summary>
    void _instantiateMember()
    {
        m_killCount = new AcPairIntString(0);
        m_deathCount = new AcPairIntString(0);
        m_assistCount = new AcPairIntString(0);
        m_captureCount = new AcPairIntString(0);
        m_deathRecordList = new List<AcBattleDeathRecord>();

        m_battleScore = new AcPairIntString(0);

        m_sentDamage = new AcPairIntString(0);
        m_receivedDamage = new AcPairIntString(0);
        m_sentDamageRaw = new AcPairIntString(0);
        m_receivedDamageRaw = new AcPairIntString(0);

        m_heal = new AcPairIntString(0);

        m_movingDistance = new AcPairFloatString(0.0f);

        m_cardSkillCount = new AcPairIntString(0);

        m_specialSkillCount = new AcPairIntString(0);
        m_expandingAreaTimeSeconds = new AcPairFloatString(0);
        ExpandingAreaTimeSecondsTemp = 0;

        m_killAssistCount = new AcPairIntString(0);
        m_changeAttrCount = new AcPairIntString(0);
        m_heroActionCount = new AcPairIntString(0);
        m_conitinuousKillMax = new AcPairIntString(0);
        
        m_cardHealCount = new AcPairIntString(0);
        m_actionHealCount = new AcPairIntString(0);
        m_heroSkillHealCount = new AcPairIntString(0);
    }

    /// <summary>
    /// Builds a new structure from the current values; reading BattleScore here may recompute the
    /// total and clear isDirty.
    /// </summary>
    public common.BattleScore ToBattleScoreStructure()
    {
        common.BattleScore battleScore = new common.BattleScore();
        
        battleScore.killCount = KillCount;
        battleScore.deathCount = DeathCount;
        battleScore.assistCount = AssistCount;
        battleScore.captureCount = CaptureCount;

        battleScore.battleScore = BattleScore;

        battleScore.sentDamage = SentDamage;
        battleScore.receivedDamage = ReceivedDamage;
        battleScore.sentDamageRaw = SentDamageRaw;
        battleScore.receivedDamageRaw = ReceivedDamageRaw;

        battleScore.heal = Heal;

        battleScore.movingDistance = MovingDistance;

        battleScore.cardSkillCount = CardSkillCount;

        battleScore.specialSkillCount = SpecialSkillCount;
        battleScore.expandingAreaTimeSeconds = ExpandingAreaTimeSeconds;

        battleScore.killAssistCount = KillAssistCount;
        battleScore.changeAttrCount = ChangeAttrCount;
        battleScore.heroActionCount = HeroActionCount;
        battleScore.continuousKillMax = ContinuousKillMax;

        battleScore.cardHealCount = CardHealCount;
        battleScore.actionHealCount = ActionHealCount;
        battleScore.heroSkillHealCount = HeroSkillHealCount;

        return battleScore;
    }

    /// <summary>
    /// Moves each counter toward the structure's value by passing the difference to the matching
    /// Add method instead of setting it, so every update goes through the same path that sets
    /// isDirty.
    /// </summary>
    public void CopyFromBattleScoreStructure(common.BattleScore battleScore)
    {
        // Example: KillCount 3 and a structure killCount of 5 call AddKillCount(2); a structure
        // value of 1 would pass -2.
        AddKillCount(battleScore.killCount - KillCount);
        AddDeathCount(battleScore.deathCount - DeathCount);
        AddAssistCount(battleScore.assistCount - AssistCount);
        AddCaptureCount(battleScore.captureCount - CaptureCount);

        AddSentDamage(battleScore.sentDamage - SentDamage);
        AddReceivedDamage(battleScore.receivedDamage - ReceivedDamage);
        AddSentDamageRaw(battleScore.sentDamageRaw - SentDamageRaw);
        AddReceivedDamageRaw(battleScore.receivedDamageRaw - ReceivedDamageRaw);

        AddHeal(battleScore.heal - Heal);

        AddMovingDistance(battleScore.movingDistance - MovingDistance);

        AddCardSkillCount(battleScore.cardSkillCount - CardSkillCount);

        AddSpecialSkillCount(battleScore.specialSkillCount - SpecialSkillCount);
        AddExpandingAreaTimeSeconds(battleScore.expandingAreaTimeSeconds - ExpandingAreaTimeSeconds);

        AddKillAssistCount(battleScore.killAssistCount - KillAssistCount);
        AddChangeAttrCount(battleScore.changeAttrCount - ChangeAttrCount);
        AddHeroActionCount(battleScore.heroActionCount - HeroActionCount);

        // The maximum is raised to the structure's value only when that value is larger, so a
        // lower incoming value never lowers it, unlike the other counters.
        UpdateContinuousKillMax(battleScore.continuousKillMax);

        AddCardHealCount(battleScore.cardHealCount - CardHealCount);
        AddActionHealCount(battleScore.actionHealCount - ActionHealCount);
        AddHeroSkillHealCount(battleScore.heroSkillHealCount - HeroSkillHealCount);

        isDirty = true;
    }
}
