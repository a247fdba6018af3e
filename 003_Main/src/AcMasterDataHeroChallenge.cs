/*
 * Loads the hero challenge reward table and looks up entries by reward id. Each record carries the
 * hero id, a reward id, long and short reward texts, a reward type and a value. The list parses
 * records from a JSON array, setting missing numbers to zero and missing texts to empty strings.
 * The singleton fills m_masterData from a list asset or by parsing JSON on the thread pool, and
 * GetRecordById scans it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/** 主人公挑戦記録 */
[System.Serializable]
public class AcMasterDataHeroChallengeRecord
{
	/** 主人公ID */
	public int id;
	/** 報酬ID */
	public int reward_id;
	/** 報酬テキスト（長い） */
	public string reward_text_long;
	/** 報酬テキスト（短い） */
	public string reward_text_short;
	/** 報酬タイプ */
	public int reward_type;
	/** 報酬値 */
	public float reward_value;

	public void Clear()
	{
		return;
	}
	/** デバッグ表示 */
	public string Plot()
	{
		return LcUtility.AppendStringList (
			new string[] {
				id.ToString()
				, reward_id.ToString()
				, reward_text_long
				, reward_text_short
				, reward_type.ToString()
				, reward_value.ToString()
			}
			, " : "
		);
	}
};

/** マスタデータ量 */
public class AcMasterDataHeroChallengeList : ScriptableObject
{
	//! レコードリスト
	public List<AcMasterDataHeroChallengeRecord> recordList = new List<AcMasterDataHeroChallengeRecord>();

	/** クリア */
	public void Clear()
	{
		return;
	}
	public void Dump()
	{
		foreach(AcMasterDataHeroChallengeRecord rec in recordList)
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// Emptied first so a repeat parse replaces the records instead of adding to them.
		recordList.Clear();

		int recordNo = 0;
		foreach(IDictionary col in MiniJSON.Json.Deserialize(aJsonTxt) as IList)
		{
			// Position in the array, counted from 1, used only in the error message.
			++recordNo;
			var record = new AcMasterDataHeroChallengeRecord();

			string whereColumn = string.Empty;
			try
			{
				whereColumn = "id";
				// Integer columns unbox as long first because MiniJSON stores whole numbers that
				// way; a missing key gives 0.
				if(col.Contains("id")) { record.id = (int)(long)col["id"]; } else { record.id = 0; }
				whereColumn = "rewardId";
				if(col.Contains("rewardId")) { record.reward_id = (int)(long)col["rewardId"]; } else { record.reward_id = 0; }
				whereColumn = "rewardTextLong";
				// A missing text column becomes an empty string rather than null.
				if(col.Contains("rewardTextLong")) { record.reward_text_long = (string)col["rewardTextLong"]; } else { record.reward_text_long = string.Empty; }
				whereColumn = "rewardTextShort";
				if(col.Contains("rewardTextShort")) { record.reward_text_short = (string)col["rewardTextShort"]; } else { record.reward_text_short = string.Empty; }
				whereColumn = "rewardType";
				if(col.Contains("rewardType")) { record.reward_type = (int)(long)col["rewardType"]; } else { record.reward_type = 0; }
				whereColumn = "rewardValue";
				// rewardValue must be written with a decimal point; a whole number arrives as long
				// and fails the double unboxing.
				if(col.Contains("rewardValue")) { record.reward_value = (float)(double)col["rewardValue"]; } else { record.reward_value = 0.0f; }
			}
			catch (System.Exception e)
			{
				// Rethrows with the record number and column, for example "line:2,
				// column:rewardType"; records read before the failure stay in the list.
				throw new System.Exception (string.Format ("line:{0}, column:{1}\n{2}",recordNo,whereColumn,e.ToString ()));
			}
			recordList.Add(record);
		}
	}

};

/** 主人公挑戦記録 */
public class AcMasterDataHeroChallenge : AcMasterDataBase<AcMasterDataHeroChallenge>
{
	private AcMasterDataHeroChallengeList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = true;

	/// <summary>
	/// Matches on reward_id, not on the hero id held in id, and returns the first match in list
	/// order.
	/// </summary>
	public AcMasterDataHeroChallengeRecord GetRecordById(int aRewardId)
	{
		// m_masterData is used without a null check, so a load must have assigned it before this
		// is called.
		if(m_masterData.recordList == null || m_masterData.recordList.Count <= 0) { return null; }
		for(int i=0; i<m_masterData.recordList.Count; ++i)
		{
			if(m_masterData.recordList[i].reward_id == aRewardId)
			{
				return m_masterData.recordList[i];
			}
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

	/** JSONからのパース実装 */
	override protected UniRx.IObservable<UniRx.Unit> _parseFromJson(string aJsonTxt)
	{
		// Created on the calling thread; LoadFromJson runs on the thread pool and the result is
		// observed on the main thread.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroChallengeList>();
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
		return "MasterData/cps_Param_Hero_Challenge";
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
		// Returns false when the asset is not an AcMasterDataHeroChallengeList.
		m_masterData = aObj as AcMasterDataHeroChallengeList;
		return m_masterData != null;
	}
}
