/*
 * Loads the gacha table, decides on which days each gacha is on offer, and formats its speech text
 * and prices. Each record holds ids, a name, a display order, a start date, a rotation in days,
 * type and condition values, and two balloon texts with placeholders. The list parses records from
 * a JSON array and stores the start date in DateTime binary form. The singleton loads either a
 * list asset or JSON on the thread pool; after a successful load it sorts the list by display in
 * descending order, so GetRecordList returns records in that order. IsOnSale compares server time
 * with the start date and rotation, and NokoriJikan renders the remaining time shown in the
 * balloons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/** ガチャデータ */
[System.Serializable]
public class AcMasterDataHeroGachaRecord
{
	//! ガチャID
	public int id;
	//! ガチャ名ID
	public int name_id;
	//! ガチャ名
	public string name;
	//! 表示順
	public int display;
	//! 必要現在リプレースID
	public int currency;
	//! 開始日
	public long start_date;
	//! ローテーション
	public int rotation;
	//! 条件タイプ
	public int type;
	//! 条件1
	public int type_param1;
	//! 必要条件（0:無条件、1:回数、2:時間）
	public int condition;
	//! 必要条件の値
	public int condition_param1;
	//! 口上ID1
	public int balloon_1_id;
	//! 口上1
	public string balloon_1;
	//! 口上ID2
	public int balloon_2_id;
	//! 口上2
	public string balloon_2;

	/** クリア */
	public void Clear()
	{
		return;
	}

	/** 口上1 */
	public string Balloon1(System.TimeSpan timeSpan, int cnt)
	{
		// 改行は <br> コード
		return AcMasterDataHeroGachaRecord_Extensions.balloon_1(this).Replace("#Param1", this.type_param1.ToString()).Replace("#Time", NokoriJikan(timeSpan)).Replace("#Cnt", cnt.ToString()).Replace("<br>", "\n");
	}

	/** 口上2 */
	public string Balloon2(System.TimeSpan timeSpan, int cnt)
	{
		// 改行は <br> コード
		return AcMasterDataHeroGachaRecord_Extensions.balloon_2(this).Replace("#Param1", this.type_param1.ToString()).Replace("#Time", NokoriJikan(timeSpan)).Replace("#Cnt", cnt.ToString()).Replace("<br>", "\n");
	}
	
	/** 残り時間 */
	public string NokoriJikan(System.TimeSpan timeSpan)
	{
		// 最大表示スペースが__日なので「丸の切り上げ」は使用不可
		if( timeSpan.Days > 0 )
		{
			// Only the largest nonzero unit is shown, plus one; for example, 2 days 5 hours shows
			// 3 days.
			return StringBufferTemporary.Sbt.i + (timeSpan.Days+1) + AcTextSetter.GetDayText();
		}
		if( timeSpan.Hours > 0 )
		{
			// Reached only when Days is 0, so 0 days 4 hours shows 5 hours.
			return StringBufferTemporary.Sbt.i + (timeSpan.Hours+1) + AcTextSetter.GetHourText();
		}
		// Below one hour the minutes plus one are shown, so 30 seconds shows as 1 minute.
		return StringBufferTemporary.Sbt.i + (timeSpan.Minutes+1) + AcTextSetter.GetMinuteText();
	}

	/** 口上を表示するか? */
	public bool IsOnSale()
	{	
		// False before the start time. After it, the result is true on each day whose whole-day
		// count since the start is a multiple of rotation; rotation 3 gives true on days 0, 3 and
		// 6 and false on days 1, 2 and 4.
		var now = Network.WebSocket.ServerDateTime.Now();
		var end = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(start_date);
		if(now.CompareTo(end) < 0)
		{
			return false;
		}
		var diff = now - end;

		const int ZERO = 0;
		// The cast truncates TotalDays, so 2.9 days counts as day 2; a rotation of 0 skips this
		// check, and the gacha stays on offer every day from the start.
		if(rotation != ZERO && ((int)diff.TotalDays % rotation) != ZERO)
		{
			return false;
		}		
		return true;
	}

	/** デバッグ表示 */
	public string Plot()
	{
		return LcUtility.AppendStringList (
			new string[] {
				id.ToString()
				, name_id.ToString()
				, name
				, display.ToString()
				, currency.ToString()
				, start_date.ToString()
				, rotation.ToString()
				, type.ToString()
				, type_param1.ToString()
				, condition.ToString()
				, condition_param1.ToString()
				, balloon_1_id.ToString()
				, balloon_1
				, balloon_2_id.ToString()
				, balloon_2
			}
			, " : "
		);
	}
};

/** マスタデータ量 */
public class AcMasterDataHeroGachaList : ScriptableObject
{
	//! レコードリスト
	public List<AcMasterDataHeroGachaRecord> recordList = new List<AcMasterDataHeroGachaRecord>();

	/** クリア */
	public void Clear()
	{
		return;
	}
	public void Dump()
	{
		foreach(AcMasterDataHeroGachaRecord rec in recordList)
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// Emptied first so a repeat parse replaces the records.
		recordList.Clear();

		int recordNo = 0;
		foreach(IDictionary col in MiniJSON.Json.Deserialize(aJsonTxt) as IList)
		{
			++recordNo;
			var record = new AcMasterDataHeroGachaRecord();

			// Names the key being read, for use in the error message if a cast or parse fails.
			string whereColumn = string.Empty;
			try
			{
				whereColumn = "id";
				if(col.Contains("id")) { record.id = (int)(long)col["id"]; } else { record.id = 0; }
				whereColumn = "nameId";
				if(col.Contains("nameId")) { record.name_id = (int)(long)col["nameId"]; } else { record.name_id = 0; }
				whereColumn = "name";
				if(col.Contains("name")) { record.name = (string)col["name"]; } else { record.name = string.Empty; }
				whereColumn = "display";
				if(col.Contains("display")) { record.display = (int)(long)col["display"]; } else { record.display = 0; }
				whereColumn = "currency";
				if(col.Contains("currency")) { record.currency = (int)(long)col["currency"]; } else { record.currency = 0; }
				whereColumn = "startDate";
				// Parsed with DateTime.Parse under the current culture and stored in ToBinary
				// form; a missing key stores DateTime.MinValue's encoding, and unparseable text
				// throws and is reported with column startDate.
				if(col.Contains("startDate")) { record.start_date = System.DateTime.Parse((string)col["startDate"]).ToBinary(); } else { record.start_date = System.DateTime.MinValue.ToBinary(); }
				whereColumn = "rotation";
				if(col.Contains("rotation")) { record.rotation = (int)(long)col["rotation"]; } else { record.rotation = 0; }
				whereColumn = "type";
				if(col.Contains("type")) { record.type = (int)(long)col["type"]; } else { record.type = 0; }
				whereColumn = "typeParam1";
				if(col.Contains("typeParam1")) { record.type_param1 = (int)(long)col["typeParam1"]; } else { record.type_param1 = 0; }
				whereColumn = "condition";
				if(col.Contains("condition")) { record.condition = (int)(long)col["condition"]; } else { record.condition = 0; }
				whereColumn = "conditionParam1";
				if(col.Contains("conditionParam1")) { record.condition_param1 = (int)(long)col["conditionParam1"]; } else { record.condition_param1 = 0; }
				whereColumn = "balloon1Id";
				if(col.Contains("balloon1Id")) { record.balloon_1_id = (int)(long)col["balloon1Id"]; } else { record.balloon_1_id = 0; }
				whereColumn = "balloon1";
				if(col.Contains("balloon1")) { record.balloon_1 = (string)col["balloon1"]; } else { record.balloon_1 = string.Empty; }
				whereColumn = "balloon2Id";
				if(col.Contains("balloon2Id")) { record.balloon_2_id = (int)(long)col["balloon2Id"]; } else { record.balloon_2_id = 0; }
				whereColumn = "balloon2";
				if(col.Contains("balloon2")) { record.balloon_2 = (string)col["balloon2"]; } else { record.balloon_2 = string.Empty; }
			}
			catch (System.Exception e)
			{
				// Rethrows with the record number and column; earlier records stay in the list.
				throw new System.Exception (string.Format ("line:{0}, column:{1}\n{2}",recordNo,whereColumn,e.ToString ()));
			}
			recordList.Add(record);
		}
	}

};

/** ガチャのパラメータ */
public class AcMasterDataHeroGacha : AcMasterDataBase<AcMasterDataHeroGacha>
{
	/// <summary>
	/// Set by _onDataLoaded or _parseFromJson; null after _clear.
	/// </summary>
	private AcMasterDataHeroGachaList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = true;

	public AcMasterDataHeroGachaRecord GetRecordById(int aId)
	{
		// m_masterData is used without a null check, so a load must have assigned it; the first
		// record with a matching id is returned.
		if(m_masterData.recordList == null || m_masterData.recordList.Count <= 0) { return null; }
		for(int i=0; i<m_masterData.recordList.Count; ++i)
		{
			if(m_masterData.recordList[i].id == aId)
			{
				return m_masterData.recordList[i];
			}
		}
		return null;
	}

	public List<AcMasterDataHeroGachaRecord> GetRecordList()
	{
		// Returns the live list, not a copy, so changes made by the caller affect later lookups;
		// after a successful load it is ordered by display, descending.
		return m_masterData.recordList;
	}

	/** UI価格表示 */
	public string PriceText(int priceType, int price)
	{
		// Type 1000 returns the free text whatever the price; types 30, 10 and 20 format the price
		// the same way but return null when it is 0; any other type returns null.
		switch(priceType)
		{
		case 1000:
			return AcTextSetter.GetFreeText();
		case 30:
			if(price==0) { return null; }
			return StringBufferTemporary.Sbt.ToString(price, -1);
		case 10:
			if(price==0) { return null; }
			return StringBufferTemporary.Sbt.ToString(price, -1);
		case 20:
			if(price==0) { return null; }
			return StringBufferTemporary.Sbt.ToString(price, -1);
		}
		return null;
	}

	// オブジェクト生成時
	override protected void _onStart()
	{
		if(isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	/** ロード完了時 */
	override protected void _onCompleteLoad(bool aIsSuccess)
	{
		if(aIsSuccess)
		{
			// Negating the comparison sorts by display in descending order, so display values 1,
			// 3, 2 end up as 3, 2, 1; List.Sort is not stable, so records with equal display
			// values may come out in any order.
			m_masterData.recordList.Sort((AcMasterDataHeroGachaRecord l, AcMasterDataHeroGachaRecord r) => {
				return (-l.display.CompareTo(r.display));
			});
		}
	}

	/** JSONからのパース実装 */
	override protected UniRx.IObservable<UniRx.Unit> _parseFromJson(string aJsonTxt)
	{
		// Created on the calling thread; only the parse runs on the thread pool, and the result is
		// observed on the main thread.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroGachaList>();
		return UniRx.Observable.Create<UniRx.Unit>(
			(UniRx.IObserver<UniRx.Unit> obs) => {
				try
				{
					m_masterData.LoadFromJson(aJsonTxt);
				}
				catch(System.Exception e)
				{
					obs.OnError(e);
				}
				obs.OnNext(UniRx.Unit.Default);
				obs.OnCompleted();
				return UniRx.Disposable.Empty;
			}
		).SubscribeOn(UniRx.Scheduler.ThreadPool).ObserveOnMainThread();
	}

	// debug
	public void Dump()
	{
		if(m_masterData != null)
		{
			m_masterData.Dump();
		}
	}

	/** マスタデータ名を取得 */
	override protected string _getMasterDataName()
	{
		return "MasterData/cps_Param_Hero_Gacha";
	}

	/** クリア */
	override protected void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	/** ロードできたコール */
	override protected bool _onDataLoaded(Object aObj)
	{
		// Returns false when the asset is not an AcMasterDataHeroGachaList.
		m_masterData = aObj as AcMasterDataHeroGachaList;
		return m_masterData != null;
	}
}
