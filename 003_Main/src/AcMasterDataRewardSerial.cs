/*
 * Keeps the table named cps_Param_Reward_Serial in memory and looks its records up by id. The list
 * reaches m_masterData through _onDataLoaded, as a ready AcMasterDataRewardSerialList asset, or
 * through _parseFromJson, which parses JSON on the thread pool and observes the result on the main
 * thread. _onStart starts loading when isLoadOnStart is true, and _clear drops the list before
 * clearing the base.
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
public class AcMasterDataRewardSerial : AcMasterDataBase<AcMasterDataRewardSerial> {

    // データのリスト.
    private AcMasterDataRewardSerialList m_masterData = null; 

	// スタート時にロードするか.
	[SerializeField]
	public bool isLoadOnStart = true;

	/// <summary>
	/// データの取得.
	/// </summary>
    public AcMasterDataRewardSerialRecord GetRecordById(int aId)
	{
        // idから。
        if (this.m_masterData == null || this.m_masterData.recordList == null || this.m_masterData.recordList.Count <= 0)
        {
            // Null while no list is stored or it is empty; this path does not consult IsReady.
            return null;
        }

        for (int i = 0; i < this.m_masterData.recordList.Count; ++i)
        {
            // The earliest record in array order with a matching id is returned; a row missing its
            // id key has id 0.
            if (this.m_masterData.recordList[i].id == aId)
            {
                return m_masterData.recordList[i];
            }
        }

        return null;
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
        // The stored list is swapped for a new empty one before parsing, so earlier records are
        // gone at once and lookups during the parse read the partly filled list.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataRewardSerialList>();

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
		return "MasterData/cps_Param_Reward_Serial";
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
        m_masterData = aObj as AcMasterDataRewardSerialList;

        return m_masterData != null;
	}

}
