/*
 * Holds the gacha master list (AcMasterDataCardGachaList), loaded through the base-class flow and
 * re-sorted after a successful load, and offers lookup by id and price label text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using UniRx;

/// マスターデータ：カードガシャ
public class AcMasterDataCardGacha : AcMasterDataBase<AcMasterDataCardGacha>
{
	private AcMasterDataCardGachaList m_masterData = null;

	[SerializeField] public bool isLoadOnStart = true;

	//==============================================================================
	// MonoBehaviour 主要メソッド
	//==============================================================================

	/// <summary>
	/// 最初のUpdateが始まる前
	/// </summary>
	protected override void _onStart() 
	{
		if (isLoadOnStart) {
			StartLoadAsync();
		}
	}

	/// <summary>
	/// 読み込み完了イベント
	/// </summary>
	protected override void _onCompleteLoad(bool aIsSuccess)
	{
		if (aIsSuccess == true) {
			// リストレコードを出現したい順に並び替えておく
			m_masterData.recordList.Sort( (AcMasterDataCardGachaRecord l, AcMasterDataCardGachaRecord r) => {
				// The negated comparison sorts by display in descending order, so display 3 comes
				// before 1; List.Sort is not stable, so rows with equal display may change order.
				return -l.display.CompareTo(r.display);
			});
		}
	}

	//==============================================================================
	// 関数
	//==============================================================================
	
	/// <summary>
	/// データパース 
	/// </summary>
	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataCardGachaList>();
		return Observable.Create<Unit>(obs => {
			try {
				this.m_masterData.LoadFromJson(aJsonTxt);
			} catch(System.Exception e) {
				obs.OnError(e);
			}
			obs.OnNext(Unit.Default); // 完了の通知
			obs.OnCompleted(); // 終了
			return Disposable.Empty;
		}).SubscribeOn(Scheduler.ThreadPool).ObserveOnMainThread(); // ここまではサブスレッドで実行させて、リザルトはメインスレッドで返す
	}

	/// <summary>
	/// ダンプ 
	/// </summary>
	public void Dump()
	{
		if (m_masterData != null) {
			m_masterData.Dump();
		}
	}

	public AcMasterDataCardGachaRecord GetRecordById(int aId)
	{
		// Linear scan that returns the first row with the id, or null when the list is empty or
		// the id is missing.
		if(m_masterData.recordList == null || m_masterData.recordList.Count <= 0) {
			return null;
		}
		for(int i = 0; i < m_masterData.recordList.Count; i++) {
			if(m_masterData.recordList[i].id == aId) {
				return m_masterData.recordList[i];
			}
		}
		return null;
	}

	public List<AcMasterDataCardGachaRecord> GetRecordList() {
		return m_masterData.recordList;
	}

	public string PriceText(int priceType, int price) {
		//無料の場合
		if (priceType == 1000) {
			// Price type 1000 gets the free label, whatever the price.
			return AcTextSetter.GetFreeText ();
		}
		//石の場合
		if ( priceType == (int)GachaCost.Stone ) {
			//1未満は表示しない
			if (price == 0) {
				// For stone, ticket and medal, a price of exactly 0 gives null so no number is
				// shown; any other price, negative ones included, is formatted.
				return null;
			} else {
				return StringBufferTemporary.Sbt.ToString (price);
			}
		}
		//チケットの場合
		else if ( priceType == (int)GachaCost.GachaTicket ) {
			if (price == 0) {
				return null;
			} else {
				return StringBufferTemporary.Sbt.ToString (price);
			}
		}
		//メダルの場合
		else if ( priceType == (int)GachaCost.Medal ) {
			if (price == 0) {
				return null;
			} else {
				return StringBufferTemporary.Sbt.ToString(price);
			}
		}
		// Any other price type gets null.
		return null;
	}
	
	//==============================================================================
	// AcMasterDataBase 純粋仮想メソッドの実装
	//==============================================================================
	
	protected override string		_getMasterDataName()
	{
		return "MasterData/cps_Param_Card_Gacha";
	}

	protected override void			_clear()
	{
		m_masterData	= null;
		base._clear();
	}

	protected override bool			_onDataLoaded(UnityEngine.Object aObj)
	{
		// The as cast yields null for any other asset type, which makes this report failure.
		this.m_masterData	= aObj as AcMasterDataCardGachaList;
		return this.m_masterData != null;
	}
}
