using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Network.WebSocket;

/// <summary>
/// フィックスバナーのマスタデータ.
/// </summary>
public class AcMasterDataFixBanner : AcMasterDataBase<AcMasterDataFixBanner>
{
	/// <summary>
	/// オンスタートでロードするフラグ.
	/// これを切った場合は手動でロードしてください.
	/// </summary>
	[SerializeField]
	public bool isLoadOnStart = true;

	/// <summary>
	/// バナーマスタデータ.
	/// </summary>
	private AcMasterDataFixBannerList m_masterData = null;

	/// <summary>
	/// _onStart 仮想関数.
	/// </summary>
	protected override void _onStart()
	{
		// With the flag off nothing loads here, so GetVisibleRecords keeps returning null until a
		// load is started elsewhere.
		if (isLoadOnStart)
		{
			this.StartLoadAsync();
		}
	}

	/// <summary>
	/// イベントバナーの取得したい番組表IDを渡すと、
	/// 登録されており、現在、開催中のレコードを返す.
	/// </summary>
	/// <param name="placeID">場所.</param>
	public List<AcMasterDataFixBannerRecord> GetVisibleRecords(MASTER_INFOMATION_ID placeID)
	{
		// Returns null rather than an empty list before loading and after _clear.
		if (this.m_masterData == null)
		{
			return null;
		}

		// Server time decides which banners are running. It is read once so every record is tested
		// against the same instant.
		System.DateTime now = ServerDateTime.Now();
		// OrderBy is stable, so banners with equal priority keep their table order. Smaller
		// priority values come first.
		return this.m_masterData.recordList
			.Where(i => i.PlaceID == placeID)
			.Where(i => i.BetweenDate(ref now))
			.OrderBy(i => i.priority)
			.ToList();
	}


	/// <summary>
	/// _parseFromJson 仮想関数.
	/// </summary>
	/// <param name="aJsonTxt">JSONの生成元になるテキスト.</param>
	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		// マスタデータ用のクラスを生成する.
		this.m_masterData = ScriptableObject.CreateInstance<AcMasterDataFixBannerList>();

		// The list was created above on the main thread, as Unity requires for CreateInstance.
		// Only LoadFromJson runs on the thread pool, and results come back on the main thread.
		return Observable.Create<Unit>((aObsvr) =>
		{
			// 読み込んだテキストJSONをパースする.
			try
			{
				this.m_masterData.LoadFromJson(aJsonTxt);
			}
			catch (Exception e)
			{
				aObsvr.OnError(e);
			}
			aObsvr.OnNext(Unit.Default);
			aObsvr.OnCompleted();

			return Disposable.Empty;
		}).SubscribeOn(Scheduler.ThreadPool).ObserveOnMainThread();
	}

	/// <summary>
	/// Dump.
	/// </summary>
	public void Dump()
	{
		if (this.m_masterData != null)
		{
			this.m_masterData.Dump();
		}
	}

	/// <summary>
	/// _getMasterDataName 仮想関数.
	/// </summary>
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Fix_Banner";
	}

	/// <summary>
	/// _clear 仮想関数.
	/// </summary>
	protected override void _clear()
	{
		this.m_masterData = null;
		base._clear();
	}

	/// <summary>
	/// _onDataLoaded 仮想関数.
	/// </summary>
	/// <param name="aObj">読み込んだobject.</param>
	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		// Any other asset type gives null here, and the false return reports the load as failed.
		this.m_masterData = aObj as global::AcMasterDataFixBannerList;
		return this.m_masterData != null;
	}
}
