/*
 * Turns card-skill master data JSON into a list of AcMasterDataCardSkillRecord objects and serves
 * lookups by id through a component built on AcMasterDataBase. AcMasterDataCardSkillList owns the
 * records: LoadFromJson refills recordList from a JSON array, and GetRecordById scans it. The
 * AcMasterDataCardSkill component keeps one list in m_masterData. _parseFromJson fills it by
 * creating a fresh list, parsing on a thread-pool thread and reporting back on the main thread.
 * _onDataLoaded fills it from an already built list object, which is how _dbgResourceLoadImmediate
 * uses it. Lookups return null until IsReady reports true, and _clear drops the list before the
 * base class resets its own state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MiniJSON;

/// <summary>
/// A ScriptableObject, so the list can be made with ScriptableObject.CreateInstance or come back
/// from Resources.Load and be cast back to this type in _onDataLoaded.
/// </summary>
public class AcMasterDataCardSkillList: ScriptableObject
{
    /// <summary>
    /// LoadFromJson fills this in JSON array order, and nothing in this class sorts it or rejects
    /// duplicate ids, so the order of the data decides which duplicate a lookup finds.
    /// </summary>
    public List<AcMasterDataCardSkillRecord> recordList = new List<AcMasterDataCardSkillRecord>();

    public void Clear()
    {
    }

    /// <summary>
    /// A linear scan that returns the first record whose id equals aId, so with duplicate ids the
    /// earlier one in the JSON wins. It returns null for a null or empty list or when nothing
    /// matches. Records read without an "id" key carry id 0, so GetRecordById(0) can return one of
    /// them.
    /// </summary>
    public AcMasterDataCardSkillRecord GetRecordById( int aId )
    {
        if ( recordList == null || recordList.Count <= 0 )
        {
            return null;
        }

        for ( int i = 0; i < recordList.Count; i++ )
        {
            if ( recordList[i].id == aId )
            {
                return recordList[i];
            }
        }

        return null;
    }

    public void Dump()
    {
        foreach ( AcMasterDataCardSkillRecord obj in recordList )
        {
        }
    }

    public void LoadFromJson( string aJsonTxt )
    {
        // Emptied first so that a second load replaces the previous records instead of appending
        // to them. If parsing then throws, the list keeps only the records read before the failing
        // one.
        recordList.Clear();
        // lineNum is the 1-based position of the record in the JSON array, not a line of the text,
        // and it only feeds the error message.
        int lineNum = 0;
        // MiniJSON returns arrays as lists and objects as dictionaries. A top-level object makes
        // this cast throw, and a null result makes the foreach throw. Both happen outside the try,
        // so the message carries no line or column.
        IList records = (IList)Json.Deserialize( aJsonTxt );
        // An array element that is not a JSON object fails this cast, again without the line and
        // column wrapper.
        foreach ( IDictionary record in records )
        {
            lineNum++;
            AcMasterDataCardSkillRecord loadRecord = new AcMasterDataCardSkillRecord();
            // loadIdx is set to each key just before that key is read, so when a cast fails the
            // catch can report which key was being read.
            string loadIdx = string.Empty;
            try
            {
                loadIdx = "id";
                // Every key is optional. A missing key gives 0, 0.0f or string.Empty instead of an
                // error, so a misspelt key in the data quietly yields the default.
                if ( record.Contains( "id" ) )
                {
                    // MiniJSON boxes whole numbers as long, so the unbox must go through long
                    // before narrowing. A value written as 5.0 arrives as double, and the unbox
                    // throws; a JSON null throws as well. Unless overflow checking is on,
                    // narrowing is unchecked, so a value outside the int range wraps, e.g.
                    // 4294967297 becomes 1.
                    loadRecord.id = (int)((long)record["id"]);
                }
                else
                {
                    loadRecord.id = 0;
                }

                loadIdx = "textName";
                if ( record.Contains( "textName" ) )
                {
                    loadRecord.text_name = (int)((long)record["textName"]);
                }
                else
                {
                    loadRecord.text_name = 0;
                }

                loadIdx = "textInfo";
                if ( record.Contains( "textInfo" ) )
                {
                    loadRecord.text_info = (int)((long)record["textInfo"]);
                }
                else
                {
                    loadRecord.text_info = 0;
                }

                loadIdx = "skillFilterType";
                if ( record.Contains( "skillFilterType" ) )
                {
                    loadRecord.skill_filter_type = (int)((long)record["skillFilterType"]);
                }
                else
                {
                    loadRecord.skill_filter_type = 0;
                }

                loadIdx = "skillSortType";
                if ( record.Contains( "skillSortType" ) )
                {
                    loadRecord.skill_sort_type = (int)((long)record["skillSortType"]);
                }
                else
                {
                    loadRecord.skill_sort_type = 0;
                }

                loadIdx = "startState";
                if ( record.Contains( "startState" ) )
                {
                    loadRecord.start_state = (int)((long)record["startState"]);
                }
                else
                {
                    loadRecord.start_state = 0;
                }

                loadIdx = "skillState";
                if ( record.Contains( "skillState" ) )
                {
                    loadRecord.skill_state = (int)((long)record["skillState"]);
                }
                else
                {
                    loadRecord.skill_state = 0;
                }

                loadIdx = "file";
                if ( record.Contains( "file" ) )
                {
                    // A plain reference cast: a JSON null leaves file null rather than
                    // string.Empty, and a number here throws InvalidCastException.
                    loadRecord.file = (string)(record["file"]);
                }
                else
                {
                    loadRecord.file = string.Empty;
                }

                loadIdx = "fileHit";
                if ( record.Contains( "fileHit" ) )
                {
                    loadRecord.file_hit = (string)(record["fileHit"]);
                }
                else
                {
                    loadRecord.file_hit = string.Empty;
                }

                loadIdx = "isHeroFx";
                if ( record.Contains( "isHeroFx" ) )
                {
                    loadRecord.is_hero_fx = (int)((long)record["isHeroFx"]);
                }
                else
                {
                    loadRecord.is_hero_fx = 0;
                }

                loadIdx = "areaShape";
                if ( record.Contains( "areaShape" ) )
                {
                    loadRecord.area_shape = (int)((long)record["areaShape"]);
                }
                else
                {
                    loadRecord.area_shape = 0;
                }

                loadIdx = "areaLengthMin";
                if ( record.Contains( "areaLengthMin" ) )
                {
                    // MiniJSON yields double only for numbers written with a decimal point or an
                    // exponent, so this value must be written as, e.g., 3.0. A bare 3 arrives as
                    // long, the double unbox throws, and the error is reported with column
                    // areaLengthMin.
                    loadRecord.area_length_min = (float)((double)record["areaLengthMin"]);
                }
                else
                {
                    loadRecord.area_length_min = 0.0f;
                }

                loadIdx = "areaLengthMax";
                if ( record.Contains( "areaLengthMax" ) )
                {
                    loadRecord.area_length_max = (float)((double)record["areaLengthMax"]);
                }
                else
                {
                    loadRecord.area_length_max = 0.0f;
                }

                loadIdx = "areaParam2";
                if ( record.Contains( "areaParam2" ) )
                {
                    loadRecord.area_param2 = (float)((double)record["areaParam2"]);
                }
                else
                {
                    loadRecord.area_param2 = 0.0f;
                }

                loadIdx = "areaParam3";
                if ( record.Contains( "areaParam3" ) )
                {
                    loadRecord.area_param3 = (float)((double)record["areaParam3"]);
                }
                else
                {
                    loadRecord.area_param3 = 0.0f;
                }

                loadIdx = "areaActive";
                if ( record.Contains( "areaActive" ) )
                {
                    loadRecord.area_active = (float)((double)record["areaActive"]);
                }
                else
                {
                    loadRecord.area_active = 0.0f;
                }

                loadIdx = "effectType";
                if ( record.Contains( "effectType" ) )
                {
                    loadRecord.effect_type = (int)((long)record["effectType"]);
                }
                else
                {
                    loadRecord.effect_type = 0;
                }

                loadIdx = "effectDelay";
                if ( record.Contains( "effectDelay" ) )
                {
                    loadRecord.effect_delay = (float)((double)record["effectDelay"]);
                }
                else
                {
                    loadRecord.effect_delay = 0.0f;
                }

                loadIdx = "effectTime";
                if ( record.Contains( "effectTime" ) )
                {
                    loadRecord.effect_time = (float)((double)record["effectTime"]);
                }
                else
                {
                    loadRecord.effect_time = 0.0f;
                }

                loadIdx = "effectCount";
                if ( record.Contains( "effectCount" ) )
                {
                    loadRecord.effect_count = (int)((long)record["effectCount"]);
                }
                else
                {
                    loadRecord.effect_count = 0;
                }

                loadIdx = "target";
                if ( record.Contains( "target" ) )
                {
                    loadRecord.target = (int)((long)record["target"]);
                }
                else
                {
                    loadRecord.target = 0;
                }

                loadIdx = "category";
                if ( record.Contains( "category" ) )
                {
                    loadRecord.category = (int)((long)record["category"]);
                }
                else
                {
                    loadRecord.category = 0;
                }

                // The skillType1, skillType2 and skillType3 groups share one shape: an int type
                // followed by six float parameters, each key mapping to its snake_case field, e.g.
                // skillType1Param2Max to skill_type1_param2_max. When editing, keep the key, the
                // field and the loadIdx string in step, because the error report is only as
                // accurate as the loadIdx written beside each read.
                loadIdx = "skillType1";
                if ( record.Contains( "skillType1" ) )
                {
                    loadRecord.skill_type1 = (int)((long)record["skillType1"]);
                }
                else
                {
                    loadRecord.skill_type1 = 0;
                }

                loadIdx = "skillType1Param1Min";
                if ( record.Contains( "skillType1Param1Min" ) )
                {
                    loadRecord.skill_type1_param1_min = (float)((double)record["skillType1Param1Min"]);
                }
                else
                {
                    loadRecord.skill_type1_param1_min = 0.0f;
                }

                loadIdx = "skillType1Param1Max";
                if ( record.Contains( "skillType1Param1Max" ) )
                {
                    loadRecord.skill_type1_param1_max = (float)((double)record["skillType1Param1Max"]);
                }
                else
                {
                    loadRecord.skill_type1_param1_max = 0.0f;
                }

                loadIdx = "skillType1Param2Min";
                if ( record.Contains( "skillType1Param2Min" ) )
                {
                    loadRecord.skill_type1_param2_min = (float)((double)record["skillType1Param2Min"]);
                }
                else
                {
                    loadRecord.skill_type1_param2_min = 0.0f;
                }

                loadIdx = "skillType1Param2Max";
                if ( record.Contains( "skillType1Param2Max" ) )
                {
                    loadRecord.skill_type1_param2_max = (float)((double)record["skillType1Param2Max"]);
                }
                else
                {
                    loadRecord.skill_type1_param2_max = 0.0f;
                }

                loadIdx = "skillType1Param3";
                if ( record.Contains( "skillType1Param3" ) )
                {
                    loadRecord.skill_type1_param3 = (float)((double)record["skillType1Param3"]);
                }
                else
                {
                    loadRecord.skill_type1_param3 = 0.0f;
                }

                loadIdx = "skillType1Param4";
                if ( record.Contains( "skillType1Param4" ) )
                {
                    loadRecord.skill_type1_param4 = (float)((double)record["skillType1Param4"]);
                }
                else
                {
                    loadRecord.skill_type1_param4 = 0.0f;
                }

                // The second group follows the same rules: the type must be a whole number and the
                // six parameters must be written with a decimal point.
                loadIdx = "skillType2";
                if ( record.Contains( "skillType2" ) )
                {
                    loadRecord.skill_type2 = (int)((long)record["skillType2"]);
                }
                else
                {
                    loadRecord.skill_type2 = 0;
                }

                loadIdx = "skillType2Param1Min";
                if ( record.Contains( "skillType2Param1Min" ) )
                {
                    loadRecord.skill_type2_param1_min = (float)((double)record["skillType2Param1Min"]);
                }
                else
                {
                    loadRecord.skill_type2_param1_min = 0.0f;
                }

                loadIdx = "skillType2Param1Max";
                if ( record.Contains( "skillType2Param1Max" ) )
                {
                    loadRecord.skill_type2_param1_max = (float)((double)record["skillType2Param1Max"]);
                }
                else
                {
                    loadRecord.skill_type2_param1_max = 0.0f;
                }

                loadIdx = "skillType2Param2Min";
                if ( record.Contains( "skillType2Param2Min" ) )
                {
                    loadRecord.skill_type2_param2_min = (float)((double)record["skillType2Param2Min"]);
                }
                else
                {
                    loadRecord.skill_type2_param2_min = 0.0f;
                }

                loadIdx = "skillType2Param2Max";
                if ( record.Contains( "skillType2Param2Max" ) )
                {
                    loadRecord.skill_type2_param2_max = (float)((double)record["skillType2Param2Max"]);
                }
                else
                {
                    loadRecord.skill_type2_param2_max = 0.0f;
                }

                loadIdx = "skillType2Param3";
                if ( record.Contains( "skillType2Param3" ) )
                {
                    loadRecord.skill_type2_param3 = (float)((double)record["skillType2Param3"]);
                }
                else
                {
                    loadRecord.skill_type2_param3 = 0.0f;
                }

                loadIdx = "skillType2Param4";
                if ( record.Contains( "skillType2Param4" ) )
                {
                    loadRecord.skill_type2_param4 = (float)((double)record["skillType2Param4"]);
                }
                else
                {
                    loadRecord.skill_type2_param4 = 0.0f;
                }

                // The third group ends the record, and its skillType3Param4 value is the last one
                // read before the record is added.
                loadIdx = "skillType3";
                if ( record.Contains( "skillType3" ) )
                {
                    loadRecord.skill_type3 = (int)((long)record["skillType3"]);
                }
                else
                {
                    loadRecord.skill_type3 = 0;
                }

                loadIdx = "skillType3Param1Min";
                if ( record.Contains( "skillType3Param1Min" ) )
                {
                    loadRecord.skill_type3_param1_min = (float)((double)record["skillType3Param1Min"]);
                }
                else
                {
                    loadRecord.skill_type3_param1_min = 0.0f;
                }

                loadIdx = "skillType3Param1Max";
                if ( record.Contains( "skillType3Param1Max" ) )
                {
                    loadRecord.skill_type3_param1_max = (float)((double)record["skillType3Param1Max"]);
                }
                else
                {
                    loadRecord.skill_type3_param1_max = 0.0f;
                }

                loadIdx = "skillType3Param2Min";
                if ( record.Contains( "skillType3Param2Min" ) )
                {
                    loadRecord.skill_type3_param2_min = (float)((double)record["skillType3Param2Min"]);
                }
                else
                {
                    loadRecord.skill_type3_param2_min = 0.0f;
                }

                loadIdx = "skillType3Param2Max";
                if ( record.Contains( "skillType3Param2Max" ) )
                {
                    loadRecord.skill_type3_param2_max = (float)((double)record["skillType3Param2Max"]);
                }
                else
                {
                    loadRecord.skill_type3_param2_max = 0.0f;
                }

                loadIdx = "skillType3Param3";
                if ( record.Contains( "skillType3Param3" ) )
                {
                    loadRecord.skill_type3_param3 = (float)((double)record["skillType3Param3"]);
                }
                else
                {
                    loadRecord.skill_type3_param3 = 0.0f;
                }

                loadIdx = "skillType3Param4";
                if ( record.Contains( "skillType3Param4" ) )
                {
                    loadRecord.skill_type3_param4 = (float)((double)record["skillType3Param4"]);
                }
                else
                {
                    loadRecord.skill_type3_param4 = 0.0f;
                }
            }
            catch(Exception loadEx)
            {
                // The original exception type is replaced by a plain Exception whose text holds
                // the record position, the key and the full text of the inner exception, e.g.
                // "line:3, column:effectTime" followed by the cast error. The inner exception
                // object is not attached as InnerException.
                throw new Exception(String.Format( "line:{0}, column:{1}\n{2}",lineNum, loadIdx, loadEx.ToString() ) );
            }
            // Reached only after every key has been read, so the list never holds a half-filled
            // record.
            recordList.Add(loadRecord);
        }
    }
}

public class AcMasterDataCardSkill : AcMasterDataBase<AcMasterDataCardSkill>
{
    /// <summary>
    /// Set by _parseFromJson or _onDataLoaded and cleared by _clear. Each reader in this class
    /// checks IsReady or null before using it.
    /// </summary>
    private AcMasterDataCardSkillList m_masterData;

    /// <summary>
    /// When false, _onStart does not begin loading, and some other caller has to call
    /// StartLoadAsync.
    /// </summary>
    [SerializeField]
    public bool isLoadOnStart = true;

    /// <summary>
    /// Returns null until IsReady reports true, then hands the lookup to the list's first-match
    /// linear scan.
    /// </summary>
    public AcMasterDataCardSkillRecord GetRecordById( int aId )
    {
        if( !IsReady() )
        {
            return null;
        }
        return m_masterData.GetRecordById( aId );
    }

    /// <summary>
    /// Loading starts only when isLoadOnStart is true.
    /// </summary>
    protected override void _onStart()
    {
        if ( this.isLoadOnStart )
        {
            this.StartLoadAsync();
        }
    }

    /// <summary>
    /// Loads the data synchronously from Resources instead of taking the async JSON path, and does
    /// nothing when Singleton&lt;AcMasterDataCardSkill&gt;.IsValid reports true. aGo is passed by
    /// ref, so a null argument is replaced with a new GameObject that the caller gets back. The
    /// component is then added to that object, the loaded asset goes through _onDataLoaded,
    /// m_masterDataLoadState is set to COMPLETE and _onCompleteLoad(true) is called, in that order.
    /// </summary>
    public static void _dbgResourceLoadImmediate( ref GameObject aGo )
    {
        if ( Singleton<AcMasterDataCardSkill>.IsValid )
        {
            return;
        }
        if ( aGo == null )
        {
            aGo = new GameObject();
        }
        var data = aGo.AddComponent<AcMasterDataCardSkill>();
        data._onDataLoaded( Resources.Load( data._getMasterDataName() ) );
        data.m_masterDataLoadState = EMasterDataLoadState.COMPLETE;
        data._onCompleteLoad( true );
    }

    protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
    {
        // Created here on the calling thread because Unity object creation must happen on the main
        // thread. m_masterData therefore points at the new, empty list before parsing starts.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataCardSkillList>();
        // Observable.Create is cold: LoadFromJson runs on a thread-pool thread only once the
        // result is subscribed. ObserveOnMainThread moves the notifications back to the main
        // thread so subscribers can use Unity objects. Disposable.Empty means that unsubscribing
        // does not stop a parse already running.
        return Observable.Create<Unit>(obs =>
        {
            try
            {
                m_masterData.LoadFromJson(aJsonTxt);
            }
            catch (Exception exception)
            {
                // Parse failures, including the line and column text from LoadFromJson, reach
                // subscribers here.
                obs.OnError(exception);
            }
            obs.OnNext(Unit.Default);
            obs.OnCompleted();
            return Disposable.Empty;
        })
        .SubscribeOn(Scheduler.ThreadPool)
        .ObserveOnMainThread();
    }

    /// <summary>
    /// Forwards to the list's Dump. Before loading or after _clear, m_masterData is null and
    /// nothing happens.
    /// </summary>
    public void Dump()
    {
        if ( this.m_masterData != null )
        {
            this.m_masterData.Dump();
        }
    }

    /// <summary>
    /// A path under a Resources folder, given without a file extension, as Resources.Load expects
    /// in _dbgResourceLoadImmediate.
    /// </summary>
    protected override string _getMasterDataName()
    {
        return ("MasterData/" + "cps_Param_Card_Skill");
    }

    /// <summary>
    /// The list is dropped before the base class clears its own state, so Dump does nothing
    /// afterwards.
    /// </summary>
    protected override void _clear()
    {
        this.m_masterData = null;
        base._clear();
    }

    /// <summary>
    /// The as-cast yields null both for a null object and for any other type, so the result is
    /// false in both cases and m_masterData is left null.
    /// </summary>
    protected override bool _onDataLoaded( UnityEngine.Object aObj )
    {
        this.m_masterData = (aObj as AcMasterDataCardSkillList);
        return (this.m_masterData != null);
    }
}
