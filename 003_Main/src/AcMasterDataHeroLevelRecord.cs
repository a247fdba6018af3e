/*
 * Holds hero level ratio rows. Each record has an id and fifty values for the odd levels 1 through
 * 99, and the list parses them from JSON and looks them up by id or index. ToLevelList copies a
 * record's fifty fields into a private list in level order. GetRatioByLevel reads that list,
 * returning the stored value for an odd level and the mean of its two neighbours for an even one.
 * The list must therefore run ToLevelList on every record after loading and before any ratio
 * lookup; AcMasterDataHeroLevel does this in _onCompleteLoad.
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
	public class AcMasterDataHeroLevelRecord
	{
		//* data
		List<float> m_levelList;
		public int id;
		/// <summary>
		/// lv1 to lv99 hold values for odd levels only, fifty fields in all; even levels are
		/// interpolated in GetRatioByLevel.
		/// </summary>
		public float lv1;
		public float lv3;
		public float lv5;
		public float lv7;
		public float lv9;
		public float lv11;
		public float lv13;
		public float lv15;
		public float lv17;
		public float lv19;
		public float lv21;
		public float lv23;
		public float lv25;
		public float lv27;
		public float lv29;
		public float lv31;
		public float lv33;
		public float lv35;
		public float lv37;
		public float lv39;
		public float lv41;
		public float lv43;
		public float lv45;
		public float lv47;
		public float lv49;
		public float lv51;
		public float lv53;
		public float lv55;
		public float lv57;
		public float lv59;
		public float lv61;
		public float lv63;
		public float lv65;
		public float lv67;
		public float lv69;
		public float lv71;
		public float lv73;
		public float lv75;
		public float lv77;
		public float lv79;
		public float lv81;
		public float lv83;
		public float lv85;
		public float lv87;
		public float lv89;
		public float lv91;
		public float lv93;
		public float lv95;
		public float lv97;
		public float lv99;

		//* ctor
		public AcMasterDataHeroLevelRecord() {}
		public void Clear()
		{
		}
		
		/// <summary>
		/// m_levelList is private and lacks SerializeField, so Unity does not save it with the
		/// asset, and it stays null until this runs. An existing list is cleared and refilled, so
		/// calling again rebuilds it from the current fields rather than appending.
		/// </summary>
		public void ToLevelList()
		{
			if(m_levelList == null)
			{
				m_levelList = new List<float>();
			}
			m_levelList.Clear();
			
			// The order matters: index k holds level 2k+1, so index 0 is lv1 and index 49 is lv99,
			// which GetRatioByLevel relies on.
			m_levelList.Add(lv1);
			m_levelList.Add(lv3);
			m_levelList.Add(lv5);
			m_levelList.Add(lv7);
			m_levelList.Add(lv9);
			m_levelList.Add(lv11);
			m_levelList.Add(lv13);
			m_levelList.Add(lv15);
			m_levelList.Add(lv17);
			m_levelList.Add(lv19);
			m_levelList.Add(lv21);
			m_levelList.Add(lv23);
			m_levelList.Add(lv25);
			m_levelList.Add(lv27);
			m_levelList.Add(lv29);
			m_levelList.Add(lv31);
			m_levelList.Add(lv33);
			m_levelList.Add(lv35);
			m_levelList.Add(lv37);
			m_levelList.Add(lv39);
			m_levelList.Add(lv41);
			m_levelList.Add(lv43);
			m_levelList.Add(lv45);
			m_levelList.Add(lv47);
			m_levelList.Add(lv49);
			m_levelList.Add(lv51);
			m_levelList.Add(lv53);
			m_levelList.Add(lv55);
			m_levelList.Add(lv57);
			m_levelList.Add(lv59);
			m_levelList.Add(lv61);
			m_levelList.Add(lv63);
			m_levelList.Add(lv65);
			m_levelList.Add(lv67);
			m_levelList.Add(lv69);
			m_levelList.Add(lv71);
			m_levelList.Add(lv73);
			m_levelList.Add(lv75);
			m_levelList.Add(lv77);
			m_levelList.Add(lv79);
			m_levelList.Add(lv81);
			m_levelList.Add(lv83);
			m_levelList.Add(lv85);
			m_levelList.Add(lv87);
			m_levelList.Add(lv89);
			m_levelList.Add(lv91);
			m_levelList.Add(lv93);
			m_levelList.Add(lv95);
			m_levelList.Add(lv97);
			m_levelList.Add(lv99);
		}
		
		/// <summary>
		/// Throws if ToLevelList has not run, since m_levelList is still null then.
		/// </summary>
		public float GetRatioByLevel(int aLevel)
		{
			// The level first goes through AcGameDefine.GetLevelClamped; the odd/even test further
			// down reads aLevel as passed in.
			int level = AcGameDefine.GetLevelClamped(aLevel);
			// Maps a level to a 1-based slot. With integer division, (level+1)/2 sends both 3 and
			// 4 to 2, and the clamp keeps the slot within 1 to 50, the list size.
			int index = Mathf.Clamp((level+1)/2, 1, 50);
			// index-1 is the entry for the odd level at or just below the given level, for example
			// lv3 for levels 3 and 4.
			float revel0 = m_levelList[index-1];
			// An odd level has its own column, so its value is returned as stored.
			if(aLevel%2 == 1)
			{
				return revel0;
			}
			else
			{
				// At the last slot there is no higher neighbour: with index 50 the code returns
				// lv99 unchanged instead of reading past the end.
				if(m_levelList.Count <=index)
				{
					return revel0;
				}
				float revel1 = m_levelList[index];
				// Worked example for level 4, assuming clamping leaves it at 4: index is 2, revel0
				// is lv3 and revel1 is lv5, and the result is their mean. With lv3 = 1.0 and lv5 =
				// 1.2 it returns 1.1.
				return (revel0 + revel1)/2;
			}
		}
		
		public string Plot()
		{
			// Passes id and the fifty values, in field order with " : " as separator, to
			// LcUtility.AppendStringList.
			return LcUtility.AppendStringList(new string[]{
					id.ToString(), lv1.ToString(), lv3.ToString(), lv5.ToString(), lv7.ToString(), lv9.ToString(), lv11.ToString(), lv13.ToString(), lv15.ToString(), lv17.ToString(), lv19.ToString(), lv21.ToString(), lv23.ToString(), lv25.ToString(), lv27.ToString(), lv29.ToString(), lv31.ToString(), lv33.ToString(), lv35.ToString(), lv37.ToString(), lv39.ToString(), lv41.ToString(), lv43.ToString(), lv45.ToString(), lv47.ToString(), lv49.ToString(), lv51.ToString(), lv53.ToString(), lv55.ToString(), lv57.ToString(), lv59.ToString(), lv61.ToString(), lv63.ToString(), lv65.ToString(), lv67.ToString(), lv69.ToString(), lv71.ToString(), lv73.ToString(), lv75.ToString(), lv77.ToString(), lv79.ToString(), lv81.ToString(), lv83.ToString(), lv85.ToString(), lv87.ToString(), lv89.ToString(), lv91.ToString(), lv93.ToString(), lv95.ToString(), lv97.ToString(), lv99.ToString()}, " : ");
		}
	}
	
	/// <summary>
	/// A ScriptableObject container, so the table can be created and filled from JSON or loaded as
	/// an asset.
	/// </summary>
	public class AcMasterDataHeroLevelList : ScriptableObject
	{
		//* data
		public List<AcMasterDataHeroLevelRecord> recordList = new List<AcMasterDataHeroLevelRecord>();
		
		//* ctor
		public AcMasterDataHeroLevelList() {}
		public void Clear()
		{
		}
		
		//* method
		public void ToLevelList()
		{
			// An empty list is a no-op.
			if(recordList == null || recordList.Count <= 0)
			{
				return;
			}

			// Must run after LoadFromJson or an asset load and before ratio lookups;
			// AcMasterDataHeroLevel calls it from _onCompleteLoad.
			for(int i=0; i<recordList.Count; i++)
			{
				recordList[i].ToLevelList();
			}
		}

		public AcMasterDataHeroLevelRecord GetRecordById(int aId)
		{
			if(recordList == null || recordList.Count <= 0)
			{
				return null;
			}

			// Linear scan in list order, so with duplicate ids the first one wins; returns null
			// when none matches or the list is empty.
			for(int i=0; i<recordList.Count; i++)
			{
				AcMasterDataHeroLevelRecord record = recordList[i];
				if(record.id == aId)
				{
					return record;
				}
			}
			return null;
		}

		public AcMasterDataHeroLevelRecord GetRecordByIndex(int aIndex)
		{
			// Returns null for an index at or past the end; a negative index reaches the List
			// indexer and throws ArgumentOutOfRangeException.
			if(recordList == null || recordList.Count <= aIndex)
			{
				return null;
			}
			return recordList[aIndex];
		}
		
		public float GetRatioByIdLevel(int aId, int aLevel)
		{
			// An unknown id yields 0, the same value AcMasterDataHeroLevel returns before loading.
			AcMasterDataHeroLevelRecord record = GetRecordById(aId);
			if(record == null)
			{
				return 0;
			}
			
			return record.GetRatioByLevel(aLevel);
		}

		public void Dump()
		{
			foreach(var record in recordList)
			{
			}
		}
		
		public void LoadFromJson(string aJsonTxt)
		{
			// Rows are replaced on reload; on an exception, the rows read before it remain.
			recordList.Clear();
			
			int iLine = 0;
			// Expects a JSON array of objects; a non-array leaves root null and the foreach
			// throws.
			var root = Json.Deserialize(aJsonTxt) as IList;
			foreach(IDictionary jsonDic in root)
			{
				iLine++;

				// New records have no level list yet, so ToLevelList must run on them before
				// GetRatioByLevel.
				var record = new AcMasterDataHeroLevelRecord();
				string keyName = string.Empty;
				try
				{
					keyName = "id";
					if(jsonDic.Contains("id"))
					{
						// MiniJSON returns whole numbers as long; the value is unboxed as long
						// here, then narrowed to int, and a missing id gives 0.
						record.id = (int)(long)jsonDic["id"];
					}
					else
					{
						record.id = 0;
					}

					keyName = "lv1";
					if(jsonDic.Contains("lv1"))
					{
						// MiniJSON returns a number with a decimal point as double and one without
						// as long. Each level value must therefore be written with a decimal
						// point, as 1.0 rather than 1; otherwise the unbox to double throws and is
						// reported with this key. A missing key gives 0.
						record.lv1 = (float)(double)jsonDic["lv1"];
					}
					else
					{
						record.lv1 = 0;
					}

					keyName = "lv3";
					if(jsonDic.Contains("lv3"))
					{
						record.lv3 = (float)(double)jsonDic["lv3"];
					}
					else
					{
						record.lv3 = 0;
					}

					keyName = "lv5";
					if(jsonDic.Contains("lv5"))
					{
						record.lv5 = (float)(double)jsonDic["lv5"];
					}
					else
					{
						record.lv5 = 0;
					}

					keyName = "lv7";
					if(jsonDic.Contains("lv7"))
					{
						record.lv7 = (float)(double)jsonDic["lv7"];
					}
					else
					{
						record.lv7 = 0;
					}

					keyName = "lv9";
					if(jsonDic.Contains("lv9"))
					{
						record.lv9 = (float)(double)jsonDic["lv9"];
					}
					else
					{
						record.lv9 = 0;
					}

					keyName = "lv11";
					if(jsonDic.Contains("lv11"))
					{
						record.lv11 = (float)(double)jsonDic["lv11"];
					}
					else
					{
						record.lv11 = 0;
					}

					keyName = "lv13";
					if(jsonDic.Contains("lv13"))
					{
						record.lv13 = (float)(double)jsonDic["lv13"];
					}
					else
					{
						record.lv13 = 0;
					}

					keyName = "lv15";
					if(jsonDic.Contains("lv15"))
					{
						record.lv15 = (float)(double)jsonDic["lv15"];
					}
					else
					{
						record.lv15 = 0;
					}

					keyName = "lv17";
					if(jsonDic.Contains("lv17"))
					{
						record.lv17 = (float)(double)jsonDic["lv17"];
					}
					else
					{
						record.lv17 = 0;
					}

					keyName = "lv19";
					if(jsonDic.Contains("lv19"))
					{
						record.lv19 = (float)(double)jsonDic["lv19"];
					}
					else
					{
						record.lv19 = 0;
					}

					keyName = "lv21";
					if(jsonDic.Contains("lv21"))
					{
						record.lv21 = (float)(double)jsonDic["lv21"];
					}
					else
					{
						record.lv21 = 0;
					}

					keyName = "lv23";
					if(jsonDic.Contains("lv23"))
					{
						record.lv23 = (float)(double)jsonDic["lv23"];
					}
					else
					{
						record.lv23 = 0;
					}

					keyName = "lv25";
					if(jsonDic.Contains("lv25"))
					{
						record.lv25 = (float)(double)jsonDic["lv25"];
					}
					else
					{
						record.lv25 = 0;
					}

					keyName = "lv27";
					if(jsonDic.Contains("lv27"))
					{
						record.lv27 = (float)(double)jsonDic["lv27"];
					}
					else
					{
						record.lv27 = 0;
					}

					keyName = "lv29";
					if(jsonDic.Contains("lv29"))
					{
						record.lv29 = (float)(double)jsonDic["lv29"];
					}
					else
					{
						record.lv29 = 0;
					}

					keyName = "lv31";
					if(jsonDic.Contains("lv31"))
					{
						record.lv31 = (float)(double)jsonDic["lv31"];
					}
					else
					{
						record.lv31 = 0;
					}

					keyName = "lv33";
					if(jsonDic.Contains("lv33"))
					{
						record.lv33 = (float)(double)jsonDic["lv33"];
					}
					else
					{
						record.lv33 = 0;
					}

					keyName = "lv35";
					if(jsonDic.Contains("lv35"))
					{
						record.lv35 = (float)(double)jsonDic["lv35"];
					}
					else
					{
						record.lv35 = 0;
					}

					keyName = "lv37";
					if(jsonDic.Contains("lv37"))
					{
						record.lv37 = (float)(double)jsonDic["lv37"];
					}
					else
					{
						record.lv37 = 0;
					}

					keyName = "lv39";
					if(jsonDic.Contains("lv39"))
					{
						record.lv39 = (float)(double)jsonDic["lv39"];
					}
					else
					{
						record.lv39 = 0;
					}

					keyName = "lv41";
					if(jsonDic.Contains("lv41"))
					{
						record.lv41 = (float)(double)jsonDic["lv41"];
					}
					else
					{
						record.lv41 = 0;
					}

					keyName = "lv43";
					if(jsonDic.Contains("lv43"))
					{
						record.lv43 = (float)(double)jsonDic["lv43"];
					}
					else
					{
						record.lv43 = 0;
					}

					keyName = "lv45";
					if(jsonDic.Contains("lv45"))
					{
						record.lv45 = (float)(double)jsonDic["lv45"];
					}
					else
					{
						record.lv45 = 0;
					}

					keyName = "lv47";
					if(jsonDic.Contains("lv47"))
					{
						record.lv47 = (float)(double)jsonDic["lv47"];
					}
					else
					{
						record.lv47 = 0;
					}

					keyName = "lv49";
					if(jsonDic.Contains("lv49"))
					{
						record.lv49 = (float)(double)jsonDic["lv49"];
					}
					else
					{
						record.lv49 = 0;
					}

					keyName = "lv51";
					if(jsonDic.Contains("lv51"))
					{
						record.lv51 = (float)(double)jsonDic["lv51"];
					}
					else
					{
						record.lv51 = 0;
					}

					keyName = "lv53";
					if(jsonDic.Contains("lv53"))
					{
						record.lv53 = (float)(double)jsonDic["lv53"];
					}
					else
					{
						record.lv53 = 0;
					}

					keyName = "lv55";
					if(jsonDic.Contains("lv55"))
					{
						record.lv55 = (float)(double)jsonDic["lv55"];
					}
					else
					{
						record.lv55 = 0;
					}

					keyName = "lv57";
					if(jsonDic.Contains("lv57"))
					{
						record.lv57 = (float)(double)jsonDic["lv57"];
					}
					else
					{
						record.lv57 = 0;
					}

					keyName = "lv59";
					if(jsonDic.Contains("lv59"))
					{
						record.lv59 = (float)(double)jsonDic["lv59"];
					}
					else
					{
						record.lv59 = 0;
					}

					keyName = "lv61";
					if(jsonDic.Contains("lv61"))
					{
						record.lv61 = (float)(double)jsonDic["lv61"];
					}
					else
					{
						record.lv61 = 0;
					}

					keyName = "lv63";
					if(jsonDic.Contains("lv63"))
					{
						record.lv63 = (float)(double)jsonDic["lv63"];
					}
					else
					{
						record.lv63 = 0;
					}

					keyName = "lv65";
					if(jsonDic.Contains("lv65"))
					{
						record.lv65 = (float)(double)jsonDic["lv65"];
					}
					else
					{
						record.lv65 = 0;
					}

					keyName = "lv67";
					if(jsonDic.Contains("lv67"))
					{
						record.lv67 = (float)(double)jsonDic["lv67"];
					}
					else
					{
						record.lv67 = 0;
					}

					keyName = "lv69";
					if(jsonDic.Contains("lv69"))
					{
						record.lv69 = (float)(double)jsonDic["lv69"];
					}
					else
					{
						record.lv69 = 0;
					}

					keyName = "lv71";
					if(jsonDic.Contains("lv71"))
					{
						record.lv71 = (float)(double)jsonDic["lv71"];
					}
					else
					{
						record.lv71 = 0;
					}

					keyName = "lv73";
					if(jsonDic.Contains("lv73"))
					{
						record.lv73 = (float)(double)jsonDic["lv73"];
					}
					else
					{
						record.lv73 = 0;
					}

					keyName = "lv75";
					if(jsonDic.Contains("lv75"))
					{
						record.lv75 = (float)(double)jsonDic["lv75"];
					}
					else
					{
						record.lv75 = 0;
					}

					keyName = "lv77";
					if(jsonDic.Contains("lv77"))
					{
						record.lv77 = (float)(double)jsonDic["lv77"];
					}
					else
					{
						record.lv77 = 0;
					}

					keyName = "lv79";
					if(jsonDic.Contains("lv79"))
					{
						record.lv79 = (float)(double)jsonDic["lv79"];
					}
					else
					{
						record.lv79 = 0;
					}

					keyName = "lv81";
					if(jsonDic.Contains("lv81"))
					{
						record.lv81 = (float)(double)jsonDic["lv81"];
					}
					else
					{
						record.lv81 = 0;
					}

					keyName = "lv83";
					if(jsonDic.Contains("lv83"))
					{
						record.lv83 = (float)(double)jsonDic["lv83"];
					}
					else
					{
						record.lv83 = 0;
					}

					keyName = "lv85";
					if(jsonDic.Contains("lv85"))
					{
						record.lv85 = (float)(double)jsonDic["lv85"];
					}
					else
					{
						record.lv85 = 0;
					}

					keyName = "lv87";
					if(jsonDic.Contains("lv87"))
					{
						record.lv87 = (float)(double)jsonDic["lv87"];
					}
					else
					{
						record.lv87 = 0;
					}

					keyName = "lv89";
					if(jsonDic.Contains("lv89"))
					{
						record.lv89 = (float)(double)jsonDic["lv89"];
					}
					else
					{
						record.lv89 = 0;
					}

					keyName = "lv91";
					if(jsonDic.Contains("lv91"))
					{
						record.lv91 = (float)(double)jsonDic["lv91"];
					}
					else
					{
						record.lv91 = 0;
					}

					keyName = "lv93";
					if(jsonDic.Contains("lv93"))
					{
						record.lv93 = (float)(double)jsonDic["lv93"];
					}
					else
					{
						record.lv93 = 0;
					}

					keyName = "lv95";
					if(jsonDic.Contains("lv95"))
					{
						record.lv95 = (float)(double)jsonDic["lv95"];
					}
					else
					{
						record.lv95 = 0;
					}

					keyName = "lv97";
					if(jsonDic.Contains("lv97"))
					{
						record.lv97 = (float)(double)jsonDic["lv97"];
					}
					else
					{
						record.lv97 = 0;
					}

					keyName = "lv99";
					if(jsonDic.Contains("lv99"))
					{
						record.lv99 = (float)(double)jsonDic["lv99"];
					}
					else
					{
						record.lv99 = 0;
					}

				}
				catch (Exception e)
				{
					// Wraps the error with the 1-based array element and the key being read; the
					// partly filled record is not added.
					throw new Exception( string.Format("line:{0}, column:{1}\n{2}", iLine, keyName, e.ToString()) );
				}
				
				recordList.Add( record );
			}
		}
	}
