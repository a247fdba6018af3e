/*
 * Defines one purchasable entry and the list that fills entries from a JSON array. Absent JSON
 * keys default to 0, an empty string or DateTime.MinValue, and dates are stored as ToBinary
 * values. IsOnSale decides on-sale days from the server clock, and Plot joins every field with " :
 * ".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AcMasterDataPurchaseRecord
{
	public int id;
	public string itemId;
	public string id_ios;
	public string id_aos;
	public string id_kos;
	public Int64 start;
	public Int64 end;
	/// <summary>
	/// The day interval used by IsOnSale; 1 means every day from start on.
	/// </summary>
	public int  every;
	public int  count;
	public int  text_name;
	public int  text_info;
	public int  price_type;
	public int  price;
	public int  icon;
	public int  banner;
	public int  url;
	public int  type;
	public int  param1;
	public int  param2;

	public bool IsOnSale()
	{
		// Not on sale before start; after that, only on days whose whole-day count since start
		// divides evenly by every. With every = 3, 7.5 days elapsed truncates to 7, and 7 % 3 = 1,
		// so false; at 6.2 days, 6 % 3 = 0, so true. every must be nonzero, because integer % 0
		// throws DivideByZeroException. end plays no part here.
		var current	= Network.WebSocket.ServerDateTime.Now();
		var avaliable = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(start);
		if (current.CompareTo(avaliable) < 0) return false;
		if ((int)(current - avaliable).TotalDays % every != 0) return false;
		return true;
	}

	public string Banner()
	{
		return (string)(StringBufferTemporary.Sbt.i + "Banner/" + banner);
	}
	
	public void Clear()
	{
	}

	public string Plot()
	{
		// Fields appear in declaration order, with url printed as an integer.
		return LcUtility.AppendStringList(
			new string[] {
			id.ToString()
			, itemId
			, id_ios
			, id_aos
			, id_kos
			, start.ToString()
			, end.ToString()
			, every.ToString()
			, count.ToString()
			, text_name.ToString()
			, text_info.ToString()
			, price_type.ToString()
			, price.ToString()
			, icon.ToString()
			, banner.ToString()
			, url.ToString()
			, type.ToString()
			, param1.ToString()
			, param2.ToString()
			}
			, " : "
		);
	}

}

public class AcMasterDataPurchaseList : ScriptableObject
{
	public List<AcMasterDataPurchaseRecord> recordList = new List<AcMasterDataPurchaseRecord>();

	public void Clear()
	{
	}


	public void Dump()
	{
		foreach (AcMasterDataPurchaseRecord record in recordList)
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// リストクリア
		recordList.Clear();

		var _line = 0;

		// The root must be a JSON array of objects. A non-object element fails the foreach cast
		// outside the try, so its error has no row or key in the message.
		var _result = (IList)MiniJSON.Json.Deserialize(aJsonTxt);
		foreach (IDictionary _source in _result)
		{
			_line++;

			AcMasterDataPurchaseRecord _param = new AcMasterDataPurchaseRecord();

			string _column = string.Empty;
			try
			{
										// _column is set before each key so the catch can report
										// which key failed.
										_column = "id";
					if (_source.Contains("id")){
						// MiniJSON yields whole numbers as Int64, and unboxing needs exactly that
						// type. Narrowing to int wraps in the default unchecked context, so
						// 4294967297 becomes 1.
						var _value = (int)((Int64)_source["id"]);
						_param.id = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.id = _value;
					}
										_column = "itemId";
					if (_source.Contains("itemId")){
						// A JSON null gives a null itemId rather than an empty string, and a
						// number here throws InvalidCastException.
						var _value = (string)_source["itemId"];
						_param.itemId = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = string.Empty;
						_param.itemId = _value;
					}
										// JSON keys are camelCase (idIos) while fields use
										// underscores (id_ios). If either side is renamed, the key
										// no longer matches and the field silently keeps its
										// default.
										_column = "idIos";
					if (_source.Contains("idIos")){
						var _value = (string)_source["idIos"];
						_param.id_ios = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = string.Empty;
						_param.id_ios = _value;
					}
										_column = "idAos";
					if (_source.Contains("idAos")){
						var _value = (string)_source["idAos"];
						_param.id_aos = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = string.Empty;
						_param.id_aos = _value;
					}
										_column = "idKos";
					if (_source.Contains("idKos")){
						var _value = (string)_source["idKos"];
						_param.id_kos = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = string.Empty;
						_param.id_kos = _value;
					}
										_column = "start";
					if (_source.Contains("start")){
						// DateTime.Parse follows the current culture. A missing key stores
						// DateTime.MinValue.ToBinary(), which is what IsOnSale receives as start.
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
										_column = "every";
					if (_source.Contains("every")){
						var _value = (int)((Int64)_source["every"]);
						_param.every = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.every = _value;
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
										_column = "textName";
					if (_source.Contains("textName")){
						var _value = (int)((Int64)_source["textName"]);
						_param.text_name = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.text_name = _value;
					}
										_column = "textInfo";
					if (_source.Contains("textInfo")){
						var _value = (int)((Int64)_source["textInfo"]);
						_param.text_info = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.text_info = _value;
					}
										_column = "priceType";
					if (_source.Contains("priceType")){
						var _value = (int)((Int64)_source["priceType"]);
						_param.price_type = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.price_type = _value;
					}
										_column = "price";
					if (_source.Contains("price")){
						var _value = (int)((Int64)_source["price"]);
						_param.price = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.price = _value;
					}
										_column = "icon";
					if (_source.Contains("icon")){
						var _value = (int)((Int64)_source["icon"]);
						_param.icon = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.icon = _value;
					}
										_column = "banner";
					if (_source.Contains("banner")){
						var _value = (int)((Int64)_source["banner"]);
						_param.banner = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.banner = _value;
					}
										_column = "url";
					if (_source.Contains("url")){
						// url is a number in this table, so a quoted value throws here.
						var _value = (int)((Int64)_source["url"]);
						_param.url = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.url = _value;
					}
										_column = "type";
					if (_source.Contains("type")){
						var _value = (int)((Int64)_source["type"]);
						_param.type = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.type = _value;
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
										_column = "param2";
					if (_source.Contains("param2")){
						var _value = (int)((Int64)_source["param2"]);
						_param.param2 = _value;
					}else{
						// 存在しない(ので初期値を代入する )
						var _value = 0;
						_param.param2 = _value;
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

				
				
				// The first failing row ends the whole load, and rows before it remain in
				// recordList. The message reads like "line:4, column:price" followed by the inner
				// exception text.
				throw new Exception(_message);
			}

			// 新規登録(行ごとに BDRecordXXX を new しています)

			recordList.Add(_param);
		}
	}
}
