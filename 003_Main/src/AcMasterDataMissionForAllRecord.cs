using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Network.WebSocket;
using UniRx;
using System.Linq;

[Serializable]
public class AcMasterDataMissionForAllRecord
{
	public AcMasterDataMissionForAllRecord()
	{
	}

	public void Clear()
	{
	}

	public int id;
	public int type;
	public long start_day;
	public long end_day;
	public int mission_type;
	public int title_id;
	public string text_title;
	public int info_id;
	public string text_info;
	public string icon;
	public int banner;  //バナー画像
	public int url;  //リンク先URL
	public int reward00; //SMOpenRewardから取ってくる
	public int param0; //100000/user lv		200000/gacha回数		300000/quest回数	400000	500000	600000	/マニュアルid		99999
	public int param1; //足すか足さないか
	public int count;

	/// <summary>
	/// %param becomes param0, and %hero and %card become the name of the hero or card with id
	/// param1. Every occurrence is replaced, and a placeholder whose record is not found stays in
	/// the text.
	/// </summary>
	public string GetInfoText()
	{
		// An empty info text returns an empty string without any lookups.
		if (string.IsNullOrEmpty(AcMasterDataMissionForAllRecord_Extensions.text_info(this)))
			return string.Empty;

		string infoText = AcMasterDataMissionForAllRecord_Extensions.text_info(this);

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

		return infoText;
	}

	public int GetRewardId()
	{
		return reward00;
	}

	/// <summary>
	/// Only the end of the period is shown; start_day is not used here.
	/// </summary>
	public string TimeLimit()
	{
		var endDateTime = ServerDateTime.FromUnixTimeTicks(end_day);
		return ServerDateTime.DateFormat(endDateTime);
	}

	public MASTER_MISSION_ID Type => (MASTER_MISSION_ID)type;

	public string PathBanner
	{
		get
		{
			// A banner of 0 means no banner. Otherwise the path is "Banner/" followed by the
			// INFOMATION text with that id.
			return (banner == 0) ? String.Empty : (string)(StringBufferTemporary.Sbt.i + "Banner/" + AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, banner));
		}
	}
	public string PathWebBanner => banner == 0
		? string.Empty
		: Main.MainUtility.GetInfomationBannerUrl(TEXT_GROUP_INDEX.INFOMATION, banner);

	public string URL
	{
		get
		{
			return (url == 0) ? String.Empty : AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, url);
		}
	}

	public bool IsShowCount
	{
		get
		{
			// A count of zero hides the count.
			return count != 0;
		}
	}

	public string Plot()
	{
		return LcUtility.AppendStringList(new string[] {
			id.ToString(),
			type.ToString(),
			start_day.ToString(),
			end_day.ToString(),
			mission_type.ToString(),
			title_id.ToString(),
			text_title,
			info_id.ToString(),
			text_info,
			icon,
			banner.ToString(),
			url.ToString(),
			reward00.ToString(),
			param0.ToString(),
			param1.ToString(),
			count.ToString()
		}, " : ");
	}
}

public class AcMasterDataMissionForAllList : ScriptableObject
{
	public List<AcMasterDataMissionForAllRecord> recordList = new List<AcMasterDataMissionForAllRecord>();

	public void Clear()
	{
	}

	/// <summary>
	/// This is a linear scan in which the first matching id wins. It returns null on an empty list
	/// or when no id matches.
	/// </summary>
	public AcMasterDataMissionForAllRecord GetRecordById(int aId)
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
	/// Each array element becomes one record, and absent keys get 0, an empty string or
	/// DateTime.MinValue. A failure is rethrown with the 1-based element index as "line" and the
	/// key name as "column".
	/// </summary>
	public void LoadFromJson(string aJsonTxt)
	{
		recordList.Clear();

		int readCount = 0;

		// If the text is not a JSON array, list is null and the foreach throws.
		var list = MiniJSON.Json.Deserialize(aJsonTxt) as IList;

		foreach (IDictionary rec in list)
		{
			readCount++;
			AcMasterDataMissionForAllRecord r = new AcMasterDataMissionForAllRecord();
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
					// The date is parsed with the current culture and stored as a ToBinary long.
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

				colName = "missionType";
				if (rec.Contains("missionType"))
				{
					// MiniJSON gives whole numbers as Int64, so a value with a decimal point fails
					// this unboxing.
					r.mission_type = (int)(Int64)rec[colName];
				}
				else
				{
					r.mission_type = 0;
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
				throw new Exception(string.Format("line:{0}, column:{1}\n{2}", readCount, colName, ex.ToString()));
			}
			recordList.Add(r);
		}
	}
}
