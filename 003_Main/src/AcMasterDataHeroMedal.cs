/*
 * Holds hero medal master data. Each record carries text IDs, an icon file name, a level and three
 * ability values, and formats them as percentage and level strings. AcMasterDataHeroMedalList
 * turns a JSON array into records, one per element. AcMasterDataHeroMedal owns the current list,
 * filling it either by parsing JSON on the thread pool or by taking a loaded
 * AcMasterDataHeroMedalList asset, and answers lookups by id. The single-id lookup returns null
 * until one of those paths has set the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UniRx;

/// <summary>
/// Marked serializable so records can be stored inside the AcMasterDataHeroMedalList asset's
/// recordList.
/// </summary>
[Serializable]
/// <summary>
/// ヒーローメダルデータ構造
/// </summary>
public class AcMasterDataHeroMedalRecord
{
	/// <summary>
	/// GetRecord matches on this value; if several records share an id, the first in list order
	/// wins.
	/// </summary>
	public int id;				/// キャラのメダルを判定するためのパラメータ
	public string file;			/// 読み込むメダルのファイル名
	public int text_name;		/// 読み込むメダルの名前ID
	public int text_info;		/// 読み込むメダルのメダル能力の説明ID
	public int level;			/// メダルのレベル(TextLevelに利用される）
	/// <summary>
	/// param1 is the base ability ratio; param2 and param3 are amounts added on top of it for the
	/// two-color and three-color bonuses, not totals.
	/// </summary>
	public float param1;		/// メダルの能力値
	public float param2;		/// メダルの能力値(2色ボーナス)値
	public float param3;		/// メダルの能力値(3色ボーナス)値

	/// <summary>
	/// Only Double and Triple select an extra value; Single, like any other value cast to this
	/// enum, adds nothing.
	/// </summary>
	public enum COLOR_BONUS
	{
		 Single	= 1
		,Double = 2
		,Triple = 3
	}
	public AcMasterDataHeroMedalRecord()
	{
	}

	public void Clear()
	{
	}

	public string TextName	// 名前
	{
		get{ return AcMasterDataText.GetText( TEXT_GROUP_INDEX.HERO, text_name); }
	}
	public string TextAbilityInfo	// 説明
	{
		get{ return AcMasterDataText.GetText( TEXT_GROUP_INDEX.HERO, text_info); }
	}
	/// <summary>
	/// 能力値
	/// </summary>
	/// <param name="colorBonusID">色ボーナス</param>
	public float GetAbilityValue( COLOR_BONUS colorBonusID )
	{
		// Example: param1 0.10 and param2 0.05 with Double give 0.15, while Single gives 0.10.
		return GetAbilityBasicValue() + GetAbilityColorBonusValue( colorBonusID );
	}
	/// <summary>
	/// 能力値(基本値）
	/// </summary>
	public float GetAbilityBasicValue()
	{
		return param1;
	}
	/// <summary>
	/// 能力値(色ボーナス分)
	/// </summary>
	/// <param name="colorBonusID">色ボーナス</param>
	public float GetAbilityColorBonusValue( COLOR_BONUS colorBonusID )
	{
		return COLOR_BONUS.Triple != colorBonusID
			? COLOR_BONUS.Double == colorBonusID 
				? param2
				: 0
			: param3;
	}
	/// <summary>
	/// 能力値テキスト
	/// </summary>
	/// <param name="colorBonusID">色ボーナス</param>
	public string TextAbilityValue( COLOR_BONUS colorBonusID )
	{
		float v = GetAbilityValue( colorBonusID );
		// The sign is added only for zero and positive values because the percent format already
		// writes a minus for negatives; the format also multiplies by 100, so 0.15 becomes
		// +15.00%.
		string sign = (0 <= v) ? "+" : string.Empty;
		return string.Format("{0}{1:0.00%}",sign,v);
	}
	/// <summary>
	/// 能力値テキスト(基本値）
	/// </summary>
	public string TextAbilityBasicValue()
	{
		float v = GetAbilityBasicValue();
		string sign = (0 <= v) ? "+" : string.Empty;
		return string.Format("{0}{1:0.00%}",sign,v);
	}
	/// <summary>
	/// 能力値テキスト(色ボーナス分)
	/// </summary>
	/// <param name="colorBonusID">色ボーナス</param>
	public string TextAbilityColorBonusValue( COLOR_BONUS colorBonusID )
	{
		float v = GetAbilityColorBonusValue( colorBonusID );
		// A zero bonus takes its sign from the base value, so a medal with negative param1 and no
		// bonus shows -0.00% instead of +0.00%; a nonzero bonus gets + only when positive.
		string sign = (0 == v)
				? (0 <= GetAbilityBasicValue()) ? "+" : "-"
				: (0 < v) ? "+" : string.Empty;
		return string.Format("{0}{1:0.00%}",sign,v);
	}
	

	/// <summary>
	/// Level Text
	/// </summary>
	public string TextLevel	// レベル
	{
		// Example: level 3 gives +3.
		get{ return "+" + level; }
	}

	/// <summary>
	/// メダルアイコンUI ファイル名
	/// </summary>
	public string FileNameIcon	// アイコンファイル名
	{
		get
		{
			return file;
		}
	}
	/// <summary>
	/// メダルアイコンUI ファイルパス
	/// </summary>
	public string FilePathIcon	// アイコンファイルパス
	{
		get
		{
			string iconName = FileNameIcon;
			// Example: file abc gives Medal/abc; an empty file gives just Medal/.
			return "Medal/" + iconName;
		}
	}

	public static string GetFileNameColor(structure.HeroMedalInfo.Color colorID)	// 色別証アイコンファイル名(colorIDのC#Enumを元に文字連結)
	{
		// The name is MedalBase followed by the color enum's integer value as produced by
		// StringBufferTemporary's ToStringBuilder with 2, and the result is cast back to string.
		return (string)(StringBufferTemporary.Sbt.i + "MedalBase" + StringBufferTemporary.Sbt.ToStringBuilder((int)colorID, 2));
	}

	public static string GetFilePathColor(structure.HeroMedalInfo.Color colorID)	// 色別証アイコンファイルパス
	{
		string filename = GetFileNameColor(colorID);
		return "Medal/" + filename;
	}


	/// <summary>
	/// 証の情報を表示する
	/// デバッグです
	/// ToString -> Dump -> Plot
	/// </summary>
	public string Plot()
	{
		// Fields appear in declaration order, separated by " : ".
		return LcUtility.AppendStringList(
			new string[]
			{
				id.ToString(),
				file,
				text_name.ToString(),
				text_info.ToString(),
				level.ToString(),
				param1.ToString(),
				param2.ToString(),
				param3.ToString()
			}
			, " : ");
	}
}

/// <summary>
/// A ScriptableObject, so the same list type can be created at runtime from JSON or loaded as an
/// asset.
/// </summary>
public class AcMasterDataHeroMedalList : ScriptableObject
{

	public List<AcMasterDataHeroMedalRecord> recordList = new List<AcMasterDataHeroMedalRecord>();

	public AcMasterDataHeroMedalList()
	{
	}
	public void Clear()
	{
	}

	/// <summary>
	/// マスターデータを見やすく表示
	/// </summary>
	public void Dump()
	{
		foreach( var i in recordList )
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// Clearing first makes each load a replacement. If an element fails, the elements before
		// it stay in the list and the exception escapes.
		recordList.Clear();
		int count = 0;
		// Each array element is cast to IDictionary in the foreach, outside the try block, so a
		// non-object element throws without the line and column wrapper.
		var jlist = (IList)MiniJSON.Json.Deserialize(aJsonTxt);
		foreach(IDictionary index in jlist){
			count++;
			var _data = new AcMasterDataHeroMedalRecord();
			string key = string.Empty;
			try{
				key = "id";
				if(index.Contains(key))	{
					// Integer fields are read as long and narrowed to int, and float fields are
					// read as double. A value of any other runtime type throws and is reported
					// below, while a missing key falls back to zero or empty.
					_data.id = (int)((long)index[key]);
				}
				else{
					_data.id = 0;
				}
				key = "file";
				if(index.Contains(key))	{
					_data.file = (string)index[key];
				}
				else{
					_data.file = string.Empty;
				}
				key = "textName";
				if(index.Contains(key))	{
					_data.text_name = (int)((long)index[key]);
				}
				else{
					_data.text_name = 0;
				}
				key = "textInfo";
				if(index.Contains(key))	{
					_data.text_info = (int)((long)index[key]);
				}
				else{
					_data.text_info = 0;
				}
				key = "level";
				if(index.Contains(key))	{
					_data.level = (int)((long)index[key]);
				}
				else{
					_data.level = 0;
				}
				key = "param1";
				if(index.Contains(key))	{
					_data.param1 = (float)((double)index[key]);
				}
				else{
					_data.param1 = 0f;
				}
				key = "param2";
				if(index.Contains(key))	{
					_data.param2 = (float)((double)index[key]);
				}
				else{
					_data.param2 = 0f;
				}
				key = "param3";
				if(index.Contains(key))	{
					_data.param3 = (float)((double)index[key]);
				}
				else{
					_data.param3 = 0f;
				}
			}
			catch(System.Exception e)
			{
				// count is the 1-based element index and key is the field being read when it
				// failed, e.g. a bad level in the third element gives line:3, column:level.
				throw new System.Exception(string.Format("line:{0}, column:{1}\n{2}", count, key, e.ToString()));
			}
			recordList.Add(_data);
		}
	}
}


public class AcMasterDataHeroMedal : AcMasterDataBase<AcMasterDataHeroMedal>
{
	/// <summary>
	/// Set by _parseFromJson or _onDataLoaded and reset to null by _clear.
	/// </summary>
	private AcMasterDataHeroMedalList m_masterData;

	/// <summary>
	/// When false, _onStart starts no load.
	/// </summary>
	[SerializeField]
	public bool isLoadOnStart = true;

	protected override void _onStart()
	{
		if( isLoadOnStart )
		{
			StartLoadAsync();
		}
	}

	/// <summary>
	/// Get record by id
	/// </summary>
	/// <returns></returns>
	public AcMasterDataHeroMedalRecord GetRecord( int id )
	{
		if( !AcMasterDataHeroMedal.IsValid ){
			return null;
		}
		if( ( m_masterData == null ) )		{
			return null;
		}
		// Linear search; returns null when no record has the id.
		return m_masterData.recordList.FirstOrDefault((i) => i.id == id);
	}
	
	public List<AcMasterDataHeroMedalRecord> GetRecord( List<int> ids )
	{
		// The result follows recordList order, not ids order, and each record appears once even if
		// its id repeats in ids; an empty ids gives an empty list.
		return m_masterData.recordList.Where((i) => ids.Contains(i.id)).ToList();
	}
	
	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		// The new, still empty list replaces the old one immediately, so GetRecord finds nothing
		// until parsing fills it.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroMedalList>();
		// Parsing runs on a thread-pool thread once subscribed, and notifications come back on the
		// main thread.
		return Observable.Create<Unit>(
			obs => {
				try{
					m_masterData.LoadFromJson(aJsonTxt);
				}catch(Exception e){
					obs.OnError(e);
				}
				obs.OnNext(Unit.Default);
				obs.OnCompleted();
				return Disposable.Empty;
			}
			).SubscribeOn(Scheduler.ThreadPool).ObserveOnMainThread();
	}

	/// <summary>
	/// DataをLog出力
	/// </summary>
	public void Dump()
	{
		if( null != m_masterData ){
			m_masterData.Dump();
		}
	}


	// 継承メソッド
	
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Hero_Medal";
	}
	
	protected override void _clear()
	{
		// Drops the list before the base class clears its own state.
		m_masterData = null;
		base._clear();
	}
	
	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataHeroMedalList;
		// Returns false when the asset is not an AcMasterDataHeroMedalList, leaving m_masterData
		// null.
		return null != m_masterData;
	}
}
