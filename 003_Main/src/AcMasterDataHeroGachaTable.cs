/*
 * Holds a gacha table master in which each row ties a gacha id and a pattern number to display
 * ids, an information text, a sheet id and an end date. LoadFromJson turns a JSON array into
 * AcMasterDataHeroGachaTableRecord rows. The AcMasterDataHeroGachaTable component owns the
 * resulting list, filled either by parsing on a pool thread in _parseFromJson or from an asset
 * given to _onDataLoaded. FindPattern picks the pattern of the first row for a gacha whose end
 * date has not passed by server time, and GetRecordByKey fetches the row for a gacha and pattern.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Network;
using UniRx;

	//*----------------------------------------------------------------------------*
	//* classs
	//*----------------------------------------------------------------------------*
	[System.Serializable]
	public class AcMasterDataHeroGachaTableRecord
	{
		//* data
		public int gacha_id;
		public int pattern;
		public int image;
		public int txt_info;
		public int information_id;
		public string information;
		public int sheet_id;
		/// <summary>
		/// end_date keeps the value of DateTime.ToBinary, as written by LoadFromJson.
		/// </summary>
		public long end_date;

		//* ctor
		public AcMasterDataHeroGachaTableRecord() {}
		public void Clear()
		{
		}
		
		public string Plot()
		{
			return LcUtility.AppendStringList(new string[]{
					gacha_id.ToString(), pattern.ToString(), image.ToString(), txt_info.ToString(), information_id.ToString(), information, sheet_id.ToString(), end_date.ToString()}, " : ");
		}
	}
	
	public class AcMasterDataHeroGachaTableList : ScriptableObject
	{
		//* data
		public List<AcMasterDataHeroGachaTableRecord> recordList = new List<AcMasterDataHeroGachaTableRecord>();
		
		//* ctor
		public AcMasterDataHeroGachaTableList() {}
		public void Clear()
		{
		}
		
		//* method
		public void Dump()
		{
			foreach(var record in recordList)
			{
			}
		}
		
		public void LoadFromJson(string aJsonTxt)
		{
			// A reload replaces the rows; an exception leaves the rows parsed before it in place.
			recordList.Clear();
			
			int iLine = 0;
			// Expects a JSON array of objects; anything else leaves root null, and the foreach
			// then throws.
			var root = Json.Deserialize(aJsonTxt) as IList;
			foreach(IDictionary jsonDic in root)
			{
				iLine++;

				var record = new AcMasterDataHeroGachaTableRecord();
				string keyName = string.Empty;
				try
				{
					keyName = "gachaId";
					if(jsonDic.Contains("gachaId"))
					{
						// MiniJSON returns whole numbers as long, hence the double cast. Missing
						// keys give 0, or an empty string for information.
						record.gacha_id = (int)(long)jsonDic["gachaId"];
					}
					else
					{
						record.gacha_id = 0;
					}

					keyName = "pattern";
					if(jsonDic.Contains("pattern"))
					{
						record.pattern = (int)(long)jsonDic["pattern"];
					}
					else
					{
						record.pattern = 0;
					}

					keyName = "image";
					if(jsonDic.Contains("image"))
					{
						record.image = (int)(long)jsonDic["image"];
					}
					else
					{
						record.image = 0;
					}

					keyName = "txtInfo";
					if(jsonDic.Contains("txtInfo"))
					{
						record.txt_info = (int)(long)jsonDic["txtInfo"];
					}
					else
					{
						record.txt_info = 0;
					}

					keyName = "informationId";
					if(jsonDic.Contains("informationId"))
					{
						record.information_id = (int)(long)jsonDic["informationId"];
					}
					else
					{
						record.information_id = 0;
					}

					keyName = "information";
					if(jsonDic.Contains("information"))
					{
						record.information = (string)jsonDic["information"];
					}
					else
					{
						record.information = string.Empty;
					}

					keyName = "sheetId";
					if(jsonDic.Contains("sheetId"))
					{
						record.sheet_id = (int)(long)jsonDic["sheetId"];
					}
					else
					{
						record.sheet_id = 0;
					}

					keyName = "endDate";
					if(jsonDic.Contains("endDate"))
					{
						// endDate must be a string that DateTime.Parse accepts. The parsed value
						// is stored in its ToBinary form, and a missing key stores
						// DateTime.MinValue in the same form. A parse failure is wrapped below
						// with this key name.
						record.end_date = DateTime.Parse((string)jsonDic["endDate"]).ToBinary();
					}
					else
					{
						record.end_date = DateTime.MinValue.ToBinary();
					}

				}
				catch (Exception e)
				{
					// Reports the 1-based array element and the key being read; the partly filled
					// record is not added.
					throw new Exception( string.Format("line:{0}, column:{1}\n{2}", iLine, keyName, e.ToString()) );
				}
				
				recordList.Add( record );
			}
		}
	}

	public class AcMasterDataHeroGachaTable : AcMasterDataBase<AcMasterDataHeroGachaTable>
	{
		//* data
		AcMasterDataHeroGachaTableList m_masterData = null;
		
		[SerializeField]
		public bool isLoadOnStart = true;

		//* ctor
		public AcMasterDataHeroGachaTable() {}
		
		//* method
		public int FindPattern(int gachaId)
		{
			// Requires a loaded m_masterData. Rows are scanned in list order, and the first row
			// for gachaId whose end date is at or after the current server time supplies the
			// pattern. Expired rows are skipped and earlier rows win. Returns 0 when every
			// matching row has expired or none exists.
			DateTime nowDateTime = Network.WebSocket.ServerDateTime.Now();
			var pattern = 0;
			foreach(var record in m_masterData.recordList)
			{
				if(record.gacha_id != gachaId) continue;
				// end_date is converted with ServerDateTime.FromUnixTimeTicks before the
				// comparison.
				DateTime endDate = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(record.end_date);
				// CompareTo <= 0 means now is not later than endDate, so a row ending exactly now
				// still counts.
				if(nowDateTime.CompareTo(endDate) <= 0)
				{
					pattern = record.pattern;
					break;
				}
			}
			return pattern;
		}

		public AcMasterDataHeroGachaTableRecord GetRecordByKey(int gachaId, int pattern)
		{
			// Returns the first row with both keys equal, or null; a pattern of 0 from FindPattern
			// matches only rows whose pattern is 0.
			foreach(var record in m_masterData.recordList)
			{
				if(record.gacha_id == gachaId &&
					record.pattern == pattern)
				{
					return record;
				}
			}
			return null;
		}

		//* override
		protected override void _onStart()
		{
			if(isLoadOnStart)
			{
				StartLoadAsync();
			}
		}
		
		protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
		{
			// m_masterData points at the new, empty list as soon as this returns, before the parse
			// has run.
			m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroGachaTableList>();
			
			// Parsing runs on a pool thread once subscribed, results come back on the main thread,
			// and a parse exception goes to OnError.
			return Observable
				.Create<Unit>( (UniRx.IObserver<Unit> obs) => 
							   {
								   try
								   {
									   m_masterData.LoadFromJson(aJsonTxt);
								   }
								   catch(Exception e)
								   {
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
			if(m_masterData != null)
			{
				m_masterData.Dump();
			}
		}
		
		protected override string _getMasterDataName()
		{
			return "MasterData/cps_Param_Hero_Gacha_Table";
		}

		protected override void _clear()
		{
			m_masterData = null;
			base._clear();
		}

		protected override bool _onDataLoaded(UnityEngine.Object aObj)
		{
			// Returns false when the asset is missing or of another type.
			m_masterData = aObj as AcMasterDataHeroGachaTableList;
			return m_masterData != null;
		}
	}
