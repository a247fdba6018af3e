/*
 * Holds the card gacha table master data: for each gacha id and pattern, an image id, text id,
 * sheet id, energy rate, ten per-rarity ratios and an end date. The list object parses a JSON
 * array into records and turns the endDate text into DateTime.ToBinary form. The component wraps
 * that list, either parsing it on a thread-pool thread or accepting a prebuilt list through
 * _onDataLoaded. FindPattern picks the first pattern whose end date has not passed by server time,
 * and GetRecordByKey finds a record by gacha id and pattern. Both read m_masterData without a null
 * check, so data must be loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using MiniJSON;
using UniRx;

/// <summary>
/// マスターデータ：カードガシャ
/// </summary>
[Serializable]
public class AcMasterDataCardGachaTableRecord
{
	    public int				gacha_id;
	    public int				pattern;
	    public int				image;
	    public int				txt_info;
	    public int				sheet_id;
	    /// <summary>
	    /// energy_rate and the ratio_rare fields are read as JSON doubles and narrowed to float,
	    /// keeping only about seven significant digits.
	    /// </summary>
	    public float			energy_rate;
	    public float			ratio_rare1;
	    public float			ratio_rare2;
	    public float			ratio_rare3;
	    public float			ratio_rare4;
	    public float			ratio_rare5;
	    public float			ratio_rare6;
	    public float			ratio_rare7;
	    public float			ratio_rare8;
	    public float			ratio_rare9;
	    public float			ratio_rare10;
	    /// <summary>
	    /// Holds DateTime.ToBinary output, which encodes both ticks and DateTimeKind; a missing
	    /// endDate stores DateTime.MinValue in that form.
	    /// </summary>
	    public long				end_date;

	//==============================================================================
	// 関数
	//==============================================================================

	public void Clear()
	{
	}

	public string Plot()
	{
		// Fields are joined with " : " in declaration order; float and long values use ToString
		// with the current culture.
		return LcUtility.AppendStringList(new string[] {
				gacha_id.ToString(),
				pattern.ToString(),
				image.ToString(),
				txt_info.ToString(),
				sheet_id.ToString(),
				energy_rate.ToString(),
				ratio_rare1.ToString(),
				ratio_rare2.ToString(),
				ratio_rare3.ToString(),
				ratio_rare4.ToString(),
				ratio_rare5.ToString(),
				ratio_rare6.ToString(),
				ratio_rare7.ToString(),
				ratio_rare8.ToString(),
				ratio_rare9.ToString(),
				ratio_rare10.ToString(),
				end_date.ToString(),
		}
		                                 , " : ");
	}
}

/// <summary>
/// リスト
/// </summary>
public class AcMasterDataCardGachaTableList : ScriptableObject
{
	/// <summary>
	/// List order matters: FindPattern returns the first unexpired entry for a gacha id, so the
	/// earliest-ending valid pattern wins only if entries are listed by end date.
	/// </summary>
	public List<AcMasterDataCardGachaTableRecord> recordList = new List<AcMasterDataCardGachaTableRecord>();

	//==============================================================================
	// 関数
	//==============================================================================

	/// <summary>
	/// マスターデータクリア
	/// </summary>
	public void Clear()
	{
	}

	/// <summary>
	/// ダンプ 
	/// </summary>
	public void Dump()
	{
		foreach(AcMasterDataCardGachaTableRecord record in this.recordList) {
		}
	}

	/// <summary>
	/// Json文字列から読み込み
	/// </summary>
	public void LoadFromJson(string aJsonTxt)
	{
		// Reloading replaces earlier records; on failure, the records added before the failing
		// item remain.
		this.recordList.Clear();

		int line = 0;
		// Items must be JSON objects inside an array; integers arrive as long and decimals as
		// double, and the casts below depend on that split.
		foreach(IDictionary item in (IList)Json.Deserialize(aJsonTxt)) {
			line ++;
			AcMasterDataCardGachaTableRecord record = new AcMasterDataCardGachaTableRecord();
			string columnName = string.Empty;
			try {
				columnName = "gachaId";
				if(item.Contains("gachaId") == true) {
					record.gacha_id	= (int)((long)item["gachaId"]);
				}
				else {
					record.gacha_id	= 0;
				}

				columnName = "pattern";
				if(item.Contains("pattern") == true) {
					record.pattern	= (int)((long)item["pattern"]);
				}
				else {
					record.pattern	= 0;
				}

				columnName = "image";
				if(item.Contains("image") == true) {
					record.image	= (int)((long)item["image"]);
				}
				else {
					record.image	= 0;
				}

				columnName = "txtInfo";
				if(item.Contains("txtInfo") == true) {
					record.txt_info	= (int)((long)item["txtInfo"]);
				}
				else {
					record.txt_info	= 0;
				}

				columnName = "sheetId";
				if(item.Contains("sheetId") == true) {
					record.sheet_id	= (int)((long)item["sheetId"]);
				}
				else {
					record.sheet_id	= 0;
				}

				columnName = "energyRate";
				if(item.Contains("energyRate") == true) {
					// The value must be written with a decimal point: MiniJSON returns 1 as a
					// long, unboxing it as double throws, and the error is reported as column
					// energyRate. The same holds for every ratioRare key below.
					record.energy_rate	= (float)((double)item["energyRate"]);
				}
				else {
					record.energy_rate	= 0.0f;
				}

				columnName = "ratioRare1";
				if(item.Contains("ratioRare1") == true) {
					record.ratio_rare1	= (float)((double)item["ratioRare1"]);
				}
				else {
					record.ratio_rare1	= 0.0f;
				}

				columnName = "ratioRare2";
				if(item.Contains("ratioRare2") == true) {
					record.ratio_rare2	= (float)((double)item["ratioRare2"]);
				}
				else {
					record.ratio_rare2	= 0.0f;
				}

				columnName = "ratioRare3";
				if(item.Contains("ratioRare3") == true) {
					record.ratio_rare3	= (float)((double)item["ratioRare3"]);
				}
				else {
					record.ratio_rare3	= 0.0f;
				}

				columnName = "ratioRare4";
				if(item.Contains("ratioRare4") == true) {
					record.ratio_rare4	= (float)((double)item["ratioRare4"]);
				}
				else {
					record.ratio_rare4	= 0.0f;
				}

				columnName = "ratioRare5";
				if(item.Contains("ratioRare5") == true) {
					record.ratio_rare5	= (float)((double)item["ratioRare5"]);
				}
				else {
					record.ratio_rare5	= 0.0f;
				}

				columnName = "ratioRare6";
				if(item.Contains("ratioRare6") == true) {
					record.ratio_rare6	= (float)((double)item["ratioRare6"]);
				}
				else {
					record.ratio_rare6	= 0.0f;
				}

				columnName = "ratioRare7";
				if(item.Contains("ratioRare7") == true) {
					record.ratio_rare7	= (float)((double)item["ratioRare7"]);
				}
				else {
					record.ratio_rare7	= 0.0f;
				}

				columnName = "ratioRare8";
				if(item.Contains("ratioRare8") == true) {
					record.ratio_rare8	= (float)((double)item["ratioRare8"]);
				}
				else {
					record.ratio_rare8	= 0.0f;
				}

				columnName = "ratioRare9";
				if(item.Contains("ratioRare9") == true) {
					record.ratio_rare9	= (float)((double)item["ratioRare9"]);
				}
				else {
					record.ratio_rare9	= 0.0f;
				}

				columnName = "ratioRare10";
				if(item.Contains("ratioRare10") == true) {
					record.ratio_rare10	= (float)((double)item["ratioRare10"]);
				}
				else {
					record.ratio_rare10	= 0.0f;
				}

				columnName = "endDate";
				if(item.Contains("endDate") == true) {
					// DateTime.Parse reads the text with the current culture and throws on text it
					// cannot parse, which is reported as column endDate.
					record.end_date	= DateTime.Parse((string)item["endDate"]).ToBinary();
				}
				else {
					record.end_date	= DateTime.MinValue.ToBinary();
				}

			}
			catch(Exception e) {
				// Wraps any field failure with its 1-based item number and key name, followed by
				// the original exception text.
				throw new Exception(string.Format("line:{0}, column:{1}\n{2}", line, columnName, e.ToString()));
			}

			this.recordList.Add(record);
		}
	}
}

/// <summary>
/// マスターデータ：カードガシャ
/// </summary>
public class AcMasterDataCardGachaTable : AcMasterDataBase<AcMasterDataCardGachaTable>
{
	/// <summary>
	/// Null until _parseFromJson or _onDataLoaded sets it, and again after _clear; FindPattern and
	/// GetRecordByKey dereference it directly.
	/// </summary>
	private AcMasterDataCardGachaTableList m_masterData = null;

	/// <summary>
	/// Serialized so it can be set in the Inspector; when false, _onStart does not start loading.
	/// </summary>
	[SerializeField] public bool isLoadOnStart = true;

	//==============================================================================
	// MonoBehaviour 主要メソッド
	//==============================================================================

	/// <summary>
	/// 最初のUpdateが始まる前
	/// </summary>
	protected override void _onStart() 
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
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
		// Created on the calling thread because CreateInstance is a Unity API call; only
		// LoadFromJson runs on the thread pool, and its exception is passed to OnError.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataCardGachaTableList>();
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

	/// <summary>
	/// Walks the records in list order and returns the pattern of the first one with this gacha id
	/// whose end time, converted by ServerDateTime.FromUnixTimeTicks, is at or after the current
	/// server time. Example: an ended pattern 1 listed before a still-open pattern 2 gives 2. If
	/// none qualifies it returns 0, which GetRecordByKey resolves only if a record with pattern 0
	/// exists.
	/// </summary>
	public int FindPattern(int gachaId)
	{
		// Read once so every record is compared against the same instant.
		var now = Network.WebSocket.ServerDateTime.Now();
		int pattern = 0;
		foreach(AcMasterDataCardGachaTableRecord record in m_masterData.recordList) {
			if(record.gacha_id != gachaId) {
				continue;
			}
			var endDate = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(record.end_date);
			// A result of CompareTo <= 0 means now is earlier than or equal to the end, so a
			// record ending exactly now still counts.
			if(now.CompareTo(endDate) <= 0) {
				pattern = record.pattern;
				break;
			}
		}
		return pattern;
	}

	/// <summary>
	/// Returns the first record matching both keys, or null; any duplicates after it are never
	/// reached.
	/// </summary>
	public AcMasterDataCardGachaTableRecord GetRecordByKey(int gachaId, int pattern)
	{
		foreach(AcMasterDataCardGachaTableRecord record in m_masterData.recordList) {
			if(record.gacha_id == gachaId && record.pattern == pattern) {
				return record;
			}
		}
		return null;
	}

	//==============================================================================
	// AcMasterDataBase 純粋仮想メソッドの実装
	//==============================================================================
	
	protected override string		_getMasterDataName()
	{
		return "MasterData/cps_Param_Card_Gacha_Table";
	}

	protected override void			_clear()
	{
		// Drops only this reference before the base class clears its own state.
		m_masterData	= null;
		base._clear();
	}

	protected override bool			_onDataLoaded(UnityEngine.Object aObj)
	{
		// The as-cast gives null for any other object type, so false reports that the object was
		// not a gacha table list.
		this.m_masterData	= aObj as AcMasterDataCardGachaTableList;
		return this.m_masterData != null;
	}
}
