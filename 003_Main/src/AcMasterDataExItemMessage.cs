/*
 * Loads preset message master data from a JSON array and exposes it through a singleton. Each
 * record carries an id, init, hide, type, filter, a message id and a message string.
 * _parseFromJson creates an AcMasterDataExItemMessageList, which LoadFromJson fills on a
 * thread-pool thread once the returned observable is subscribed, with notifications observed on
 * the main thread. _onDataLoaded takes a list asset that is already built. GetRecordById and
 * GetRecordList return null until the base class reports IsReady.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UniRx;

using System.Linq;
using System;
using System.IO;

using ChoiceLogic;


/// <summary>
/// Preset message entry. Its text is the EXITEM text of messageId (message()).
/// </summary>
[System.Serializable]
public class AcMasterDataExItemMessageRecord
{
	// 変数 ------------------------------------------------
	public int id;
	public int init;
	public int hide;
	public int type;
	public int filter;
	/// <summary>
	/// Read from the messageId key with a default of 0. It is kept apart from message, which holds
	/// the string from the message key.
	/// </summary>
	public int message_id;
	public string message;
	
	// メンバ関数 ------------------------------------------
	public AcMasterDataExItemMessageRecord()
	{
	}

	public void Clear()
	{
    }

    /// <summary>
    /// Joins the fields with " : " in declared order, so message_id appears before message even
    /// though LoadFromJson reads it last.
    /// </summary>
    public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{
			/*00*/id.ToString(),
			/*01*/init.ToString(),
			/*02*/hide.ToString(),
			/*03*/type.ToString(),
			/*04*/filter.ToString(),
			/*05*/message_id.ToString(),
			/*06*/message,
        },
		" : ");
	}
}
/*
ScriptableObject
*/
public class AcMasterDataExItemMessageList : ScriptableObject
{
	// 変数 ------------------------------------------------
	public List<AcMasterDataExItemMessageRecord> recordList = new List<AcMasterDataExItemMessageRecord>();


	// メンバ関数 ------------------------------------------
	public void Clear()
	{
	}

	/// <summary>
	/// Linear search that returns the first record with that id. An empty list or no match gives
	/// null.
	/// </summary>
	public AcMasterDataExItemMessageRecord GetRecordById( int aId )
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
	/// Clears the old list, then adds one record per element of the top-level JSON array. Integer
	/// keys are unboxed from long and need JSON integers. A failure is rethrown as line (the
	/// 1-based element index) and column (the key), and records parsed before it remain.
	/// </summary>
	public void LoadFromJson( string aJsonTxt )
	{
		recordList.Clear();
		int lineCount = 0;
		var data = (IList)MiniJSON.Json.Deserialize( aJsonTxt );
		foreach( IDictionary iDict in data )
		{
			lineCount++;
			
			var record = new AcMasterDataExItemMessageRecord();
			// Key in progress, reported by the catch.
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
				ope = "type";
				if( iDict.Contains( "type" ) )
				{
					record.type = (int)(long)iDict["type"];
				}
				else
				{
					record.type = 0;
				}
				//--------------------------------------------------
				ope = "filter";
				if( iDict.Contains( "filter" ) )
				{
					record.filter = (int)(long)iDict["filter"];
				}
				else
				{
					record.filter = 0;
				}
				//--------------------------------------------------
				ope = "message";
				if( iDict.Contains( "message" ) )
				{
					record.message = (string)iDict["message"];
				}
				else
				{
					record.message = string.Empty;
				}
				// Set before the read, so a failing messageId is reported under its own key rather
				// than under message.
				ope = "messageId";
				record.message_id = iDict.Contains( "messageId" ) ? (int)(long)iDict["messageId"] : 0;
			}
			catch( Exception exc )
			{
				throw new Exception( string.Format( "line:{0}, column:{1}\n{2}", lineCount, ope, exc.ToString() ) );
			}
			// Only fully parsed records are added.
			recordList.Add( record );
		}
	}
}
/*
マスターデータ管理
*/
public class AcMasterDataExItemMessage : AcMasterDataBase<AcMasterDataExItemMessage>
{
	// 変数 ------------------------------------------------
	[SerializeField] public bool isLoadOnStart = true;

    /// <summary>
    /// Assigned by _parseFromJson or _onDataLoaded, and cleared by _clear.
    /// </summary>
    AcMasterDataExItemMessageList m_masterData;


	// メンバ関数 ------------------------------------------
	public static AcMasterDataExItemMessageRecord GetRecordById( int aId )
    {
        if( !Singleton<AcMasterDataExItemMessage>.Instance.IsReady() )
        {
            return null;
        }

        return Singleton<AcMasterDataExItemMessage>.Instance.m_masterData.GetRecordById( aId );
    }

    /// <summary>
    /// Returns null before IsReady, otherwise the live recordList. Callers that edit it edit the
    /// master data.
    /// </summary>
    public List<AcMasterDataExItemMessageRecord> GetRecordList()
    {
        if(!Singleton<AcMasterDataExItemMessage>.Instance.IsReady() )
        {
            return null;
        }
        
        return m_masterData.recordList;
        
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
        // Created on the calling thread. Only the parse inside the lambda runs on the thread pool,
        // and only after subscription.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataExItemMessageList>();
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
        return "MasterData/cps_Param_ExItem_Message";
    }

    protected override void _clear()
    {
        m_masterData = null;
        base._clear();
    }
    
    protected override bool _onDataLoaded( UnityEngine.Object aObj )
	{
        // A loaded object of another type makes this null and the result false.
        m_masterData = aObj as AcMasterDataExItemMessageList;
        return m_masterData != null;
    }
}
