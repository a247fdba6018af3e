/*
 * Keeps the reward table named cps_Param_Reward in memory and looks its records up by id. The list
 * reaches m_masterData in one of two ways: _onDataLoaded takes a ready AcMasterDataRewardList
 * asset, or _parseFromJson builds one from JSON text on the thread pool and reports back on the
 * main thread. _onStart begins the load when isLoadOnStart is set, and _clear drops the list
 * before the base class clears its own state.
 */
using System.Collections;           // ToString.
using System.Collections.Generic;      // List.
using System;                       // Exceptionn.

using UnityEngine;                  // Debug.Log.
using UniRx;                        // Parse.
using MiniJSON;                     // JSON.

/// <summary>
/// マスターデータにすべきか会報の食料！！
/// ヒーロー以外のお宝
/// </summary>
public class AcMasterDataReward : AcMasterDataBase<AcMasterDataReward> {

	// データのリスト.
    private AcMasterDataRewardList m_masterData = null; 

	// スタート時にロードするか.
	[SerializeField]
	public bool isLoadOnStart = true;

	/// <summary>
	/// データの取得.
	/// </summary>
    public AcMasterDataRewardRecord GetRecordById(int aId)
	{
        // Lookups return null until the base class reports ready, then pass to the list's linear
        // search.
        if (IsReady() == false)
		{
			return null;
		}

        return m_masterData.GetRecordById(aId);
	}

	protected override void _onStart()
	{
		// 開始時に読み込む.
		if (this.isLoadOnStart)
		{
			this.StartLoadAsync();
		}
	}

	/// <summary>
	/// AsyncDataのパース処理.
	/// JSONのパースなど.
	/// </summary>
	/// <param name="aJsonTxt"></param>
	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
        // A new empty list replaces m_masterData before parsing starts, so the old records are
        // gone at once and any read during the parse sees the list being filled.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataRewardList>();

		// パース処理.
		return Observable.Create<Unit>(obs =>
		{
			try
			{
				m_masterData.LoadFromJson(aJsonTxt);
			}
			catch (Exception e)
			{
				obs.OnError(e);
			}
			obs.OnNext(Unit.Default);
			obs.OnCompleted();
			return Disposable.Empty;
		}).SubscribeOn(Scheduler.ThreadPool).ObserveOnMainThread();
	}

	public void Dump()
	{
		if (m_masterData != null)
		{
		    m_masterData.Dump();
		}
	}

	/// <summary>
	/// マスターデータ名を取得.
	/// </summary>
	/// <returns></returns>
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Reward";
	}

	/// <summary>
	/// データのクリア
	/// </summary>
	protected override void _clear()
	{
		m_masterData = null;

		base._clear();
	}

	/// <summary>
	/// データ読み込み時に呼ばれる.
	/// </summary>
	/// <param name="aObj"></param>
	/// <returns></returns>
	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
        m_masterData = aObj as AcMasterDataRewardList;

        // False tells the base class that the asset was not an AcMasterDataRewardList.
        return m_masterData != null;
	}

}
