/*
 * Serves competition reward rows by id and as filtered, ordered prize lists. Loading happens
 * through the AcMasterDataBase hooks only when isLoadOnStart is set or when StartLoadAsync is
 * called elsewhere.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// The competition reward master (cps_Param_Compe_Reward). The prize lists hold the available
/// records (hide &lt;= 0) of one type, in ascending order.
/// </summary>
public class AcMasterDataCompeReward : AcMasterDataBase<AcMasterDataCompeReward>
{
	private AcMasterDataCompeRewardList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = false;

	public AcMasterDataCompeRewardRecord GetRecordById(int aId)
	{
		if (!IsReady())
		{
			return null;
		}
		// List.Find returns the first row with that id, or null.
		return m_masterData.recordList.Find(r => r.id == aId);
	}

	public List<AcMasterDataCompeRewardRecord> GetBasicRecordList()
	{
		return _getAvailableList(r => r.IsBasicPrize());
	}

	public List<AcMasterDataCompeRewardRecord> GetTopRecordList()
	{
		return _getAvailableList(r => r.IsTopPrize());
	}

	public List<AcMasterDataCompeRewardRecord> GetPersonalRecordList()
	{
		return _getAvailableList(r => r.IsPersonalPrize());
	}

	public List<AcMasterDataCompeRewardRecord> GetSpecialRecordList()
	{
		return _getAvailableList(r => r.IsSpecialPrize());
	}

	private List<AcMasterDataCompeRewardRecord> _getAvailableList(System.Func<AcMasterDataCompeRewardRecord, bool> aMatch)
	{
		if (!IsReady())
		{
			return new List<AcMasterDataCompeRewardRecord>();
		}
		// Builds a new list on each call from the rows that match both the prize type and
		// IsAvailable, sorted by order. OrderBy is stable, so orders 2, 1, 2 come out as 1, 2, 2,
		// with the two 2s in file order.
		return m_masterData.recordList.Where(r => aMatch(r) && r.IsAvailable()).OrderBy(r => r.order).ToList();
	}

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		// Created on the calling (main) thread; only the parse runs on the thread pool.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataCompeRewardList>();
		return Observable.Create<Unit>(obs =>
		{
			try
			{
				m_masterData.LoadFromJson(aJsonTxt);
			}
			catch (System.Exception e)
			{
				obs.OnError(e);
				// Returning here ends the sequence with the error alone, so subscribers get no
				// OnNext.
				return Disposable.Empty;
			}
			obs.OnNext(Unit.Default);
			obs.OnCompleted();
			return Disposable.Empty;
		}).SubscribeOn(Scheduler.ThreadPool).ObserveOnMainThread();
	}

	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Compe_Reward";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(Object aObj)
	{
		m_masterData = aObj as AcMasterDataCompeRewardList;
		return m_masterData != null;
	}
}
