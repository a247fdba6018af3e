/*
 * Holds the card gacha price master table, where each record has a gacha id, an inclusive
 * battle-rank range and the settings of two purchase buttons. The list object turns a JSON array
 * into records. The component wraps that list in one of two ways: _parseFromJson builds a fresh
 * list and fills it on a thread-pool thread, reporting completion on the main thread, or
 * _onDataLoaded accepts an already built list object. The lookups GetRecord and CheckButtonPrice
 * scan recordList in order and read m_masterData directly, so one of those two paths must have
 * filled it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using MiniJSON;
using UniRx;

/// <summary>
/// マスターデータ：カードガシャ価格
/// </summary>
[Serializable]
public class AcMasterDataCardGachaPriceRecord
{
	    /// <summary>
	    /// Field names mirror the JSON keys in snake case (gachaId becomes gacha_id); LoadFromJson
	    /// fills every field, using 0 or an empty string when a key is absent.
	    /// </summary>
	    public int				gacha_id;
	    /// <summary>
	    /// ge_battle_rank and le_battle_rank form the inclusive rank range that GetRecord checks: a
	    /// record covers ranks from ge up to le, both ends included.
	    /// </summary>
	    public int				ge_battle_rank;
	    public int				le_battle_rank;
	    public int				button1_name_id;
	    public string			button1_name;
	    /// <summary>
	    /// Replaces the #cnt marker in Button1Name, and a value of 0 makes CheckButtonPrice report
	    /// button 1 as disabled.
	    /// </summary>
	    public int				button1_count;
	    public int				button1_price;
	    public int				button1_ticket;
	    public int				button2_name_id;
	    public string			button2_name;
	    public int				button2_count;
	    public int				button2_price;
	    public int				button2_ticket;

	//==============================================================================
	// 関数
	//==============================================================================

	public void Clear()
	{
	}

	public string Button1Name()
	{
		// Every #cnt occurrence is replaced, e.g. "Draw #cnt" with button1_count 10 gives "Draw
		// 10"; a name without the marker comes back unchanged. A key present with JSON null stores
		// null here, and Contains needs a non-null string.
		if (this.button1_name.Contains ("#cnt")) {
			return this.button1_name.Replace ("#cnt", this.button1_count.ToString ());
		}
		return this.button1_name;
	}

	public string Button2Name()
	{
		// Same substitution as Button1Name, using button2_count.
		if (this.button2_name.Contains ("#cnt")) {
			return this.button2_name.Replace ("#cnt", this.button2_count.ToString ());
		}
		return this.button2_name;
	}

	public string Button1Detail()
	{
		return "マスターデータ\n待ち待ち";
	}


	public string Plot()
	{
		// Values are passed in field declaration order and joined with " : ", so the output
		// columns follow the field list above.
		return LcUtility.AppendStringList(new string[] {
				gacha_id.ToString(),
				ge_battle_rank.ToString(),
				le_battle_rank.ToString(),
				button1_name_id.ToString(),
				button1_name,
				button1_count.ToString(),
				button1_price.ToString(),
				button1_ticket.ToString(),
				button2_name_id.ToString(),
				button2_name,
				button2_count.ToString(),
				button2_price.ToString(),
				button2_ticket.ToString(),
		}
		                                 , " : ");
	}
}

/// <summary>
/// リスト
/// </summary>
public class AcMasterDataCardGachaPriceList : ScriptableObject
{
	/// <summary>
	/// Filled in the order the JSON array lists its items; both lookups take the first match, so
	/// that order decides which of several matching records is used.
	/// </summary>
	public List<AcMasterDataCardGachaPriceRecord> recordList = new List<AcMasterDataCardGachaPriceRecord>();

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
		foreach(AcMasterDataCardGachaPriceRecord record in this.recordList) {
		}
	}

	/// <summary>
	/// Json文字列から読み込み
	/// </summary>
	public void LoadFromJson(string aJsonTxt)
	{
		// Clearing first makes a reload replace the records rather than append; if an item fails,
		// the records added before it stay in the list and the exception propagates.
		this.recordList.Clear();

		// 1-based position of the current array item, used only in the error message.
		int line = 0;
		// The top-level JSON value must be an array of objects; MiniJSON returns whole numbers as
		// long, hence the (long) unboxing before each int cast. A wrong item type fails in this
		// foreach cast, outside the try, so that error carries no line or column text.
		foreach(IDictionary item in (IList)Json.Deserialize(aJsonTxt)) {
			line ++;
			AcMasterDataCardGachaPriceRecord record = new AcMasterDataCardGachaPriceRecord();
			// Updated before each field so the catch block can name the key being read.
			string columnName = string.Empty;
			try {
				columnName = "gachaId";
				if(item.Contains("gachaId") == true) {
					// The value must be a JSON integer: 3.0 arrives as a double and the unboxing
					// cast throws. The (int) narrowing does no range check in an unchecked
					// context, so values beyond int range wrap.
					record.gacha_id	= (int)((long)item["gachaId"]);
				}
				else {
					record.gacha_id	= 0;
				}

				columnName = "geBattleRank";
				if(item.Contains("geBattleRank") == true) {
					record.ge_battle_rank	= (int)((long)item["geBattleRank"]);
				}
				else {
					record.ge_battle_rank	= 0;
				}

				columnName = "leBattleRank";
				if(item.Contains("leBattleRank") == true) {
					record.le_battle_rank	= (int)((long)item["leBattleRank"]);
				}
				else {
					record.le_battle_rank	= 0;
				}

				columnName = "button1NameId";
				if(item.Contains("button1NameId") == true) {
					record.button1_name_id	= (int)((long)item["button1NameId"]);
				}
				else {
					record.button1_name_id	= 0;
				}

				columnName = "button1Name";
				if(item.Contains("button1Name") == true) {
					// A missing key gives string.Empty, but a key present with JSON null stores
					// null.
					record.button1_name	= (string)item["button1Name"];
				}
				else {
					record.button1_name	= string.Empty;
				}

				columnName = "button1Count";
				if(item.Contains("button1Count") == true) {
					record.button1_count	= (int)((long)item["button1Count"]);
				}
				else {
					record.button1_count	= 0;
				}

				columnName = "button1Price";
				if(item.Contains("button1Price") == true) {
					record.button1_price	= (int)((long)item["button1Price"]);
				}
				else {
					record.button1_price	= 0;
				}

				columnName = "button1Ticket";
				if(item.Contains("button1Ticket") == true) {
					record.button1_ticket	= (int)((long)item["button1Ticket"]);
				}
				else {
					record.button1_ticket	= 0;
				}

				columnName = "button2NameId";
				if(item.Contains("button2NameId") == true) {
					record.button2_name_id	= (int)((long)item["button2NameId"]);
				}
				else {
					record.button2_name_id	= 0;
				}

				columnName = "button2Name";
				if(item.Contains("button2Name") == true) {
					record.button2_name	= (string)item["button2Name"];
				}
				else {
					record.button2_name	= string.Empty;
				}

				columnName = "button2Count";
				if(item.Contains("button2Count") == true) {
					record.button2_count	= (int)((long)item["button2Count"]);
				}
				else {
					record.button2_count	= 0;
				}

				columnName = "button2Price";
				if(item.Contains("button2Price") == true) {
					record.button2_price	= (int)((long)item["button2Price"]);
				}
				else {
					record.button2_price	= 0;
				}

				columnName = "button2Ticket";
				if(item.Contains("button2Ticket") == true) {
					record.button2_ticket	= (int)((long)item["button2Ticket"]);
				}
				else {
					record.button2_ticket	= 0;
				}

			}
			catch(Exception e) {
				// Wraps any field failure with its 1-based item number and key, e.g. a string in
				// the third item's button1Price gives "line:3, column:button1Price" followed by
				// the original exception text.
				throw new Exception(string.Format("line:{0}, column:{1}\n{2}", line, columnName, e.ToString()));
			}

			this.recordList.Add(record);
		}
	}
}

/// <summary>
/// マスターデータ：カードガシャ価格
/// </summary>
public class AcMasterDataCardGachaPrice : AcMasterDataBase<AcMasterDataCardGachaPrice>
{
	/// <summary>
	/// Null until _parseFromJson or _onDataLoaded sets it, and again after _clear; CheckButtonPrice
	/// and GetRecord dereference it without checking.
	/// </summary>
	private AcMasterDataCardGachaPriceList m_masterData = null;

	/// <summary>
	/// Serialized so it can be set in the Inspector; when false, _onStart does nothing and loading
	/// has to be started by some other call.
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
		if (isLoadOnStart) {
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
		// Created on the calling thread because ScriptableObject.CreateInstance is a Unity API
		// call; only the JSON parsing inside the observable runs on the thread pool.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataCardGachaPriceList>();
		return Observable.Create<Unit>(obs => {
			try {
				this.m_masterData.LoadFromJson(aJsonTxt);
			} catch(System.Exception e) {
				// The parse exception, including the line and column text built by LoadFromJson,
				// reaches subscribers through OnError.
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
	/// isEnable needs at least two slots. Only the first record with this gachaId is used, whatever
	/// its battle-rank range, and a button is enabled when its count is above 0. If no record
	/// matches, the array keeps the values the caller put in.
	/// </summary>
	public void CheckButtonPrice(int gachaId, bool[] isEnable)
	{
		for(int i = 0; i < m_masterData.recordList.Count; i++) {
			if(gachaId == m_masterData.recordList[i].gacha_id) {
				isEnable [0] = (m_masterData.recordList[i].button1_count > 0);
				isEnable [1] = (m_masterData.recordList[i].button2_count > 0);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first record in list order whose gacha id matches and where ge_battle_rank &lt;=
	/// battleRank &lt;= le_battle_rank. For a record with range 1..10, rank 10 matches and rank 11
	/// is skipped; null means no record's range covers the rank.
	/// </summary>
	public AcMasterDataCardGachaPriceRecord GetRecord(int gacahId, int battleRank)
	{
		for(int i = 0; i < m_masterData.recordList.Count; i++) {
			if(gacahId != m_masterData.recordList[i].gacha_id) {
				continue;
			}

			if(battleRank < m_masterData.recordList[i].ge_battle_rank) {
				continue;
			}

			if(battleRank > m_masterData.recordList[i].le_battle_rank) {
				continue;
			}

			return m_masterData.recordList[i];
		}
		return null;
	}

	//==============================================================================
	// AcMasterDataBase 純粋仮想メソッドの実装
	//==============================================================================
	
	protected override string		_getMasterDataName()
	{
		return "MasterData/cps_Param_Card_Gacha_Price";
	}

	protected override void			_clear()
	{
		// Drops only this reference before the base class clears its own state; the list object
		// itself is not destroyed here.
		m_masterData	= null;
		base._clear();
	}

	protected override bool			_onDataLoaded(UnityEngine.Object aObj)
	{
		// The as-cast yields null for any other object type, so false tells the caller the object
		// was not a price list.
		this.m_masterData	= aObj as AcMasterDataCardGachaPriceList;
		return this.m_masterData != null;
	}
}
