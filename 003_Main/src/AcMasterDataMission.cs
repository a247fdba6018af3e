/*
 * Loads and serves the mission master table. AcMasterDataMission parses the JSON on a thread-pool
 * thread into an AcMasterDataMissionList of AcMasterDataMissionRecord rows, then hands the result
 * back on the main thread. A prebuilt list asset can also be accepted through _onDataLoaded.
 * Lookups go through GetRecordById, which returns null until IsReady and then scans the list. Each
 * record fills the %param, %hero, %card and %limit placeholders in its info text. Term works out
 * the rotating time window in which a mission was accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Network.WebSocket;
using UniRx;
using System.Linq;


[Serializable]
public class AcMasterDataMissionRecord
{
	#region constructor

	public AcMasterDataMissionRecord() { }

	public void Clear()
	{
	}


	#endregion

	#region member variable

	public int id; //ID
	public int type;  //タイプ	1/固定	2/1日進行（2日目～1日2個固定）	3/イベント用 （7日間かけてクリアを含めて10個くる）, 99999/ バグ
	/// <summary>
	/// LoadFromJson stores DateTime.ToBinary of the parsed startDay column here, or of
	/// DateTime.MinValue when the column is absent. Term passes the value to
	/// ServerDateTime.FromUnixTimeTicks.
	/// </summary>
	public long start_day;
	public long end_day;
	public int rotation_day;  //ローテーション日数	7の場合　1週間開始のローテーションになる MISSION_ROTATION_TYPE

	public int condition_type;  //表示条件（参考）
	public int condition_param;  //表示条件パラメータ（参考）
	public int mission_type;  //クリア条件	（100000/ ユーザーレベル到達）	(200000/ ガチャ回数で到達）	(300000/ クエスト回数で到達）	(400000/ 合成した回数で到達）	(500000/ PvPで勝った回数で到達）	(600000/ マニュアル表示で到達）	(700000/ 全体ガチャ回数)	(2/ ログイン）
	public int mission_sum; //クリアするための数
	public int title_id;
	public int info_id;
	public string text_title;
	/// <summary>
	/// GetInfoText does not read this field. It calls the static extension text_info, which looks
	/// up info_id instead.
	/// </summary>
	public string text_info;
	public string start_banner;
	public string finish_banner;
	public string icon;
	public int banner;  //バナー画像
	public int url;  //リンク先URL
	public int reward00; //SMOpenRewardから取ってくる
	public int limit_type; //10/ ずっとそのまま	 20/ローテに合わせてリセット（日単位）	30/ローテに合わせてリセット（10時間単位）	(40/ ログイン）
	/// <summary>
	/// Term uses this as the window length: hours when limit_type is 30, days otherwise.
	/// GetInfoText prints it for %limit.
	/// </summary>
	public int limit_param; //10/空　20/日数 		30/パラメータ		(40/ task_id ）
	public int param0; //100000/user lv		200000/gacha回数		300000/quest回数	400000	500000	600000	/マニュアルid		99999
	/// <summary>
	/// GetInfoText also uses param1 as the hero or card ID for the %hero and %card tokens.
	/// </summary>
	public int param1; //足すか足さないか
	public int count;
	#endregion

	/// <summary>
	/// Looks up the info text by info_id and substitutes the placeholders in a fixed order,
	/// replacing every occurrence of each. A %hero or %card token stays in the text when param1
	/// matches no record. Example: "Clear %param quests" with param0 = 5 returns "Clear 5 quests".
	/// </summary>
	public string GetInfoText()
	{
		// The text lookup runs once for this check and once more for the value. Null or empty text
		// returns an empty string before any substitution.
		if (string.IsNullOrEmpty(AcMasterDataMission_Extensions.text_info(this)))
			return string.Empty;

		string infoText = AcMasterDataMission_Extensions.text_info(this);

		if (infoText.Contains("%param"))
		{
			infoText = infoText.Replace("%param", param0.ToString());
		}

		if (infoText.Contains("%hero"))
		{
			var heroRecord = AcMasterDataHero.GetById(param1);
			if (heroRecord != null)
			{
				infoText = infoText.Replace("%hero", heroRecord.Name);
			}
		}

		if (infoText.Contains("%card"))
		{
			var cardRecord = Singleton<AcMasterDataCard>.Instance.GetRecordById(param1);
			if (cardRecord != null)
			{
				infoText = infoText.Replace("%card", cardRecord.Name());
			}
		}

		if (infoText.Contains("%limit"))
		{
			infoText = infoText.Replace("%limit", limit_param.ToString());
		}

		return infoText;
	}

	/// <summary>
	/// Every index yields reward00, the only reward column a record has.
	/// </summary>
	public int GetRewardIdByIndex(int aIndex)
	{
		return reward00;
	}

	public int GetRewardId()
	{
		return reward00;
	}

	/// <summary>
	/// Returns the start and end of the period that applies to aAcceptDate. With rotation_day 0 or
	/// limit_type 10, the period is simply start_day to end_day. Otherwise, windows begin at
	/// start_day and again every rotation_day days. Each window lasts limit_param hours when
	/// limit_type is 30, or limit_param days otherwise. If no window contains the accept time, both
	/// values are DateTime.MinValue.
	/// </summary>
	public UniRx.Tuple<DateTime, DateTime> Term(int aAcceptDate)
	{
		var acceptDateTime = ServerDateTime.FromUnixTime(aAcceptDate);
		var startDateTime = ServerDateTime.FromUnixTimeTicks(start_day);
		var endDateTime = ServerDateTime.FromUnixTimeTicks(end_day);

		if (rotation_day == 0 || this.limit_type == 10)
		{
			return new UniRx.Tuple<DateTime, DateTime>(startDateTime, endDateTime); //ローテーションしない
		}
		else
		{
			//表示期間中は最後に受注した期間を表示する
			var fixedDateTime = DateTime.MinValue;
			var fixedEndDateTime = DateTime.MinValue;
			var loopStartDateTime = startDateTime;
			// The loop runs until a window start passes endDateTime, so a window that begins
			// exactly at the end is still tested. Example: start on day 1, rotation_day 7,
			// limit_type 20, limit_param 7, accepted on day 10 at noon. The windows are days 1–8
			// and 8–15, so the result is day 8 to day 15.
			while (loopStartDateTime <= endDateTime)
			{
				DateTime loopEndDateTime;
				if (limit_type == 30)
				{
					loopEndDateTime = loopStartDateTime.AddHours(limit_param);
				}
				else
				{
					loopEndDateTime = loopStartDateTime.AddDays(limit_param);
				}

				// The start is inclusive and the end exclusive. When windows overlap because
				// limit_param exceeds rotation_day, later matches overwrite earlier ones, so the
				// latest matching start wins.
				if (loopStartDateTime.CompareTo(acceptDateTime) <= 0 && loopEndDateTime.CompareTo(acceptDateTime) > 0)
				{
					fixedDateTime = loopStartDateTime;
					fixedEndDateTime = loopEndDateTime;
				}
				loopStartDateTime = loopStartDateTime.AddDays(rotation_day);
			}

			return new UniRx.Tuple<DateTime, DateTime>(fixedDateTime, fixedEndDateTime);
		}
	}

	public MASTER_MISSION_ID Type => (MASTER_MISSION_ID)type;
	public string PathBanner
	{
		get
		{
			// Builds a resource path from the StringBufferTemporary.Sbt.i prefix, the "Banner/"
			// folder and the INFOMATION text stored under the banner ID. An ID of 0 means no
			// banner.
			return (banner == 0) ? String.Empty : (string)(StringBufferTemporary.Sbt.i + "Banner/" + AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, banner));
		}
	}

	/// <summary>
	/// Uses the same banner ID but resolves it to a URL through
	/// Main.MainUtility.GetInfomationBannerUrl. An ID of 0 gives an empty string.
	/// </summary>
	public string PathWebBanner => banner == 0
				? string.Empty
				: Main.MainUtility.GetInfomationBannerUrl(TEXT_GROUP_INDEX.INFOMATION, banner);

	public string URL
	{
		get
		{
			// url holds a text ID, not the link itself. The link is the INFOMATION text with that
			// ID.
			return (url == 0) ? String.Empty : AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, url);
		}
	}

	public bool IsShowCount
	{
		get
		{
			return count != 0;
		}
	}

	/// <summary>
	/// Joins every field, in declaration order, with " : " separators to give a one-line dump of
	/// the record.
	/// </summary>
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[] {
			id.ToString(),
			type.ToString(),
			start_day.ToString(),
			end_day.ToString(),
			rotation_day.ToString(),
			condition_type.ToString(),
			condition_param.ToString(),
			mission_type.ToString(),
			mission_sum.ToString(),
			title_id.ToString(),
			info_id.ToString(),
			text_title,
			text_info,
			start_banner,
			finish_banner,
			icon,
			banner.ToString(),
			url.ToString(),
			reward00.ToString(),
			limit_type.ToString(),
			limit_param.ToString(),
			param0.ToString(),
			param1.ToString(),
			count.ToString()
		}, " : ");
	}
}

/// <summary>
/// A ScriptableObject container, so the table can be either parsed from JSON at run time or
/// supplied as a Unity asset.
/// </summary>
public class AcMasterDataMissionList : ScriptableObject
{
	public List<AcMasterDataMissionRecord> recordList = new List<AcMasterDataMissionRecord>();

	public void Clear()
	{
	}

	/// <summary>
	/// Linear search that returns the first record with a matching id. With duplicate ids, later
	/// rows are never returned. A null or empty list returns null.
	/// </summary>
	public AcMasterDataMissionRecord GetRecordById(int aId)
	{
		if (recordList == null || recordList.Count <= 0)
			return null;

		for (var i = 0; i < recordList.Count; i++)
		{
			if (recordList[i].id == aId)
				return recordList[i];
		}

		return null;
	}

	public void Dump()
	{
		foreach (var mr in recordList)
		{
		}
	}

	/// <summary>
	/// Rebuilds the list with one record per object in the top-level JSON array. Integer columns
	/// are unboxed as Int64, which is how MiniJSON returns whole numbers. A value written with a
	/// fraction or as a string makes that cast throw. Absent keys default to 0, an empty string or
	/// DateTime.MinValue.
	/// </summary>
	public void LoadFromJson(string aJsonTxt)
	{
		// Cleared first so a reload never mixes old and new rows. If parsing fails partway, the
		// rows added before the bad record remain.
		recordList.Clear();

		int readCount = 0;

		// If the text is not a JSON array, the cast gives null and the foreach below throws.
		var list = MiniJSON.Json.Deserialize(aJsonTxt) as IList;

		foreach (IDictionary rec in list)
		{
			readCount++;
			AcMasterDataMissionRecord r = new AcMasterDataMissionRecord();
			// colName is set before each column is read so the catch block can report which column
			// failed.
			string colName = string.Empty;

			try
			{
				colName = "id";
				if (rec.Contains("id"))
				{
					r.id = (int)(Int64)rec[colName];
				}
				else
				{
					r.id = 0;
				}

				colName = "type";
				if (rec.Contains("type"))
				{
					r.type = (int)(Int64)rec[colName];
				}
				else
				{
					r.type = 0;
				}

				colName = "startDay";
				if (rec.Contains("startDay"))
				{
					// DateTime.Parse uses the current culture. ToBinary keeps the parsed
					// DateTimeKind inside the stored long.
					r.start_day = DateTime.Parse((string)rec[colName]).ToBinary();
				}
				else
				{
					r.start_day = System.DateTime.MinValue.ToBinary();
				}

				colName = "endDay";
				if (rec.Contains("endDay"))
				{
					r.end_day = DateTime.Parse((string)rec[colName]).ToBinary();
				}
				else
				{
					r.end_day = System.DateTime.MinValue.ToBinary();
				}

				colName = "rotationDay";
				if (rec.Contains("rotationDay"))
				{
					r.rotation_day = (int)(Int64)rec[colName];
				}
				else
				{
					r.rotation_day = 0;
				}

				colName = "conditionType";
				if (rec.Contains("conditionType"))
				{
					r.condition_type = (int)(Int64)rec[colName];
				}
				else
				{
					r.condition_type = 0;
				}

				colName = "conditionParam";
				if (rec.Contains("conditionParam"))
				{
					r.condition_param = (int)(Int64)rec[colName];
				}
				else
				{
					r.condition_param = 0;
				}

				colName = "missionType";
				if (rec.Contains("missionType"))
				{
					r.mission_type = (int)(Int64)rec[colName];
				}
				else
				{
					r.mission_type = 0;
				}

				colName = "missionSum";
				if (rec.Contains("missionSum"))
				{
					r.mission_sum = (int)(Int64)rec[colName];
				}
				else
				{
					r.mission_sum = 0;
				}

				colName = "title_id";
				if (rec.Contains("title_id"))
				{
					r.title_id = (int)(Int64)rec[colName];
				}
				else
				{
					r.title_id = 0;
				}

				colName = "textTitle";
				if (rec.Contains("textTitle"))
				{
					r.text_title = (string)rec[colName];
				}
				else
				{
					r.text_title = string.Empty;
				}

				colName = "info_id";
				if (rec.Contains("info_id"))
				{
					r.info_id = (int)(Int64)rec[colName];
				}
				else
				{
					r.info_id = 0;
				}

				colName = "textInfo";
				if (rec.Contains("textInfo"))
				{
					r.text_info = (string)rec[colName];
				}
				else
				{
					r.text_info = string.Empty;
				}

				colName = "startBanner";
				if (rec.Contains("startBanner"))
				{
					r.start_banner = (string)rec[colName];
				}
				else
				{
					r.start_banner = string.Empty;
				}

				colName = "finishBanner";
				if (rec.Contains("finishBanner"))
				{
					r.finish_banner = (string)rec[colName];
				}
				else
				{
					r.finish_banner = string.Empty;
				}

				colName = "icon";
				if (rec.Contains("icon"))
				{
					r.icon = (string)rec[colName];
				}
				else
				{
					r.icon = string.Empty;
				}

				colName = "banner";
				if (rec.Contains("banner"))
				{
					r.banner = (int)(Int64)rec[colName];
				}
				else
				{
					r.banner = 0;
				}

				colName = "url";
				if (rec.Contains("url"))
				{
					r.url = (int)(Int64)rec[colName];
				}
				else
				{
					r.url = 0;
				}

				colName = "reward00";
				if (rec.Contains("reward00"))
				{
					r.reward00 = (int)(Int64)rec[colName];
				}
				else
				{
					r.reward00 = 0;
				}

				colName = "limitType";
				if (rec.Contains("limitType"))
				{
					r.limit_type = (int)(Int64)rec[colName];
				}
				else
				{
					r.limit_type = 0;
				}

				colName = "limitParam";
				if (rec.Contains("limitParam"))
				{
					r.limit_param = (int)(Int64)rec[colName];
				}
				else
				{
					r.limit_param = 0;
				}

				colName = "param0";
				if (rec.Contains("param0"))
				{
					r.param0 = (int)(Int64)rec[colName];
				}
				else
				{
					r.param0 = 0;
				}

				colName = "param1";
				if (rec.Contains("param1"))
				{
					r.param1 = (int)(Int64)rec[colName];
				}
				else
				{
					r.param1 = 0;
				}

				colName = "count";
				if (rec.Contains("count"))
				{
					r.count = (int)(Int64)rec[colName];
				}
				else
				{
					r.count = 0;
				}
			}
			catch (Exception ex)
			{
				// Rethrows with the 1-based record number and the column name, followed by the
				// original exception text. For example, a bad date in the third object reports
				// "line:3, column:startDay".
				throw new Exception(string.Format("line:{0}, column:{1}\n{2}", readCount, colName, ex.ToString()));
			}
			recordList.Add(r);
		}
	}
}

/// <summary>
/// Supplies the AcMasterDataBase overrides that name, parse, store and clear the mission table.
/// </summary>
public class AcMasterDataMission : AcMasterDataBase<AcMasterDataMission>
{
	private AcMasterDataMissionList m_masterData = null;

	/// <summary>
	/// When true, _onStart begins StartLoadAsync. When false, another caller must start the load.
	/// </summary>
	[UnityEngine.SerializeField]
	public bool isLoadOnStart = true;

	//	--------------------------- get ---------------------------

	//------ get ------

	public AcMasterDataMissionRecord GetRecordById(int aId)
	{
		// Returns null while IsReady is false, so callers must handle null both before loading
		// finishes and for unknown IDs.
		return !IsReady() ? null : m_masterData.GetRecordById(aId);
	}

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	protected override void _onCompleteLoad(bool aIsSuccess)
	{
		if (!aIsSuccess)
		{
		}
	}

	//	--------------------------- private ---------------------------

	//------ protected ------

	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		// The list is created here on the calling thread, because ScriptableObject.CreateInstance
		// is a Unity API. Only LoadFromJson runs on the thread pool, through SubscribeOn.
		// ObserveOnMainThread brings the notifications back to the main thread.
		m_masterData = UnityEngine.ScriptableObject.CreateInstance<AcMasterDataMissionList>();

		//解析を別スレッドで行う
		return Observable.Create<Unit>(obs =>
		{
			try
			{
				m_masterData.LoadFromJson(aJsonTxt);
			}
			catch (Exception e)
			{
				// A parse failure reaches subscribers as OnError, carrying the record number and
				// column from LoadFromJson.
				obs.OnError(e);
			}

			obs.OnNext(Unit.Default);
			obs.OnCompleted();

			return Disposable.Empty;
		})
		.SubscribeOn(Scheduler.ThreadPool)
		.ObserveOnMainThread();
	}

	public void Dump()
	{
		if (m_masterData != null)
		{
			m_masterData.Dump();
		}
	}

	/// <summary>
	/// Name of the master data resource that the base class loads for this table.
	/// </summary>
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Mission";
	}

	protected override void _clear()
	{
		m_masterData = null;

		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		// Accepts only an AcMasterDataMissionList asset. Any other object yields false and leaves
		// m_masterData null.
		m_masterData = aObj as AcMasterDataMissionList;
		return m_masterData != null;
	}
}
