/*
 * Defines one dated entry and the list that fills such entries from a JSON array. Dates are stored
 * as DateTime.ToBinary values and restored with FromBinary. LoadFromJson gives absent keys default
 * values and rethrows any failure tagged with the row number and key.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AcMasterDataNiconicoRecord
{
	public int id;
	public int  area;
	public int  language;
	public Int64 start;
	public Int64 end;
	public int  text;
	public string  url;
	public int  priority;

	public void Clear()
	{
	}

	public System.DateTime StartDate
	{
		get
		{
			return DateTime.FromBinary(start);
		}
	}

	public System.DateTime EndDate
	{
		get
		{
			return DateTime.FromBinary(end);
		}
	}

	public bool BetweenDate(ref DateTime dateTime)
	{
		// Start is inclusive and end exclusive: with a range of 10:00 to 12:00, 10:00 matches and
		// 12:00 does not. A missing end is stored as DateTime.MinValue, so such a record never
		// matches.
		return (dateTime.CompareTo(StartDate) >= 0 && dateTime.CompareTo(EndDate) < 0);
	}

	public string Text
	{
		get
		{
			// Zero means no text; any other number is a key into the INFOMATION text group.
			if (text == 0)
			{
				return string.Empty;
			}
			return AcMasterDataText.GetText(TEXT_GROUP_INDEX.INFOMATION, text);
		}
	}

	public string Plot()
	{
		return LcUtility.AppendStringList(
			new string[] {
			id.ToString()
			, area.ToString()
			, language.ToString()
			, start.ToString()
			, end.ToString()
			, text.ToString()
			, url
			, priority.ToString()
			}
			, " : "
		);
	}

}

public class AcMasterDataNiconicoList : ScriptableObject
{
	public List<AcMasterDataNiconicoRecord> recordList = new List<AcMasterDataNiconicoRecord>();

	public void Clear()
	{
	}


	public void Dump()
	{
		foreach (AcMasterDataNiconicoRecord record in recordList)
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// リストクリア
		recordList.Clear();

		var _line = 0;

		// The root must be a JSON array of objects. An element that is not an object fails the
		// foreach cast outside the try, so its error carries no row or key.
		var _result = (IList)MiniJSON.Json.Deserialize(aJsonTxt);
		foreach (IDictionary _source in _result)
		{
			_line++;

			AcMasterDataNiconicoRecord _param = new AcMasterDataNiconicoRecord();

			string _column = string.Empty;
			try
			{
										_column = "id";
					if (_source.Contains("id")){
						// MiniJSON returns whole numbers as Int64, so each value is unboxed as
						// Int64 and narrowed to int. A fractional or quoted value makes the
						// unboxing throw.
						var _value = (int)((Int64)_source["id"]);
						_param.id = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.id = _value;
					}
										_column = "area";
					if (_source.Contains("area")){
						var _value = (int)((Int64)_source["area"]);
						_param.area = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.area = _value;
					}
										_column = "language";
					if (_source.Contains("language")){
						var _value = (int)((Int64)_source["language"]);
						_param.language = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.language = _value;
					}
										_column = "start";
					if (_source.Contains("start")){
						// DateTime.Parse follows the current culture's date format, and ToBinary
						// keeps the DateTimeKind along with the ticks.
						var _value = DateTime.Parse((string)_source["start"]).ToBinary ();
						_param.start = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = DateTime.MinValue.ToBinary ();
						_param.start = _value;
					}
										_column = "end";
					if (_source.Contains("end")){
						var _value = DateTime.Parse((string)_source["end"]).ToBinary ();
						_param.end = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = DateTime.MinValue.ToBinary ();
						_param.end = _value;
					}
										_column = "text";
					if (_source.Contains("text")){
						var _value = (int)((Int64)_source["text"]);
						_param.text = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.text = _value;
					}
										_column = "url";
					if (_source.Contains("url")){
						var _value = (string)_source["url"];
						_param.url = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = string.Empty;
						_param.url = _value;
					}
										_column = "priority";
					if (_source.Contains("priority")){
						var _value = (int)((Int64)_source["priority"]);
						_param.priority = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.priority = _value;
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

				
				
				// The first failing row ends the load, and rows added before it stay in
				// recordList. An example message is "line:2, column:start" followed by the inner
				// exception text.
				throw new Exception(_message);
			}

			// 新規登録(行ごとに BDRecordXXX を new しています)

			recordList.Add(_param);
		}
	}
}
