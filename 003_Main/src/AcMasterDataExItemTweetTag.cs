/*
 * Loads tweet tag master data from a JSON array and offers list and id lookups on a singleton;
 * each record pairs an id with a selectable flag and a text id. _parseFromJson creates an
 * AcMasterDataExItemTweetTagList and fills it on a thread-pool thread when subscribed, reporting
 * on the main thread. _onDataLoaded accepts a loaded list asset. The record resolves its display
 * text through AcMasterDataText each time a property is read. The lookup methods read m_masterData
 * with no readiness check, so they need a completed load first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

[System.Serializable]
public class AcMasterDataExItemTweetTagRecord
{
	// 変数 ------------------------------------------------
	public int id;
	public int selectable;
	public int text_id;
	
	// メンバ関数 ------------------------------------------
	public AcMasterDataExItemTweetTagRecord()
	{
	}
	
	public void Clear()
	{
	}
    
    /// <summary>
    /// Looked up on every read from the MAIN text group by text_id; nothing is cached.
    /// </summary>
    public string Text { get { return AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, text_id); } }

    /// <summary>
    /// Fills the TX_TWEET_TAG_FORMAT text with Text as argument {0}. For example, a format "#{0}"
    /// and Text "news" give "#news".
    /// </summary>
    public string ViewText
    {
        get
        {
            string text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TWEET_TAG_FORMAT);
            return string.Format(text, Text);
        }
    }

    /// <summary>
    /// Any nonzero value, including a negative one, counts as selectable. A missing key gives 0, so
    /// the tag is unselectable.
    /// </summary>
    public bool IsSelectable { get { return (selectable != 0); } }
	
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{
			/*00*/id.ToString(),
			/*01*/selectable.ToString(),
			/*02*/text_id.ToString()},
		" : ");
	}
}
/*
ScriptableObject
*/
public class AcMasterDataExItemTweetTagList : ScriptableObject
{
	// 変数 ------------------------------------------------
	public List<AcMasterDataExItemTweetTagRecord> recordList = new List<AcMasterDataExItemTweetTagRecord>();
	
	
	// メンバ関数 ------------------------------------------
	public void Clear()
	{
	}
	
	public void Dump()
	{
		foreach( var r in recordList )
		{
		}
	}
	
	/// <summary>
	/// Clears the list and adds one record per array element, with the JSON key textId filling
	/// text_id. Values are unboxed from long and must be JSON integers. A failure is rethrown with
	/// the 1-based element index and the key, and earlier records are kept.
	/// </summary>
	public void LoadFromJson( string aJsonTxt )
	{
		recordList.Clear();
		int lineCount = 0;
		var data = (IList)MiniJSON.Json.Deserialize( aJsonTxt );
		foreach( IDictionary iDict in data )
		{
			lineCount++;
			
			var record = new AcMasterDataExItemTweetTagRecord();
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
				ope = "selectable";
				if( iDict.Contains( "selectable" ) )
				{
					record.selectable = (int)(long)iDict["selectable"];
				}
				else
				{
					record.selectable = 0;
				}
				//--------------------------------------------------
				ope = "textId";
				if( iDict.Contains( "textId" ) )
				{
					record.text_id = (int)(long)iDict["textId"];
				}
				else
				{
					record.text_id = 0;
				}
			}
			catch( Exception exc )
			{
				throw new Exception( string.Format( "line:{0}, column:{1}\n{2}", lineCount, ope, exc.ToString() ) );
			}
			// Reached only when all three fields have parsed.
			recordList.Add( record );
		}
	}
}

/*
マスターデータ管理
*/
public class AcMasterDataExItemTweetTag : AcMasterDataBase<AcMasterDataExItemTweetTag>
{
	// 変数 ------------------------------------------------
	[SerializeField] public bool isLoadOnStart = true;
	
	AcMasterDataExItemTweetTagList m_masterData;
	
	
	// メンバ関数 ------------------------------------------
	// AcMasterDataBase
	protected override void _onStart()
	{
		if( isLoadOnStart )
		{
			StartLoadAsync();
		}
	}

    /// <summary>
    /// Returns the whole loaded list itself, with no filtering and no copy.
    /// </summary>
    public List<AcMasterDataExItemTweetTagRecord> GetFilterRecords()
    {
        return m_masterData.recordList;
    }

    /// <summary>
    /// Builds a new list on each call, keeping the load order.
    /// </summary>
    public List<AcMasterDataExItemTweetTagRecord> GetSelectableRecords()
	{
        var tags = new List<AcMasterDataExItemTweetTagRecord>();

        for( int i = 0; i < m_masterData.recordList.Count; ++i )
        {
            var record = m_masterData.recordList[i];

            if (record.IsSelectable)
            {
                tags.Add(record);
            }
        }

		return tags;
    }

    /// <summary>
    /// Linear scan in which the first record with the id wins. Returns null when none matches.
    /// </summary>
    public AcMasterDataExItemTweetTagRecord GetRecordById(int id)
    {
        for (int i = 0; i < m_masterData.recordList.Count; ++i)
        {
            var record = m_masterData.recordList[i];

            if (record.id == id)
            {
                return record;
            }
        }

        return null;
    }

	protected override UniRx.IObservable<UniRx.Unit> _parseFromJson( string aJsonTxt )
	{
		// Created on the calling thread. The lambda parses into it on the thread pool once
		// subscribed.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataExItemTweetTagList>();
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
		return "MasterData/cps_Param_ExItem_Tweet_Tag";
	}
	
	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}
	
	protected override bool _onDataLoaded( UnityEngine.Object aObj )
	{
		// Null and false when the loaded object is of another type.
		m_masterData = aObj as AcMasterDataExItemTweetTagList;
		return m_masterData != null;
	}
}
