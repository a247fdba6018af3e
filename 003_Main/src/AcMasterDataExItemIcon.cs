/*
 * Loads profile icon master data from a JSON array and serves it through a singleton; each record
 * holds an id, init and hide values and an image file name. The manager's _parseFromJson creates
 * an AcMasterDataExItemIconList and, on subscription, parses into it on a thread-pool thread, with
 * results observed on the main thread. _onDataLoaded accepts a prebuilt list asset instead.
 * Lookups return null until IsReady, and Path(aId) turns a lookup into an image path or an empty
 * string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UniRx;

using System.Linq;
using System;
using System.IO;

using ChoiceLogic;


[System.Serializable]
public class AcMasterDataExItemIconRecord
{
	// 変数 ------------------------------------------------
	public int id;
	public int init;
	public int hide;
	public string file;
	
	// メンバ関数 ------------------------------------------
	public AcMasterDataExItemIconRecord()
	{
	}

	public void Clear()
	{
    }

    /// <summary>
    /// Concatenates the StringBufferTemporary.Sbt.i prefix, the Profile/Icon/ folder and file. For
    /// example, file "p3" gives prefix + "Profile/Icon/p3".
    /// </summary>
    public string Path()
    {
        return StringBufferTemporary.Sbt.i + "Profile/Icon/" + file;
    }


    /// <summary>
    /// Joins the fields in declared order with " : ".
    /// </summary>
    public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{
			/*00*/id.ToString(),
			/*01*/init.ToString(),
			/*02*/hide.ToString(),
			/*03*/file,
        },
		" : ");
	}
}
/*
ScriptableObject
*/
public class AcMasterDataExItemIconList : ScriptableObject
{
	// 変数 ------------------------------------------------
	public List<AcMasterDataExItemIconRecord> recordList = new List<AcMasterDataExItemIconRecord>();


	// メンバ関数 ------------------------------------------
	public void Clear()
	{
	}

	/// <summary>
	/// The first record with the id wins. An empty list or no match gives null.
	/// </summary>
	public AcMasterDataExItemIconRecord GetRecordById( int aId )
	{
		if( recordList == null  ||  recordList.Count <= 0 )
		{
			return null;
		}
		
		for( int i=0; i<recordList.Count; i++ )
		{
			if( recordList[i].id == aId )
			{
				return recordList[i];
			}
		}
		
		return null;
	}
	
	public void Dump()
	{
		foreach( var r in recordList )
		{
		}
	}
	
	/// <summary>
	/// Clears the list, then adds one record per element of the top-level JSON array, with missing
	/// keys giving 0 or an empty string. Numeric keys are unboxed from long, so each must be a JSON
	/// integer. Any failure is rethrown naming the 1-based element index and the key, and earlier
	/// records are left in the list.
	/// </summary>
	public void LoadFromJson( string aJsonTxt )
	{
		recordList.Clear();
		int lineCount = 0;
		var data = (IList)MiniJSON.Json.Deserialize( aJsonTxt );
		foreach( IDictionary iDict in data )
		{
			lineCount++;
			
			var record = new AcMasterDataExItemIconRecord();
			// Tracks the key in progress for the error message.
			var ope = string.Empty;
			try
			{
				//--------------------------------------------------
				ope = "id";
				if( iDict.Contains( "id" ) )
				{
					record.id = (int)(long)iDict["id"];
				}
				else
				{
					record.id = 0;
				}
				//--------------------------------------------------
				ope = "init";
				if( iDict.Contains( "init" ) )
				{
					record.init = (int)(long)iDict["init"];
				}
				else
				{
					record.init = 0;
				}
				//--------------------------------------------------
				ope = "hide";
				if( iDict.Contains( "hide" ) )
				{
					record.hide = (int)(long)iDict["hide"];
				}
				else
				{
					record.hide = 0;
				}
				//--------------------------------------------------
				ope = "file";
				if( iDict.Contains( "file" ) )
				{
					record.file = (string)iDict["file"];
				}
				else
				{
					record.file = string.Empty;
				}
			}
			catch( Exception exc )
			{
				throw new Exception( string.Format( "line:{0}, column:{1}\n{2}", lineCount, ope, exc.ToString() ) );
			}
			// Reached only when every field has parsed.
			recordList.Add( record );
		}
	}
}
/*
マスターデータ管理
*/
public class AcMasterDataExItemIcon : AcMasterDataBase<AcMasterDataExItemIcon>
{
	// 変数 ------------------------------------------------
	[SerializeField] public bool isLoadOnStart = true;

    /// <summary>
    /// Replaced by _parseFromJson or _onDataLoaded, and set to null by _clear.
    /// </summary>
    AcMasterDataExItemIconList m_masterData;


	// メンバ関数 ------------------------------------------
    public static AcMasterDataExItemIconRecord GetRecordById( int aId )
    {
        if( !Singleton<AcMasterDataExItemIcon>.Instance.IsReady() )
        {
            return null;
        }

        return Singleton<AcMasterDataExItemIcon>.Instance.m_masterData.GetRecordById( aId );
    }

    /// <summary>
    /// Returns null before IsReady. Otherwise it returns the live recordList itself, so callers
    /// that modify it change the master data.
    /// </summary>
    public List<AcMasterDataExItemIconRecord> GetRecordList()
    {
        if(!Singleton<AcMasterDataExItemIcon>.Instance.IsReady() )
        {
            return null;
        }
        
        return m_masterData.recordList;
        
    }

    /// <summary>
    /// Goes through the static GetRecordById, so an unknown id and data that is not ready both give
    /// an empty string rather than null.
    /// </summary>
    public string Path( int aId )
    {
        AcMasterDataExItemIconRecord record = GetRecordById( aId );
        if( record == null )
        {
            return string.Empty;
        }
        return record.Path();
    }

    // AcMasterDataBase
    protected override void _onStart()
    {
        // Loading starts automatically only when isLoadOnStart is set.
        if( isLoadOnStart )
        {
            StartLoadAsync();
        }
    }
    
    protected override UniRx.IObservable<UniRx.Unit> _parseFromJson( string aJsonTxt )
    {
        // Created on the calling thread before subscription. The lambda parses into it on the
        // thread pool and reports back on the main thread.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataExItemIconList>();
        return Observable.Create<UniRx.Unit>( obs =>
        {
            // いちいちクラスのメンバに代入しているのはスパゲッティにならない為。
            try
            {
                m_masterData.LoadFromJson( aJsonTxt );
            }
            catch ( Exception exc )
            {
                obs.OnError( exc );
            }
            obs.OnNext( UniRx.Unit.Default );
            obs.OnCompleted();

            return UniRx.Disposable.Empty;
        }).SubscribeOn( Scheduler.ThreadPool ).ObserveOnMainThread();
    }

    public void Dump()
	{
		if( m_masterData != null )
		{
			m_masterData.Dump();
		}
    }

    // AcMasterData
    protected override string _getMasterDataName()
    {
        return "MasterData/cps_Param_ExItem_Icon";
    }

    protected override void _clear()
    {
        m_masterData = null;
        base._clear();
    }
    
    /// <summary>
    /// Returns false when the loaded object is not an AcMasterDataExItemIconList.
    /// </summary>
    protected override bool _onDataLoaded( UnityEngine.Object aObj )
	{
        m_masterData = aObj as AcMasterDataExItemIconList;
        return m_masterData != null;
    }
}
