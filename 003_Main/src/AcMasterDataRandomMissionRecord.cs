/*
 * Defines one random-mission entry and the list that fills entries from a JSON array. GetInfoText
 * expands placeholders in text obtained from AcMasterDataRandomMissionRecord_Extensions.text_info,
 * using param0, hero data or card data. Term gives a one-day window aligned to the mission's start
 * time. Absent JSON keys default to 0, an empty string or DateTime.MinValue, and dates are stored
 * as ToBinary values.
 */
using UnityEngine;
using System;
using UniRx;

[System.Serializable]
public class AcMasterDataRandomMissionRecord
{
	public int id;
	public Int64 start_day;
	public Int64 end_day;
	public int  mission_type;
	public int  title_id;
	public int  info_id;
	public string text_title;
	public string text_info;
	public int  reward00;
	public int  param0;
	public int  param1;
	public int  count;

	public void Clear()
	{
	}

	public string GetInfoText()
	{
		// Null or empty text returns string.Empty before any placeholder work.
		if (string.IsNullOrEmpty(AcMasterDataRandomMissionRecord_Extensions.text_info(this)) == true)
		{
			return string.Empty;
		}

		string infoText = AcMasterDataRandomMissionRecord_Extensions.text_info(this);

		// Replace swaps every occurrence: "Clear %param stages" with param0 = 5 becomes "Clear 5
		// stages".
		if (infoText.Contains("%param") == true)
		{
			infoText = infoText.Replace("%param", param0.ToString());
		}

		// Both %hero and %card look up param1. When the lookup gives null, the placeholder is left
		// in the text.
		if (infoText.Contains("%hero") == true)
		{
			AcMasterDataHeroRecord heroRecord = AcMasterDataHero.GetById(param1);
			if (heroRecord != null)
			{
				infoText = infoText.Replace("%hero", heroRecord.Name);
			}
		}

		if (infoText.Contains("%card") == true)
		{
			AcMasterDataCardRecord cardRecord = Singleton<AcMasterDataCard>.Instance.GetRecordById(param1);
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

	public UniRx.Tuple<DateTime, DateTime> Term(int aAcceptDate)
	{
		var startTime = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(start_day);
		// TimeSpan.Days drops the fraction, so the window starts on the latest whole-day step from
		// start. Example: start at day 1 09:00 and now at day 4 15:00 gives 3 days, so the window
		// runs from day 4 09:00 to day 5 09:00. Before start, Days is zero or negative, so the
		// window begins at or before start.
		var whatDay = Network.WebSocket.ServerDateTime.Now() - startTime;
		var periodStart = startTime.AddDays((int)whatDay.Days);
		var periodEnd = periodStart.AddDays(1);
		return new UniRx.Tuple<DateTime, DateTime>(periodStart, periodEnd);
	}

	/// <summary>
	/// This is a fixed value; mission_type does not affect it.
	/// </summary>
	public MASTER_MISSION_ID Type { get { return MASTER_MISSION_ID.LIMIT_TYPE_HOUR; } }
	/// <summary>
	/// Any nonzero count, negative values included, shows the count.
	/// </summary>
	public bool IsShowCount { get { return (count != 0); } }

	public string Plot()
	{
		// This order puts text_title right after title_id and info_id before text_info, unlike the
		// declaration order.
		return LcUtility.AppendStringList(
			new string[] {
			id.ToString()
			, start_day.ToString()
			, end_day.ToString()
			, mission_type.ToString()
			, title_id.ToString()
			, text_title
			, info_id.ToString()
			, text_info
			, reward00.ToString()
			, param0.ToString()
			, param1.ToString()
			, count.ToString()
			}
			, " : "
		);
	}

}

public class AcMasterDataRandomMissionList : ScriptableObject
{
	public System.Collections.Generic.List<AcMasterDataRandomMissionRecord> recordList = new System.Collections.Generic.List<AcMasterDataRandomMissionRecord>();

	public void Clear()
	{
	}


	public void Dump()
	{
		foreach (AcMasterDataRandomMissionRecord record in recordList)
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// リストクリア
		recordList.Clear();

		var _line = 0;

		// The root must be a JSON array of objects. A non-object element fails the foreach cast
		// outside the try, so its error carries no row or key.
		var _result = (System.Collections.IList)MiniJSON.Json.Deserialize(aJsonTxt);
		foreach (System.Collections.IDictionary _source in _result)
		{
			_line++;

			AcMasterDataRandomMissionRecord _param = new AcMasterDataRandomMissionRecord();

			string _column = string.Empty;
			try
			{
										// Keys must match exactly, and they mix styles: title_id
										// and info_id use underscores while startDay, missionType
										// and textTitle are camelCase. A mismatch silently leaves
										// the default.
										_column = "id";
					if (_source.Contains("id")){
						var _value = (int)((Int64)_source["id"]);
						_param.id = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.id = _value;
					}
										_column = "startDay";
					if (_source.Contains("startDay")){
						// DateTime.Parse follows the current culture, and the result is stored
						// with ToBinary.
						var _value = DateTime.Parse((string)_source["startDay"]).ToBinary ();
						_param.start_day = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = DateTime.MinValue.ToBinary ();
						_param.start_day = _value;
					}
										_column = "endDay";
					if (_source.Contains("endDay")){
						var _value = DateTime.Parse((string)_source["endDay"]).ToBinary ();
						_param.end_day = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = DateTime.MinValue.ToBinary ();
						_param.end_day = _value;
					}
										_column = "missionType";
					if (_source.Contains("missionType")){
						var _value = (int)((Int64)_source["missionType"]);
						_param.mission_type = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.mission_type = _value;
					}
										_column = "title_id";
					if (_source.Contains("title_id")){
						var _value = (int)((Int64)_source["title_id"]);
						_param.title_id = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.title_id = _value;
					}
										_column = "textTitle";
					if (_source.Contains("textTitle")){
						var _value = (string)_source["textTitle"];
						_param.text_title = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = string.Empty;
						_param.text_title = _value;
					}
										_column = "info_id";
					if (_source.Contains("info_id")){
						var _value = (int)((Int64)_source["info_id"]);
						_param.info_id = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.info_id = _value;
					}
										_column = "textInfo";
					if (_source.Contains("textInfo")){
						var _value = (string)_source["textInfo"];
						_param.text_info = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = string.Empty;
						_param.text_info = _value;
					}
										_column = "reward00";
					if (_source.Contains("reward00")){
						var _value = (int)((Int64)_source["reward00"]);
						_param.reward00 = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.reward00 = _value;
					}
										_column = "param0";
					if (_source.Contains("param0")){
						var _value = (int)((Int64)_source["param0"]);
						_param.param0 = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.param0 = _value;
					}
										_column = "param1";
					if (_source.Contains("param1")){
						var _value = (int)((Int64)_source["param1"]);
						_param.param1 = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.param1 = _value;
					}
										_column = "count";
					if (_source.Contains("count")){
						var _value = (int)((Int64)_source["count"]);
						_param.count = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.count = _value;
					}

			}
			catch (Exception e)
			{
				var _message = string.Format(
					"line:{0}, column:{1}\n{2}"
					, _line
					, _column
					, e.ToString()
				);

				
				
				// The first failing row ends the load, and rows before it stay in recordList. The
				// message names the row count and the key being read.
				throw new Exception(_message);
			}

			// 新規登録(行ごとに BDRecordXXX を new しています)

			recordList.Add(_param);
		}
	}
}
