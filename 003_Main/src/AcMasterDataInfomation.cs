/*
 * Loads records from a JSON array of objects and serves them by id, or filtered by whether they
 * are active at the current server time. AcMasterDataInfomation gets its list in one of two ways:
 * it adopts a prebuilt list asset through _onDataLoaded, or it builds one in _parseFromJson by
 * running LoadFromJson on the thread pool and then resuming on the main thread. Each record holds
 * integer text keys, which are resolved through AcMasterDataText only when read. Start and end
 * times are stored as DateTime binary longs and decoded into a cache on first access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Network.WebSocket;
using UniRx;

[Serializable]
public class AcMasterDataInfomationRecord
{
	#region constructor

	public AcMasterDataInfomationRecord()
	{
	}

	public void Clear()
	{
	}

	#endregion

	#region member variable

	public int id;
	public int area; //エリア指定
	public int language; //言語
	public Color color;
	public long start; //開始日時
	public long end; //終了日時
	public int every; //何日間隔か
	public int push;
	public int push_start;
	public int push_text;
	public float limit_type; //1以上で新規
	public int for_apple;
	public int auther; //投稿者
	public int message; // メッセージ

	public int url_image; //バナー画像URL
	public int link_type; //リンク　0:外部ブラウザ　2:Infomation　4:公式twitter　5:特別ログインボーナス画面　6:ゲーム内ツイート画面
	public int url_link; //連携先URL
	public float priority;
	#endregion

	/// <summary>
	/// Caches for StartDate and EndDate, filled on first read; later changes to start or end are
	/// not picked up after that.
	/// </summary>
	private DateTime? _start;
	private DateTime? _end;

	/// <summary>
	/// A key of 0 means no text; any other value is looked up in the INFOMATION text group.
	/// </summary>
	public string Auther => auther == 0 ? string.Empty : AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, auther);

	public string Message => this.message == 0 ? string.Empty : AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, this.message);

	public string ImagePath
	{
		get
		{
			// Returns "Banner/" joined with the text resolved for url_image, or empty when
			// url_image is 0.
			if (url_image == 0)
				return string.Empty;
			else
				return (string)(StringBufferTemporary.Sbt.i + "Banner/" + AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, url_image));
		}
	}

	public string WebImagePath => url_image == 0 ? string.Empty : Main.MainUtility.GetInfomationBannerUrl(TEXT_GROUP_INDEX.INFOMATION, url_image);

	/// <summary>
	/// A plain cast with no range check, so values that MASTER_INFOMATION_ID does not define pass
	/// through unchanged.
	/// </summary>
	public MASTER_INFOMATION_ID LinkType => (MASTER_INFOMATION_ID)link_type;

	public string URL => this.url_link == 0 ? string.Empty : AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, this.url_link);

	public DateTime StartDate
	{
		get
		{
			if (!_start.HasValue)
			{
				// FromBinary reverses the ToBinary encoding that LoadFromJson stores, so the
				// DateTimeKind is kept.
				_start = DateTime.FromBinary(start);
			}

			return _start.Value;
		}
	}

	public DateTime EndDate
	{
		get
		{
			if (!_end.HasValue)
			{
				_end = DateTime.FromBinary(end);
			}

			return _end.Value;
		}
	}

	/// <summary>
	/// The window is half-open, from StartDate inclusive to EndDate exclusive. An every of 0 or 1
	/// means every day. Other values keep only dates whose whole-day offset from StartDate is a
	/// multiple of every. For example, with every=3 and a 10:00 start, 11:00 three days later gives
	/// 3.04 days, truncated to 3, so true; two days later gives 2, so false.
	/// </summary>
	public bool BetweenDate(ref DateTime dateTime)
	{
		bool result = dateTime.CompareTo(StartDate) >= 0 && dateTime.CompareTo(EndDate) < 0;
		if (result && every != 0 && every != 1)
		{
			return (int)(dateTime - StartDate).TotalDays % every == 0;
		}

		return result;
	}

	/// <summary>
	/// Joins the raw fields in declaration order with " : ". Color uses Unity's Color.ToString.
	/// </summary>
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[] {
			id.ToString(),
			area.ToString(),
			language.ToString(),
			color.ToString(),
			start.ToString(),
			end.ToString(),
			every.ToString(),
			push.ToString(),
			push_start.ToString(),
			push_text.ToString(),
			limit_type.ToString(),
			for_apple.ToString(),
			auther.ToString(),
			message.ToString(),
			url_image.ToString(),
			link_type.ToString(),
			url_link.ToString(),
			priority.ToString()
		}, " : ");
	}
}

/// <summary>
/// Being a ScriptableObject lets this list be loaded as an asset or created and filled from JSON.
/// </summary>
public class AcMasterDataInfomationList : ScriptableObject
{
	public List<AcMasterDataInfomationRecord> recordList = new List<AcMasterDataInfomationRecord>();

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (var mr in recordList)
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// Clearing first makes a reload replace the records instead of appending to them.
		recordList.Clear();

		int readCount = 0;

		// The text must be a JSON array of objects; otherwise the as-cast yields null and the loop
		// throws.
		var list = MiniJSON.Json.Deserialize(aJsonTxt) as IList;

		foreach (IDictionary rec in list)
		{
			readCount++;
			AcMasterDataInfomationRecord r = new AcMasterDataInfomationRecord();
			// colName tracks the field being read so the wrapped exception can name it.
			string colName = string.Empty;

			try
			{
				colName = "id";
				if (rec.Contains("id"))
				{
					// MiniJSON boxes integers as Int64, so the value is unboxed as Int64 before
					// narrowing. A decimal value would throw InvalidCastException here.
					r.id = (int)(Int64)rec[colName];
				}
				else
				{
					r.id = 0;
				}

				colName = "area";
				if (rec.Contains("area"))
				{
					r.area = (int)(Int64)rec[colName];
				}
				else
				{
					r.area = 0;
				}

				colName = "language";
				if (rec.Contains("language"))
				{
					r.language = (int)(Int64)rec[colName];
				}
				else
				{
					r.language = 0;
				}

				colName = "color";
				if (rec.Contains("color"))
				{
					// The value is packed ARGB. For example, 0x80FF0000 gives a=128/255≈0.50, r=1,
					// g=0, b=0.
					var color = (Int64)rec[colName];
					r.color = new Color()
					{
						a = ((color & 0xFF000000) >> 24) / 255f,
						r = ((color & 0x00FF0000) >> 16) / 255f,
						g = ((color & 0x0000FF00) >> 8) / 255f,
						b = (color & 0x000000FF) / 255f,
					};
				}
				else
				{
					// A missing color falls back to opaque black.
					r.color = Color.black;
				}

				colName = "start";
				if (rec.Contains("start"))
				{
					// DateTime.Parse uses the current culture; the result is stored as a ToBinary
					// long.
					r.start = DateTime.Parse((string)rec[colName]).ToBinary();
				}
				else
				{
					r.start = System.DateTime.MinValue.ToBinary();
				}

				colName = "end";
				if (rec.Contains("end"))
				{
					r.end = DateTime.Parse((string)rec[colName]).ToBinary();
				}
				else
				{
					// With end left at MinValue, no date compares below it, so BetweenDate is
					// false for such a record.
					r.end = System.DateTime.MinValue.ToBinary();
				}

				colName = "every";
				if (rec.Contains("every"))
				{
					r.every = (int)(Int64)rec[colName];
				}
				else
				{
					r.every = 0;
				}

				colName = "push";
				if (rec.Contains("push"))
				{
					r.push = (int)(Int64)rec[colName];
				}
				else
				{
					r.push = 0;
				}

				// JSON keys are camelCase and map onto the snake_case fields.
				colName = "pushStart";
				if (rec.Contains("pushStart"))
				{
					r.push_start = (int)(Int64)rec[colName];
				}
				else
				{
					r.push_start = 0;
				}

				colName = "pushText";
				if (rec.Contains("pushText"))
				{
					r.push_text = (int)(Int64)rec[colName];
				}
				else
				{
					r.push_text = 0;
				}

				colName = "limitType";
				if (rec.Contains("limitType"))
				{
					// MiniJSON returns a bare 1 as Int64 and a number with a decimal point as
					// double, and both are accepted.
					r.limit_type = Convert.ToSingle(rec[colName]);
				}
				else
				{
					r.limit_type = 0f;
				}

				colName = "forApple";
				if (rec.Contains("forApple"))
				{
					r.for_apple = (int)(Int64)rec[colName];
				}
				else
				{
					r.for_apple = 0;
				}

				colName = "auther";
				if (rec.Contains("auther"))
				{
					r.auther = (int)(Int64)rec[colName];
				}
				else
				{
					r.auther = 0;
				}

				colName = "message";
				if (rec.Contains("message"))
				{
					r.message = (int)(Int64)rec[colName];
				}
				else
				{
					r.message = 0;
				}

				colName = "urlImage";
				if (rec.Contains("urlImage"))
				{
					r.url_image = (int)(Int64)rec[colName];
				}
				else
				{
					r.url_image = 0;
				}

				colName = "linkType";
				if (rec.Contains("linkType"))
				{
					r.link_type = (int)(Int64)rec[colName];
				}
				else
				{
					r.link_type = 0;
				}

				colName = "urlLink";
				if (rec.Contains("urlLink"))
				{
					r.url_link = (int)(Int64)rec[colName];
				}
				else
				{
					r.url_link = 0;
				}

				colName = "priority";
				if (rec.Contains("priority"))
				{
					// Convert.ToSingle accepts either integer or decimal JSON numbers here.
					r.priority = Convert.ToSingle(rec[colName]);
				}
				else
				{
					r.priority = 0f;
				}
			}
			catch (Exception ex)
			{
				// readCount is the 1-based position of the record in the array; the inner
				// exception text is appended.
				throw new Exception(string.Format("line:{0}, column:{1}\n{2}", readCount, colName, ex.ToString()));
			}
			// A record is added only after all its fields have parsed.
			recordList.Add(r);
		}
	}
}

public class AcMasterDataInfomation : AcMasterDataBase<AcMasterDataInfomation>
{
	/// <summary>
	/// Null until loaded or parsed; the getters then return null or an empty list.
	/// </summary>
	private AcMasterDataInfomationList m_masterData = null;

	[UnityEngine.SerializeField]
	public bool isLoadOnStart = true;

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	//	--------------------------- get ---------------------------

	//------ get ------

	public AcMasterDataInfomationRecord GetRecordById(int id)
	{
		if (m_masterData == null)
			return null;

		// Returns the first match in file order, or null if there is none.
		return m_masterData.recordList.FirstOrDefault(i => i.id == id);
	}

	public List<AcMasterDataInfomationRecord> GetVisibleList()
	{
		if (m_masterData == null)
			return new List<AcMasterDataInfomationRecord>();

		// The server time is read once, so every record is judged against the same instant.
		DateTime timelimit = ServerDateTime.Now();

		return m_masterData.recordList.Where(i => i.BetweenDate(ref timelimit)).ToList();
	}

	//	--------------------------- private ---------------------------

	//------ protected ------

	protected override UniRx.IObservable<UniRx.Unit> _parseFromJson(string aJsonTxt)
	{
		// Created here on the calling thread; only LoadFromJson runs on the thread pool.
		// m_masterData is assigned before parsing completes, so reads in the meantime see an empty
		// or partly filled list.
		m_masterData = UnityEngine.ScriptableObject.CreateInstance<AcMasterDataInfomationList>();

		//解析を別スレッドで行う
		return UniRx.Observable.Create<UniRx.Unit>(obs =>
		{
			try
			{
				m_masterData.LoadFromJson(aJsonTxt);
			}
			catch (Exception e)
			{
				// Passes the row number and column message from LoadFromJson to subscribers.
				obs.OnError(e);
			}
			obs.OnNext(UniRx.Unit.Default);
			obs.OnCompleted();

			return UniRx.Disposable.Empty;
		}).SubscribeOn(UniRx.Scheduler.ThreadPool).ObserveOnMainThread();
	}

	public void Dump()
	{
		if (m_masterData != null)
		{
			m_masterData.Dump();
		}
	}

	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Infomation";
	}

	protected override void _clear()
	{
		// After this, lookups return null and GetVisibleList returns an empty list until data is
		// loaded again.
		m_masterData = null;

		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		// Adopts a prebuilt list asset, and reports failure when the object is of another type.
		m_masterData = aObj as AcMasterDataInfomationList;
		return m_masterData != null;
	}
}
