/*
 * Holds dated, prioritized entries and hands out the ones active now by server time. Data comes
 * either as an asset through _onDataLoaded or as JSON through _parseFromJson. _parseFromJson
 * creates a new list at once, fills it on a thread-pool thread and reports back on the main
 * thread. _onStart begins loading when isLoadOnStart is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using MiniJSON;

public class AcMasterDataNiconico : AcMasterDataBase<AcMasterDataNiconico>
{
	//	Private members

	private AcMasterDataNiconicoList m_masterData = null;
	//	Public members

	[SerializeField]
	public bool isLoadOnStart = true;


	//	Protected methods

	/** 開始時の処理 */

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	public static List<AcMasterDataNiconicoRecord> GetValidRecords()
	{
		// Returns null until the singleton is valid. Otherwise it keeps records with start <= now
		// < end and sorts them by ascending priority, and equal priorities keep their list order.
		if (Singleton<AcMasterDataNiconico>.IsValid == false)	return null;
		var current = Network.WebSocket.ServerDateTime.Now();
		return Singleton<AcMasterDataNiconico>.Instance.m_masterData.recordList
			.Where(record => record.BetweenDate(ref current))
			.OrderBy(record => record.priority)
			.ToList()
		;
	}

	protected override IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataNiconicoList>();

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
		return "MasterData/cps_Param_Niconico";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(Object aObj)
	{
		m_masterData = aObj as AcMasterDataNiconicoList;
		return (m_masterData != null);
	}

}
