/*
 * Holds a price master table keyed by gacha id and a battle-rank range. LoadFromJson turns a JSON
 * array into AcMasterDataHeroGachaPriceRecord rows, and the AcMasterDataHeroGachaPrice component
 * owns the resulting AcMasterDataHeroGachaPriceList. That list is filled either by parsing JSON on
 * a pool thread in _parseFromJson or from a ready asset handed to _onDataLoaded, and _clear drops
 * it. GetRecord then picks the first row whose gacha id matches and whose rank range contains the
 * given battle rank.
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
	public class AcMasterDataHeroGachaPriceRecord
	{
		//* data
		public int gacha_id;
		/// <summary>
		/// ge_battle_rank and le_battle_rank are the inclusive lower and upper bounds that
		/// GetRecord tests a battle rank against.
		/// </summary>
		public int ge_battle_rank;
		public int le_battle_rank;
		public int button_name_id;
		public string button_name;
		public int price;
		public int ticket_id;

		//* ctor
		public AcMasterDataHeroGachaPriceRecord() {}
		public void Clear()
		{
		}
		
		public string Plot()
		{
			return LcUtility.AppendStringList(new string[]{
					gacha_id.ToString(), ge_battle_rank.ToString(), le_battle_rank.ToString(), button_name_id.ToString(), button_name, price.ToString(), ticket_id.ToString()}, " : ");
		}
	}
	
	/// <summary>
	/// A ScriptableObject, so the same list type can come from a loaded asset or from
	/// ScriptableObject.CreateInstance followed by LoadFromJson.
	/// </summary>
	public class AcMasterDataHeroGachaPriceList : ScriptableObject
	{
		//* data
		public List<AcMasterDataHeroGachaPriceRecord> recordList = new List<AcMasterDataHeroGachaPriceRecord>();
		
		//* ctor
		public AcMasterDataHeroGachaPriceList() {}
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
			// Clearing first means a reload replaces the rows, but if a later element throws, the
			// rows parsed before it stay in the list.
			recordList.Clear();
			
			int iLine = 0;
			// The text must be a JSON array of objects; if it is not a list, root is null and the
			// foreach throws NullReferenceException.
			var root = Json.Deserialize(aJsonTxt) as IList;
			foreach(IDictionary jsonDic in root)
			{
				// iLine counts array elements from 1, not text lines; together with keyName it
				// locates the failing field in the wrapped exception.
				iLine++;

				var record = new AcMasterDataHeroGachaPriceRecord();
				string keyName = string.Empty;
				try
				{
					keyName = "gachaId";
					if(jsonDic.Contains("gachaId"))
					{
						// MiniJSON yields whole numbers as long, so the value is unboxed as long
						// and then narrowed to int; a string or fractional value throws
						// InvalidCastException here. Each missing key falls back to 0, or to an
						// empty string for buttonName.
						record.gacha_id = (int)(long)jsonDic["gachaId"];
					}
					else
					{
						record.gacha_id = 0;
					}

					keyName = "geBattleRank";
					if(jsonDic.Contains("geBattleRank"))
					{
						record.ge_battle_rank = (int)(long)jsonDic["geBattleRank"];
					}
					else
					{
						record.ge_battle_rank = 0;
					}

					keyName = "leBattleRank";
					if(jsonDic.Contains("leBattleRank"))
					{
						record.le_battle_rank = (int)(long)jsonDic["leBattleRank"];
					}
					else
					{
						record.le_battle_rank = 0;
					}

					keyName = "buttonNameId";
					if(jsonDic.Contains("buttonNameId"))
					{
						record.button_name_id = (int)(long)jsonDic["buttonNameId"];
					}
					else
					{
						record.button_name_id = 0;
					}

					keyName = "buttonName";
					if(jsonDic.Contains("buttonName"))
					{
						record.button_name = (string)jsonDic["buttonName"];
					}
					else
					{
						record.button_name = string.Empty;
					}

					keyName = "price";
					if(jsonDic.Contains("price"))
					{
						record.price = (int)(long)jsonDic["price"];
					}
					else
					{
						record.price = 0;
					}

					keyName = "ticketId";
					if(jsonDic.Contains("ticketId"))
					{
						record.ticket_id = (int)(long)jsonDic["ticketId"];
					}
					else
					{
						record.ticket_id = 0;
					}

				}
				catch (Exception e)
				{
					// Rethrows with the element number and the key being read, keeping the
					// original exception text; the half-filled record is never added.
					throw new Exception( string.Format("line:{0}, column:{1}\n{2}", iLine, keyName, e.ToString()) );
				}
				
				recordList.Add( record );
			}
		}
	}

	public class AcMasterDataHeroGachaPrice : AcMasterDataBase<AcMasterDataHeroGachaPrice>
	{
		//* data
		AcMasterDataHeroGachaPriceList m_masterData = null;
		
		[SerializeField]
		public bool isLoadOnStart = true;

		//* ctor
		public AcMasterDataHeroGachaPrice() {}
		
		//* method
		public AcMasterDataHeroGachaPriceRecord GetRecord(int gacahId, int battleRank)
		{
			// Needs m_masterData set by _parseFromJson or _onDataLoaded. Rows are scanned in list
			// order, so when ranges overlap the earlier row wins; for example, a row with ge 1 and
			// le 10 matches battle ranks 1 through 10 and skips 11. Returns null when nothing
			// matches.
			for(int i=0; i<m_masterData.recordList.Count; i++)
			{
				if(gacahId != m_masterData.recordList[i].gacha_id) continue;
				if(battleRank < m_masterData.recordList[i].ge_battle_rank) continue;
				if(battleRank > m_masterData.recordList[i].le_battle_rank) continue;
				return m_masterData.recordList[i];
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
			// m_masterData points at the new, still empty list as soon as this returns, before the
			// parse has run.
			m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroGachaPriceList>();
			
			// LoadFromJson runs on a pool thread once the observable is subscribed, and
			// ObserveOnMainThread brings the notifications back to Unity's main thread; a parse
			// exception is passed to OnError.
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
			return "MasterData/cps_Param_Hero_Gacha_Price";
		}

		protected override void _clear()
		{
			m_masterData = null;
			base._clear();
		}

		protected override bool _onDataLoaded(UnityEngine.Object aObj)
		{
			// Returns false when the asset is missing or of another type.
			m_masterData = aObj as AcMasterDataHeroGachaPriceList;
			return m_masterData != null;
		}
	}
