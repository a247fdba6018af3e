/*
 * Holds the ticket master data and answers lookups on it. Overrides of the base class supply the
 * asset name and take the data in one of two ways. _onDataLoaded receives an already loaded
 * object, and _parseFromJson builds a new AcMasterDataTicketList from JSON text. Both paths set
 * m_masterData, which GetRecordById, GetAllRecords and Dump then read. _clear drops it again.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.IO;
using UniRx;

/// <summary>
/// チケットマスターデータ.
/// </summary>
public class AcMasterDataTicket : AcMasterDataBase<AcMasterDataTicket>
{
	/// <summary>
	/// チケットマスターデータリスト.
	/// </summary>
	AcMasterDataTicketList m_masterData = null;

	/// <summary>
	/// When true, _onStart begins loading as soon as the component starts; when false,
	/// StartLoadAsync must be called some other way before lookups return data.
	/// </summary>
	[SerializeField]
	public bool isLoadOnStart = true;


	/// <summary>
	/// Start コールバック.
	/// </summary>
	protected override void _onStart()
	{
		if ( this.isLoadOnStart )
		{
			this.StartLoadAsync();
		}
	}


	/// <summary>
	/// チケットIDからレコード取得.
	/// </summary>
	public AcMasterDataTicketRecord GetRecordById( int aId )
	{
		// Returns null before any load, after _clear, or when the list is empty.
		if ( this.m_masterData == null || this.m_masterData.recordList == null || this.m_masterData.recordList.Count <= 0 ) return null;

		// Linear scan that returns the first record whose ticket_id matches, so with duplicate ids
		// only the earliest is reachable; null if none match.
		for( int i = 0; i < this.m_masterData.recordList.Count; ++i )
		{
			if ( this.m_masterData.recordList[i].ticket_id == aId )
			{
				return this.m_masterData.recordList[i];
			}
		}

		return null;
	}


	public System.Collections.Generic.List<AcMasterDataTicketRecord> GetAllRecords()
	{
		// Gives a new empty list when IsReady is false; otherwise it returns the loaded list
		// itself, so callers that modify it change the master data.
		if( !IsReady() ) return new System.Collections.Generic.List<AcMasterDataTicketRecord>();

		return this.m_masterData.recordList;
	}


	/// <summary>
	/// JSON 文字列からパース.
	/// </summary>
	protected override UniRx.IObservable<Unit> _parseFromJson( string aJsonTxt )
	{
		// The list object is assigned right away, while the parse itself runs on the thread pool
		// and its completion is delivered on the main thread.
		this.m_masterData = UnityEngine.ScriptableObject.CreateInstance<AcMasterDataTicketList>();
		
		return Observable.Create<Unit>(
			obs =>
			{
				try
				{
					this.m_masterData.LoadFromJson( aJsonTxt );
				}
				catch( Exception e )
				{
					obs.OnError( e );
				}
				obs.OnNext( Unit.Default );
				obs.OnCompleted();
		
				return Disposable.Empty;
			}
		).SubscribeOn( Scheduler.ThreadPool )
		.ObserveOnMainThread();
	}
	
	
	/// <summary>
	/// ダンプします.
	/// </summary>
	public void Dump()
	{
		if( this.m_masterData != null ) this.m_masterData.Dump();
	}
	
	
	/// <summary>
	/// ロードするマスターデータの名前を返す.
	/// </summary>
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Ticket";
	}
	
	
	/// <summary>
	/// クリア.
	/// </summary>
	protected override void _clear()
	{
		// Drops the reference before the base clears its own state, so lookups return null
		// afterwards.
		this.m_masterData = null;
		base._clear();
	}


	/// <summary>
	/// データのロードが終わった通知.
	/// </summary>
	protected override bool _onDataLoaded( UnityEngine.Object aObj )
	{
		this.m_masterData = aObj as AcMasterDataTicketList;
		
		return ( this.m_masterData != null );
	}
}
