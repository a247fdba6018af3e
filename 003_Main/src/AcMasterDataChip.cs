/*
 * Holds the chip master data. AcMasterDataChipRecord is one row, AcMasterDataChipList parses a
 * JSON array into rows, and AcMasterDataChip keeps a list, fills it from JSON on a thread-pool
 * thread or from a loaded object, and looks rows up by chip_id once IsReady reports true. Missing
 * keys default to 0 or string.Empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MiniJSON;

[Serializable]
public class AcMasterDataChipRecord
{
    public int      chip_id;
    public int      chip_name;
    public string   image;
    public string   sound_file;

    public string Name()
    {
        // chip_name is a text id looked up in the GACHATEXT group, not the display string itself.
        return AcMasterDataText.GetText( TEXT_GROUP_INDEX.GACHATEXT, this.chip_name ); 
    }

    public string Image()
    {
        // Concatenates StringBufferTemporary.Sbt.i, "Icon/" and image in that order, so an empty
        // image yields a path ending in "Icon/".
        return (string)(StringBufferTemporary.Sbt.i  + "Icon/" + this.image);
    }

    public void Clear()
    {
    }

    public string Plot()
    {
        // Passes the four fields in declaration order to LcUtility.AppendStringList, with " : " as
        // the separator argument.
        return LcUtility.AppendStringList(
            new []{
            this.chip_id.ToString(),
            this.chip_name.ToString(),
            this.image,
            this.sound_file,
            }, 
            " : ");
    }
}

public class AcMasterDataChipList: ScriptableObject
{
    public List<AcMasterDataChipRecord> recordList = new List<AcMasterDataChipRecord>();

    public void Clear()
    {
    }

    public void Dump()
    {
        foreach ( AcMasterDataChipRecord obj in recordList )
        {
        }
    }

    public void LoadFromJson(string aJsonTxt)
    {
        recordList.Clear();
        int lineNum = 0;
        // Integers must arrive from MiniJSON as long and strings are taken by reference cast. A
        // failing cast is rethrown with the 1-based record position and the key.
        IList records = (IList)Json.Deserialize( aJsonTxt );
        foreach ( IDictionary record in records )
        {
            lineNum++;
            AcMasterDataChipRecord loadRecord = new AcMasterDataChipRecord();
            string loadIdx = string.Empty;
            try
            {
                loadIdx = "chipId";       if(record.Contains("chipId")){loadRecord.chip_id = (int)((long)record["chipId"]);}else{loadRecord.chip_id = 0;}
                loadIdx = "chipName";     if(record.Contains("chipName")){loadRecord.chip_name = (int)((long)record["chipName"]);}else{loadRecord.chip_name = 0;}
                loadIdx = "image";        if(record.Contains("image")){loadRecord.image = (string)(record["image"]);}else{loadRecord.image = string.Empty;}
                loadIdx = "soundFile";    if(record.Contains("soundFile")){loadRecord.sound_file = (string)(record["soundFile"]);}else{loadRecord.sound_file = string.Empty;}
            }
            catch(Exception loadEx)
            {
                throw new Exception(String.Format( "line:{0}, column:{1}\n{2}",lineNum, loadIdx, loadEx.ToString() ) );
            }
            recordList.Add(loadRecord);
        }
    }
}

public class AcMasterDataChip : AcMasterDataBase<AcMasterDataChip>
{
    private AcMasterDataChipList m_masterData;

    [SerializeField]
    public bool isLoadOnStart = true;

    public AcMasterDataChipRecord GetRecordById( int id )
    {
        if( !IsReady() )
        {
            return null;
        }
        // A linear scan on chip_id where the first match wins, so a duplicate chipId later in the
        // JSON is never returned.
        for (int i = 0; i < m_masterData.recordList.Count; i++)
        {
            if (m_masterData.recordList[i].chip_id == id)
            {
                return m_masterData.recordList[i];
            }
        }
        return null;
    }

    protected override void _onStart()
    {
        if ( this.isLoadOnStart )
        {
            this.StartLoadAsync();
        }
    }

    protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
    {
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataChipList>();
        return Observable.Create<Unit>(obs =>
        {
            try
            {
                m_masterData.LoadFromJson(aJsonTxt);
            }
            catch (Exception exception)
            {
                obs.OnError(exception);
            }
            obs.OnNext(Unit.Default);
            obs.OnCompleted();
            return Disposable.Empty;
        })
        .SubscribeOn(Scheduler.ThreadPool)
        .ObserveOnMainThread();
    }

    public void Dump()
    {
        if ( this.m_masterData != null )
        {
            this.m_masterData.Dump();
        }
    }

    protected override string _getMasterDataName()
    {
        return ("MasterData/" + "cps_Param_Chip");
    }

    protected override void _clear()
    {
        this.m_masterData = null;
        base._clear();
    }

    protected override bool _onDataLoaded( UnityEngine.Object aObj )
    {
        // The as-cast gives false for a null object or any other type and leaves m_masterData
        // null.
        this.m_masterData = (aObj as AcMasterDataChipList);
        return (this.m_masterData != null);
    }
}
