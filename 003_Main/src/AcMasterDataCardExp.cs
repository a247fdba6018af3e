/*
 * Provides card experience tables: each AcMasterDataCardExpRecord is one level row with an
 * experience threshold per rarity 1 to 9, which the queries treat as the total needed to reach
 * that level. AcMasterDataCardExpList fills a list of these rows from a JSON array, and
 * AcMasterDataCardExp loads that list through the base-class flow and answers level questions.
 * Every query looks up the card in AcMasterDataCard to get its star_max, uses it as the rarity
 * column, and scans the rows in list order comparing neighbours, so rows must be in ascending
 * level with non-decreasing thresholds. Limit-break counts and level caps come from
 * AcMasterDataAll.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MiniJSON;
using UniRx;
/// <summary>
/// マスタ用データ1レコード.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataCardExpRecord
{
    /// <summary>レベル(ID) </summary>
	public int	level;
    /// <summary>レア度 </summary>
    public int	star;
    /// <summary>経験値 </summary>
    public int	exp;
	/// <summary>
	/// exp02 to exp09 hold the thresholds for rarities 2 to 9; exp covers rarity 1.
	/// </summary>
	public int	exp02;
	public int	exp03;
	public int	exp04;
	public int	exp05;
	public int	exp06;
	public int	exp07;
	public int	exp08;
	public int	exp09;

    
    public AcMasterDataCardExpRecord()
    {
        
    }


    public int Exp( int rarity) {
        // Rarities outside 1 to 9 return int.MaxValue, so a check of exp >= Exp(rarity) then
        // passes only for exp equal to int.MaxValue.
        if (rarity == 1) {
            return exp;
        } else if (rarity == 2) {
            return exp02;
        } else if (rarity == 3) {
            return exp03;
        } else if (rarity == 4) {
            return exp04;
        } else if (rarity == 5) {
            return exp05;
        } else if (rarity == 6) {
            return exp06;
        } else if (rarity == 7) {
            return exp07;
        } else if (rarity == 8) {
            return exp08;
        } else if (rarity == 9) {
            return exp09;
        }
        
        return int.MaxValue;
        
    }
    
    public void Clear()
    {
        
    }


    public string Plot()
    {
        // Passes all eleven values in field order to LcUtility.AppendStringList with " : " as
        // separator.
        return LcUtility.AppendStringList(new string[] {
        level.ToString(),
        star.ToString(),
        exp.ToString(),
        exp02.ToString(),
        exp03.ToString(),
        exp04.ToString(),
        exp05.ToString(),
        exp06.ToString(),
        exp07.ToString(),
        exp08.ToString(),
        exp09.ToString()
        }, " : ");
    }
}

/// <summary>
/// マスタ用データスクリプタブルオブジェクト(Materフォルダに作る事).
/// </summary>
public class AcMasterDataCardExpList : ScriptableObject
{
    /// <summary>レコードデータ </summary>
    public List<AcMasterDataCardExpRecord> recordList = new List<AcMasterDataCardExpRecord>();
    
    /// <summary>クリア処理 </summary>
    public void Clear()
    {

    }


    /// <summary>
    /// ダンプ出力.
    /// </summary>
    public void Dump()
    {
        foreach (var rec in recordList)
        {

        }
    }

    /// <summary>
    /// JSON生データからの読み込み.
    /// </summary>
    /// <param name="aJsonTxt">生JSONテキスト</param>
    public void LoadFromJson(string aJsonTxt)
    {
        // Clears first, so a reload replaces the rows rather than appending to them.
        recordList.Clear();
        int line = 0;
        // The JSON must be an array of objects; integer values are unboxed as long, so a value of
        // another type, or null, throws at the cast.
        IList jsonList = (IList)Json.Deserialize(aJsonTxt);

        foreach (IDictionary jsonData in jsonList)
        {
            // line counts objects from 1, so an error names the record that failed.
            ++line;
            var rec = new AcMasterDataCardExpRecord();

            // column is updated before each field, so the wrapping exception reports the field
            // that was being read.
            string column = string.Empty;

            try
            {
                

                column = "level";
                // A missing key sets the field to 0 instead of failing.
                if (jsonData.Contains("level")) { rec.level = (int)(long)jsonData["level"]; } else { rec.level = 0; }

                column = "star";
                if (jsonData.Contains("star")) { rec.star = (int)(long)jsonData["star"]; } else { rec.star = 0; }

                column = "exp";
                if (jsonData.Contains("exp")) { rec.exp = (int)(long)jsonData["exp"]; } else { rec.exp = 0; }

                column = "exp02";
                if (jsonData.Contains("exp02")) { rec.exp02 = (int)(long)jsonData["exp02"]; } else { rec.exp02 = 0; }

                column = "exp03";
                if (jsonData.Contains("exp03")) { rec.exp03 = (int)(long)jsonData["exp03"]; } else { rec.exp03 = 0; }

                column = "exp04";
                if (jsonData.Contains("exp04")) { rec.exp04 = (int)(long)jsonData["exp04"]; } else { rec.exp04 = 0; }

                column = "exp05";
                if (jsonData.Contains("exp05")) { rec.exp05 = (int)(long)jsonData["exp05"]; } else { rec.exp05 = 0; }

                column = "exp06";
                if (jsonData.Contains("exp06")) { rec.exp06 = (int)(long)jsonData["exp06"]; } else { rec.exp06 = 0; }

                column = "exp07";
                if (jsonData.Contains("exp07")) { rec.exp07 = (int)(long)jsonData["exp07"]; } else { rec.exp07 = 0; }

                column = "exp08";
                if (jsonData.Contains("exp08")) { rec.exp08 = (int)(long)jsonData["exp08"]; } else { rec.exp08 = 0; }

                column = "exp09";
                if (jsonData.Contains("exp09")) { rec.exp09 = (int)(long)jsonData["exp09"]; } else { rec.exp09 = 0; }

                
            }
            catch (System.Exception ex)
            {
                // Any failure aborts the whole load; records parsed before it stay in recordList.
                throw new System.Exception(string.Format("line:{0}, column:{1}\n{2}", line, column, ex.ToString()));
            }

            recordList.Add(rec);
        }
    }
}

/// <summary>
/// マスタデータアクセス.
/// </summary>
public class AcMasterDataCardExp : AcMasterDataBase<AcMasterDataCardExp>
{
    //!< マスタデータ.
    private AcMasterDataCardExpList m_masterData = null;

    //!< Startで自動ロードをする場合 true を指定.
    [SerializeField]public bool isLoadOnStart = true;

    // ===============================================================================================
    // published methods
    // -----------------------------------------------------------------------------------------------

    public List<AcMasterDataCardExpRecord> GetRecordList()
    {
        // Before any load m_masterData is null and this throws.
        return m_masterData.recordList;
    }

    /// <summary>
    /// カードID、カードレアリティ、カード所持数、現在の経験値から、現在のレベルとレベルの上下限、現在の限界突破、限界突破の上下限等を取得する.
    /// </summary>
    /// <returns>限界突破回数、限界突破条件、取得数・要求数、取得経験値、現在のレベル、レベルの上下限、 etc.</returns>
    public LevelData GetLevelInfoByExp(int cardId, int count, int exp, int currentLimitBreak)
    {
        int limitBreakMax = Singleton<AcMasterDataAll>.Instance.GetLimitBreakMax();
        int cardLevelLimitMax = Singleton<AcMasterDataAll>.Instance.GetCardLevelMax();
        AcMasterDataCardRecord cardData = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
        // cardData is not null-checked, so an unknown cardId throws here.
        int rarity = cardData.star_max;

        LevelData levelData = new LevelData();
        // limitBreak is derived from the number of copies held (count) for this rarity,
        // independently of currentLimitBreak.
        levelData.limitBreak = Singleton<AcMasterDataAll>.Instance.GetLimitBreak(rarity, count);
        if (limitBreakMax == currentLimitBreak)
        {
            // At the maximum limit break there is no next stage, so requireCount is 0 and
            // acquiredCount is the copies held beyond the current stage's count.
            levelData.acquiredCount = count - Singleton<AcMasterDataAll>.Instance.GetLimitBreakNum(rarity, currentLimitBreak);
            levelData.requireCount = 0;
        }
        else
        {
            levelData.acquiredCount = count - Singleton<AcMasterDataAll>.Instance.GetLimitBreakNum(rarity, currentLimitBreak);
            // Otherwise requireCount is the copies between the current and the next stage: with
            // stages needing 1 and 3 copies and count 2, acquiredCount is 1 and requireCount is 2.
            levelData.requireCount = Singleton<AcMasterDataAll>.Instance.GetLimitBreakNum(rarity, currentLimitBreak + 1) - Singleton<AcMasterDataAll>.Instance.GetLimitBreakNum(rarity, currentLimitBreak);
        }
        // limitLevel is the level cap for the current limit break; the scan below stops at the row
        // with that level.
        levelData.limitLevel = Singleton<AcMasterDataAll>.Instance.GetCardLevelLimit(currentLimitBreak);
        levelData.maxLimitBreak = limitBreakMax;
        levelData.maxLevel = cardLevelLimitMax;
        
        AcMasterDataCardExpRecord previousRec = null;
        
        for (int i = 0; i < m_masterData.recordList.Count; i++)
        {
            AcMasterDataCardExpRecord rec = m_masterData.recordList[i];
                        
            // A card with count 0 returns before any level is set, leaving level, requireExp and
            // acquiredExp at 0; an empty table returns the same values.
            if (count == 0)
            {
                return levelData;
            }

            // The first row only becomes previousRec; each later row closes the range from
            // previousRec's threshold up to, but not including, its own.
            if (previousRec == null)
            {
                previousRec = rec;
                continue;
            }

            // With rarity-1 thresholds 0, 100 and 250 for levels 1, 2 and 3, limitLevel 3 and exp
            // 130, the first pair fails because 130 is not below 100 and the second matches,
            // giving level 2, requireExp 150 and acquiredExp 30.
            if (exp >= previousRec.Exp(rarity) && exp < rec.Exp(rarity))
            {
                levelData.level = previousRec.level;
                levelData.requireExp = rec.Exp(rarity) - previousRec.Exp(rarity);
                levelData.acquiredExp = exp - previousRec.Exp(rarity);
                return levelData;
            }

            // The cap check comes after the range check: with limitLevel 2, exp 50 still shows
            // level 1 with progress, while exp 130 is pinned at level 2 with both exp figures 0.
            if (levelData.limitLevel == rec.level)
            {
                levelData.level = rec.level;
                levelData.requireExp = 0;
                levelData.acquiredExp = 0;
                return levelData;
            }

            previousRec = rec;
        }
        
        // Reached when no pair matched and no row's level equals limitLevel; level then stays 0.
        return levelData;
    }


    /// <summary>
    /// Result of GetLevelInfoByExp: requireCount and acquiredCount are copy counts toward the next
    /// limit break, and requireExp and acquiredExp are experience within the current level.
    /// </summary>
    public class LevelData
    {
        public int limitBreak;
        public int requireCount;
        public int acquiredCount;
        public int level;
        public int requireExp;
        public int acquiredExp;
        public int limitLevel;
        public int maxLevel;
        public int maxLimitBreak;

        public LevelData()
        {
            limitBreak = 0;
            requireCount = 0;
            acquiredCount = 0;
            level = 0;
            requireExp = 0;
            acquiredExp = 0;
            limitLevel = 0;
        }
    }


    public int GetRequiredExpByLevel(int cardId, int level)
    {
        int requiredExp = 0;

        // Levels 1 and below need no experience.
        if (level <= 1)
        {
            return requiredExp;
        }

        AcMasterDataCardRecord cardData = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);

        AcMasterDataCardExpRecord previousRec = null;
        foreach (var rec in m_masterData.recordList)
        {
            if (previousRec == null)
            {
                previousRec = rec;
                continue;
            }

            if (rec.level == level)
            {
                // The row's threshold minus the previous row's: with thresholds 100 and 250 for
                // levels 2 and 3, level 3 needs 150. A level not in the table returns 0.
                requiredExp = rec.Exp(cardData.star_max) - previousRec.Exp(cardData.star_max);
                break;
            }

            previousRec = rec;
        }

        return requiredExp;
    }

    
    public int GetExpByLevel(int cardId, int level)
    {
        if (level <= 1)
        {
            return 0;
        }

        // Returns the threshold itself, the total experience for that level, and 0 for a level not
        // in the table.
        AcMasterDataCardRecord cardData = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);

        foreach (var rec in m_masterData.recordList)
        {
            if (rec.level == level)
            {
                return rec.Exp(cardData.star_max);
            }
        }

        return 0;
    }


    public int GetLevelByExp(int cardId, int exp)
    {
        AcMasterDataCardExpRecord previousRec = null;
        AcMasterDataCardRecord cardData = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);

        foreach (AcMasterDataCardExpRecord rec in m_masterData.recordList)
        {
            if (previousRec == null)
            {
                previousRec = rec;
                continue;
            }
            
            // Same pairwise scan as GetLevelInfoByExp, but without a level cap.
            if (exp >= previousRec.Exp(cardData.star_max) && exp < rec.Exp(cardData.star_max) )
            {
                return previousRec.level;
            }

            previousRec = rec;
        }

        // Any exp outside every pair's range, such as one past the last threshold, yields the last
        // row's level; an empty table yields 1.
        if (previousRec != null) return previousRec.level;

        return 1;
    }


    public int GetLimitBreakLevel(int cardId, int level)
    {
        AcMasterDataCardRecord cardData = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
        // This and GetCardCountByLevel only turn the card into its star_max and ask
        // AcMasterDataAll.
        return Singleton<AcMasterDataAll>.Instance.GetLimitBreakLevel(cardData.star_max, level);
    }


    public int GetCardCountByLevel(int cardId, int level)
    {
        AcMasterDataCardRecord cardData = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
        return Singleton<AcMasterDataAll>.Instance.GetCardCountByLevel(cardData.star_max, level);
    }

    // ===============================================================================================
    // protected methods
    // -----------------------------------------------------------------------------------------------

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void _onStart()
    {
        // With isLoadOnStart false nothing loads here, and something else has to start the load.
        if (isLoadOnStart)
        {
            StartLoadAsync();
        }
    }


    /// <summary>
    /// Called when to last call the _On load complete.
    /// </summary>
    /// <param name="aIsSuccess">If set to <c>true</c> a is success.</param>
    protected override void _onCompleteLoad(bool aIsSuccess)
    {
        if (aIsSuccess)
        {

        }
    }
    
    
    /// <summary>
    /// JSONテキストからの読み込み.
    /// </summary>
    /// <returns>The from json.</returns>
    /// <param name="aJsonTxt">A json text.</param>
    protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
    {
        // The list is replaced immediately, the parsing runs on the thread pool, and the results
        // arrive on the main thread, as in AcMasterDataCard.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataCardExpList>();

        return Observable.Create<Unit>((UniRx.IObserver<Unit> obs) =>
        {
            try
            {
                m_masterData.LoadFromJson(aJsonTxt);
            }
            catch (Exception e)
            {
                obs.OnError(e);
            }


            obs.OnNext(Unit.Default);
            obs.OnCompleted();

            return Disposable.Empty;

        }).SubscribeOn(Scheduler.ThreadPool)
        .ObserveOnMainThread();
    }


    /// <summary>
    /// ダンプ出力.
    /// </summary>
    public void Dump()
    {
        if (m_masterData != null)
        {
            m_masterData.Dump();
        }
    }


    /// <summary>
    /// マスターデータファイル名.
    /// </summary>
    /// <returns>The master data name.</returns>
    protected override string _getMasterDataName()
    {
        return "MasterData/cps_Param_Card_Exp";
    }


    /// <summary>
    /// クリア処理.
    /// </summary>
    protected override void _clear()
    {
        m_masterData = null;

        base._clear();
    }


    /// <summary>
    /// マスタデータ読み込み完了. <br/>
    /// (ScriptableObject.LoadFromJson 等で読み込んだ場合の処理をここで行う)
    /// </summary>
    /// <returns>true : 有効なデータが読み込めた / false : 無効データ</returns>
    /// <param name="aObj">読み込んだ生データ</param>
    protected override bool _onDataLoaded(UnityEngine.Object aObj)
    {
        // The as cast yields null for any other asset type, which makes this report failure.
        m_masterData = aObj as AcMasterDataCardExpList;

        return m_masterData != null;
    }
}
