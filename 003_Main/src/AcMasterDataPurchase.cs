/*
 * Holds the purchase table and looks entries up by numeric id or by item-id string. Data comes as
 * an asset through _onDataLoaded or as JSON through _parseFromJson. _parseFromJson swaps in a new
 * empty list at once, fills it on a thread-pool thread and emits on the main thread. _onStart
 * begins loading when isLoadOnStart is set.
 */
using UnityEngine;
using UniRx;
using MiniJSON;

public class AcMasterDataPurchase : AcMasterDataBase<AcMasterDataPurchase>
{
	//	Private members

	private AcMasterDataPurchaseList m_masterData = null;

	//	Public members

	[SerializeField]
	public bool isLoadOnStart = true;

	//	Public methods

	public AcMasterDataPurchaseRecord GetRecordById(int aId)
	{
		// Linear scan that returns the first match, so with duplicate ids the earliest row wins.
		// Returns null when no data is loaded or nothing matches.
		if (m_masterData == null || m_masterData.recordList == null ||
			m_masterData.recordList.Count <= 0)
		{
			return null;
		}
		var recordList = m_masterData.recordList;
		for (var i = 0; i < recordList.Count; ++i)
		{
			if (recordList[i].id == aId)
			{
				return recordList[i];
			}
		}
		return null;
	}

	//ITEMID指定の場合
	public AcMasterDataPurchaseRecord GetRecordByItemId(string aItemid)
	{
		if (m_masterData == null || m_masterData.recordList == null ||
			m_masterData.recordList.Count <= 0)
		{
			return null;
		}
		var recordList = m_masterData.recordList;
		for (var i = 0; i < recordList.Count; ++i)
		{
			// String == compares ordinally and is case-sensitive.
			if (recordList[i].itemId == aItemid)
			{
				return recordList[i];
			}
		}
		return null;
	}

	public System.Collections.Generic.List<AcMasterDataPurchaseRecord> GetRecordList()
	{
		if (m_masterData == null)
		{
			return null;
		}

		// This is the live list, not a copy, so edits by the caller change the table.
		return m_masterData.recordList;
	}

	//	Protected methods

	/** 開始時の処理 */

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}
	
	protected override IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataPurchaseList>();

		return Observable
			.Create<Unit>(observer =>
		{
			try
			{
				m_masterData.LoadFromJson(aJsonTxt);
			}
			catch(System.Exception e)
			{
				observer.OnError(e);
			}

			//	スレッドはここまで！				
			observer.OnNext(Unit.Default);

			observer.OnCompleted();
			return Disposable.Empty;
		})
		.SubscribeOn(UniRx.Scheduler.ThreadPool)
		.ObserveOnMainThread()
		;
	}

	/** ダンプ */
	public void Dump()
	{
		if (m_masterData != null)
		{
			m_masterData.Dump();
		}
	}


	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Purchase";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(Object aObj)
	{
		m_masterData = aObj as AcMasterDataPurchaseList;
		return (m_masterData != null);
	}

}
