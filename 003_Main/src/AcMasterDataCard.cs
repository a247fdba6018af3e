/*
 * Serves card master data to the rest of the game: it holds one loaded AcMasterDataCardList and
 * answers lookups by id or index, image paths for deck, skill-card and card-back art, per-level
 * stat tables and rarity labels. Data arrives either through _parseFromJson, which parses JSON on
 * the thread pool and reports on the main thread, or through _onDataLoaded with an already built
 * list object; _clear drops it again. Most lookups first ask IsReady() and fall back to null or a
 * dummy image path while nothing is loaded, but GetParamById and GetCardIdList read m_masterData
 * directly and need a finished load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;
using WebSocketSharp;
using MiniJSON;

/// <summary>
/// マスタデータアクセス.
/// </summary>
public class AcMasterDataCard : AcMasterDataBase<AcMasterDataCard>
{
    //!< マスタデータ.
    private AcMasterDataCardList m_masterData = null;

    //!< Startで自動ロードをする場合 true を指定.
    [SerializeField]public bool isLoadOnStart = true;

    /// <summary>
    /// Fallback deck image returned by GetFileById when data is not ready, the id is 0 or no record
    /// matches.
    /// </summary>
    private static readonly string DummyFilePath = "CardUI/Deck00/ui_game_deck_card9999";
    /// <summary>
    /// Fallback for GetSkillCardFileById; it holds the same path string as DummyFilePath.
    /// </summary>
    public static readonly string DummySkillCardFilePath = "CardUI/Deck00/ui_game_deck_card9999"; // カードのダミー表示は必要の為、外部から参照出来る様にしておく
    /// <summary>
    /// Fallback for GetSkillCardHighResoFileById when data is not ready or the id has no record.
    /// </summary>
    private static readonly string DummySkillCardHighResoFilePath = "Card/1024/ui_game_skill_card9999_1024";

    /// <summary>
    /// カードの能力(%)
    /// </summary>
    public struct CardParam
    {
        /// <summary>
        /// Each value is a multiplier filled per level by GetParamById; TimerEquip is the only one
        /// without a Pct getter below.
        /// </summary>
        public float TimerEquip { get; set; }
        public float TimerSkil { get; set; }
        public float Life { get; set; }
        public float Defence { get; set; }
        public float Attack { get; set; }
        public float AttackSpeed { get; set; }
        public float AttackRange { get; set; }
        public float AttackPush { get; set; }
        public float MoveSpeed { get; set; }
        public float Attribute { get; set; }

        // %表示
        public int TimerSkilPct { get { return (int)(this.TimerSkil * 100f); } }
        /// <summary>
        /// Pct getters scale by 100 and cast to int, which truncates toward zero: 0.129 becomes
        /// 12.9 and then 12, and -0.129 becomes -12.
        /// </summary>
        public int LifePct { get { return (int)(this.Life * 100f); } }
        public int DefencePct { get { return (int)(this.Defence * 100f); } }
        public int AttackPct { get { return (int)(this.Attack * 100f); } }
        public int AttackSpeedPct { get { return (int)(this.AttackSpeed * 100f); } }
        public int AttackRangePct { get { return (int)(this.AttackRange * 100f); } }
        public int AttackPushPct { get { return (int)(this.AttackPush * 100f); } }
        public int MoveSpeedPct { get { return (int)(this.MoveSpeed * 100f); } }
        public int AttributePct { get { return (int)(this.Attribute * 100f); } }

        // カスタマイズ用のコンストラクタ.
        public CardParam(bool dummy = false)
        {
            // A struct constructor must assign every field before it returns, so all ten
            // auto-properties are set to 0 here.
            TimerEquip = 0.0f;
            TimerSkil = 0.0f;
            Life = 0.0f;
            Defence = 0.0f;
            Attack = 0.0f;
            AttackSpeed = 0.0f;
            AttackPush = 0.0f;
            AttackRange = 0.0f;
            MoveSpeed = 0.0f;
            Attribute = 0.0f;
        }
    }

    // ===============================================================================================
    // published methods
    // -----------------------------------------------------------------------------------------------

    /// <summary>
    /// ID指定コンテンツ情報取得.
    /// </summary>
    /// <returns>The record by identifier.</returns>
    /// <param name="aId">Identifier.</param>
    public AcMasterDataCardRecord GetRecordById(int aId)
    {
        // Until the base class reports the data ready, lookups return null instead of touching
        // m_masterData.
        if (IsReady() == false)
        {
            return null;
        }

        return m_masterData.GetRecordById(aId);
    }

    /// <summary>
    /// 指定インデックス情報取得.
    /// </summary>
    /// <returns>The record by index.</returns>
    /// <param name="aIndex">A index.</param>
    public AcMasterDataCardRecord GetRecordByIndex(int aIndex)
    {
        if (IsReady() == false)
        {
            return null;
        }

        return m_masterData.GetRecordByIndex(aIndex);
    }

    /// <summary>
    /// All records.
    /// </summary>
    public List<AcMasterDataCardRecord> GetAllRecords()
    {
        if (IsReady() == false)
        {
            return null;
        }

        return m_masterData.recordList;
    }


    /// <summary>
    /// 指定ID画像ファイル取得.
    /// </summary>
    public string GetFileById(int aId = 0)
    {
        if (IsReady() == false)
        {
            return AcMasterDataCard.DummyFilePath;
        }

        // Id 0 counts as no card and goes straight to the dummy path without a lookup.
        if (aId == 0)
        {
            return AcMasterDataCard.DummyFilePath;
        }

        AcMasterDataCardRecord rec = m_masterData.GetRecordById(aId);
        if (rec == null)
        {
            return AcMasterDataCard.DummyFilePath;
        }

        return rec.DeckImage();
    }

    /// <summary>
    /// 指定ID画像(スキルカード)取得.
    /// </summary>
    public string GetSkillCardFileById(int aId)
    {
        if (IsReady() == false)
        {
            return AcMasterDataCard.DummySkillCardFilePath;
        }

        AcMasterDataCardRecord rec = m_masterData.GetRecordById(aId);
        if (rec == null)
        {
            return AcMasterDataCard.DummySkillCardFilePath;
        }

        // The path is the folder and prefix plus the record's file value;
        // GetSkillCardHighResoFileById wraps the same value in the 1024 folder and the _1024
        // suffix.
        return "Card/ui_game_skill_" + rec.file;
    }

    /// <summary>
    /// 高解像度: 指定ID画像(スキルカード)取得.
    /// </summary>
    public string GetSkillCardHighResoFileById(int aId)
    {
        if (IsReady() == false)
        {
            return AcMasterDataCard.DummySkillCardHighResoFilePath;
        }

        AcMasterDataCardRecord rec = m_masterData.GetRecordById(aId);
        if (rec == null)
        {
            return AcMasterDataCard.DummySkillCardHighResoFilePath;
        }

        return "Card/1024/ui_game_skill_" + rec.file + "_1024";
    }

    public string GetSkillCardBackFileById(int type, int star)
    {
        string result = null;

        // Only the three colour attributes map to a name; any other type value, including one that
        // is not an enum member, leaves result null and the method returns null.
        switch ((structure.AttributeType)type)
        {
            case structure.AttributeType.RED:
                result = "red";
                break;
            case structure.AttributeType.BLUE:
                result = "blue";
                break;
            case structure.AttributeType.GREEN:
                result = "green";
                break;
        }

        if (result == null) return null;

        // star is made zero-based before it goes to ToStringBuilder together with 2, so star 1
        // passes 0 and star 3 passes 2; the pieces are joined in the shared
        // StringBufferTemporary.Sbt buffer and cast to string.
        return (string)(StringBufferTemporary.Sbt.i + "Card/ui_game_skill_card_" + result + StringBufferTemporary.Sbt.ToStringBuilder(star - 1, 2));
    }

    public string GetSkillCardBackHighResoFileById(int type, int star)
    {
        string result = null;

        switch ((structure.AttributeType)type)
        {
            case structure.AttributeType.RED:
                result = "red";
                break;
            case structure.AttributeType.BLUE:
                result = "blue";
                break;
            case structure.AttributeType.GREEN:
                result = "green";
                break;
        }

        if (result == null) return null;

        // Same naming as GetSkillCardBackFileById with the 1024 folder and the _1024 suffix added,
        // so normal and high-resolution backs share one colour and star numbering.
        return (string)(StringBufferTemporary.Sbt.i + "Card/1024/ui_game_skill_card_" + result + StringBufferTemporary.Sbt.ToStringBuilder(star - 1, 2) + "_1024");
    }

    /// <summary>
    /// 指定IDのカード能力取得.
    /// 要素数はそれぞれ レベル、限界突破回数
    /// </summary>
    public AcMasterDataCard.CardParam[,] GetParamById(int aId)
    {
        // 限界レベル
        int maxLevel = Singleton<AcMasterDataAll>.Instance.GetCardLevelMax();
        // 限界突破回数
        int limit = 1;

        // 全情報
        AcMasterDataCard.CardParam[,] result = new AcMasterDataCard.CardParam[maxLevel + 1, limit];

        // m_masterData is used without the IsReady guard, so this needs a finished load. The array
        // has maxLevel + 1 rows so a card level indexes its row directly; row 0 is never filled
        // and stays all zero, and with limit fixed at 1 there is one column. An unknown id returns
        // this zero-filled table rather than null.
        AcMasterDataCardRecord rec = m_masterData.GetRecordById(aId);
        if (rec == null)
        {
            return result;
        }

        // 現在設定されている機能に影響がある為、計算式を変更しないでください
        float defaultTimerParam = AcMasterDataAll.GetById("HR_CARD_PARAM").param1;
        // Levels run from 1 to maxLevel inclusive; with a level cap of 50, rows 1 to 50 of a
        // 51-row array are filled.
        for (int level = 1; level <= maxLevel; level++)
        {
            for (int limitCount = 0; limitCount < limit; limitCount++)
            {
                // ratio depends only on this record and level, and the same ratio is fed to
                // CalcGrowthParamFloat with each growing stat's min and max pair.
                float ratio = AcCardUtility.GetLevelGrowthRatioStatus(rec, level);
                // TimerEquip ignores card and level: every row gets param1 of the HR_CARD_PARAM
                // entry.
                result[level, limitCount].TimerEquip = defaultTimerParam;
                result[level, limitCount].TimerSkil = AcGameUtility.CalcGrowthParamFloat(rec.timer_skill_min, rec.timer_skill_max, ratio);
                result[level, limitCount].Life = AcGameUtility.CalcGrowthParamFloat(rec.life_min, rec.life_max, ratio);
                result[level, limitCount].Defence = AcGameUtility.CalcGrowthParamFloat(rec.def_min, rec.def_max, ratio);
                result[level, limitCount].Attack = AcGameUtility.CalcGrowthParamFloat(rec.at_min, rec.at_max, ratio);
                // Attack speed, range and push are fixed at 1.0 for every card and level; only
                // timer skill, life, defence, attack, move speed and attribute grow with ratio.
                result[level, limitCount].AttackSpeed = 1.0f;
                result[level, limitCount].AttackRange = 1.0f;
                result[level, limitCount].AttackPush = 1.0f;
                result[level, limitCount].MoveSpeed = AcGameUtility.CalcGrowthParamFloat(rec.mv_speed_min, rec.mv_speed_max, ratio);

                result[level, limitCount].Attribute = AcGameUtility.CalcGrowthParamFloat(rec.at_attr_min, rec.at_attr_max, ratio);
            }
        }

        return result;
    }


    /// <summary>
    /// Before any load m_masterData is null and this throws; ids come out in the order of
    /// recordList.
    /// </summary>
    public List<int> GetCardIdList()
    {
        var recordList = m_masterData.recordList;
        return recordList.Select(x => x.id).ToList();
    }


    /// <summary>
    /// レア文字を返却.
    /// </summary>
    /// <returns>The label by get rank.</returns>
    public string GetLabelByGetRank( int getRank )
    {
        string resultLabel;

        // Enum.ToObject accepts any int, so a value that is not a MASTER_CPS_DEFINE_ALL member
        // reaches the default branch and gets the same label as FLAG_OFF.
        switch ( (MASTER_CPS_DEFINE_ALL)Enum.ToObject( typeof( MASTER_CPS_DEFINE_ALL ), getRank ) )
        {
            case MASTER_CPS_DEFINE_ALL.RANK_A:
                resultLabel = AcTextSetter.GetA();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_B:
                resultLabel = AcTextSetter.GetB();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_C:
                resultLabel = AcTextSetter.GetC();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_D:
                resultLabel = AcTextSetter.GetD();
                break;
            case MASTER_CPS_DEFINE_ALL.FLAG_ON:
                resultLabel = AcTextSetter.GetE();
                break;
            case MASTER_CPS_DEFINE_ALL.FLAG_OFF:
                resultLabel = AcTextSetter.GetF();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_S1:
                resultLabel = AcTextSetter.GetS1();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_S2:
                resultLabel = AcTextSetter.GetS2();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_S3:
                resultLabel = AcTextSetter.GetS3();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_S4:
                resultLabel = AcTextSetter.GetS4();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_S5:
                resultLabel = AcTextSetter.GetS5();
                break;
            case MASTER_CPS_DEFINE_ALL.RANK_S6:
                resultLabel = AcTextSetter.GetS6();
                break;
            default:
                resultLabel = AcTextSetter.GetF();
                break;

        }

        return resultLabel;
    }


    /// <summary>
    /// レア星取得.
    /// </summary>
    /// <returns>The star file path by star.</returns>
    /// <param name="star">Star.</param>
    public string GetStarFilePathByStar(int star)
    {
        // Star icons use the same zero-based numbering as the card backs: star 1 passes 0 to
        // ToStringBuilder together with 2.
        return (string)(StringBufferTemporary.Sbt.i + "CardUI/Star/ui_game_deck_star" + StringBufferTemporary.Sbt.ToStringBuilder(star - 1, 2));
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
    /// ダミー表示用等 - 直接ロードをさせる. <br/>
    /// </summary>
    /// <remarks>
    /// こちらはデータ検証専用処理の為、 非同期処理は基本的に未対応とする。<br/>
    /// また、この関数の中で Set* 系のメソッドは絶対に呼ばない事.<br/>
    /// </remarks>
    public static void _dbgResourceLoadImmediate(ref GameObject aGo)
    {
        // If an instance is already registered as the singleton, nothing is created and aGo is
        // left as it was.
        if (Singleton<AcMasterDataCard>.IsValid) { return; }
        
        if (aGo == null)
        {
            // aGo is passed by ref so the caller receives the object created here.
            aGo = new GameObject();
        }
        
        AcMasterDataCard inst = aGo.AddComponent<AcMasterDataCard>();
        // Loads the asset synchronously from Resources under _getMasterDataName(), then sets the
        // state to COMPLETE before calling _onCompleteLoad(true), so completion handlers already
        // see a finished instance.
        inst._onDataLoaded(Resources.Load(inst._getMasterDataName()));
        inst.m_masterDataLoadState = EMasterDataLoadState.COMPLETE;
        inst._onCompleteLoad(true);
    }


    /// <summary>
    /// JSONテキストからの読み込み.
    /// </summary>
    /// <returns>The from json.</returns>
    /// <param name="aJsonTxt">A json text.</param>
    protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
    {
        // m_masterData is replaced with a new, empty list at call time, before the observable
        // runs, so lookups see the empty list until parsing has filled it.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataCardList>();
        
        // SubscribeOn moves the parsing onto a thread-pool thread, and ObserveOnMainThread
        // delivers the notifications back on Unity's main thread.
        return Observable.Create<Unit>((UniRx.IObserver<Unit> obs) =>
        {
            try
            {
                m_masterData.LoadFromJson(aJsonTxt);
            }
            catch(Exception e)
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
        // Does nothing while no data is held.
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
        return "MasterData/cps_Param_Card";
    }


    /// <summary>
    /// クリア処理.
    /// </summary>
    protected override void _clear()
    {
        // Drops this class's reference first, then lets the base class clear its own state.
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
        m_masterData = aObj as AcMasterDataCardList;

        return m_masterData != null;
    }
}
