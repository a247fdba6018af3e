/*
 * Defines three things: the hero camera motion record, the ScriptableObject list that parses these
 * records from JSON, and the singleton that loads and serves them. Each record holds a camera
 * offset and a look-at target, a field of view with its comp values, shake frequencies and
 * amounts, and two integer flags. LoadFromJson turns a JSON array of objects into records; missing
 * keys default to zero, and any read failure is rethrown with the record number and the column
 * name. The singleton either takes a loaded list asset or runs that parse on the thread pool.
 * GetById then finds records by linear search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/** 主人公カメラモーション */
[System.Serializable]
public class AcMasterDataHeroCameraRecord
{
	/// <summary>
	/// Hero this entry belongs to; GetById ignores it and matches on id alone.
	/// </summary>
	public int hero_id;
	public int id;
	public int type;
	public float pos_x;
	public float pos_y;
	public float pos_z;
	public float pos_comp;
	public float look_x;
	public float look_y;
	public float look_z;
	public float look_comp;
	public float fov;
	public float fov_comp;
	public float shake_pos_freq;
	public float shake_rot_freq;
	public float shake_pos_amount;
	public float shake_rot_amount;
	/// <summary>
	/// reset and visible_ui_name have no alias property and are reached only through the fields.
	/// </summary>
	public int reset;
	public int visible_ui_name;

	public int Id { get { return id; } }
	public int Type { get { return type; } }
	/// <summary>
	/// Read-only aliases over the serialized fields: pos_* are exposed as offsets, look_* as target
	/// positions and the *_comp values as Inter* properties.
	/// </summary>
	public float OffsetX { get { return pos_x; } }
	public float OffsetY { get { return pos_y; } }
	public float OffsetZ { get { return pos_z; } }
	public float InterPos { get { return pos_comp; } }
	public float TargetPosX { get { return look_x; } }
	public float TargetPosY { get { return look_y; } }
	public float TargetPosZ { get { return look_z; } }
	public float InterTarget { get { return look_comp; } }
	public float FovAngle { get { return fov; } }
	public float InterFov { get { return fov_comp; } }
	public float ShakePosFreq { get { return shake_pos_freq; } }
	public float ShakeRotFreq { get { return shake_rot_freq; } }
	public float ShakePosAmount { get { return shake_pos_amount; } }
	public float ShakeRotAmount { get { return shake_rot_amount; } }

	/** クリア */
	public void Clear()
	{
		return;
	}
	/** デバッグ表示 */
	public string Plot()
	{
		// Joins all nineteen fields in declaration order, including hero_id, reset and
		// visible_ui_name, separated by " : ".
		return LcUtility.AppendStringList (
			new string[] {
				hero_id.ToString()
				,id.ToString()
				,type.ToString()
				,pos_x.ToString()
				,pos_y.ToString()
				,pos_z.ToString()
				,pos_comp.ToString()
				,look_x.ToString()
				,look_y.ToString()
				,look_z.ToString()
				,look_comp.ToString()
				,fov.ToString()
				,fov_comp.ToString()
				,shake_pos_freq.ToString()
				,shake_rot_freq.ToString()
				,shake_pos_amount.ToString()
				,shake_rot_amount.ToString()
				,reset.ToString()
				,visible_ui_name.ToString()
			}
			, " : "
		);
	}
};

/** レコードリスト */
public class AcMasterDataHeroCameraList : ScriptableObject
{
	//! レコードリスト
	public List<AcMasterDataHeroCameraRecord> recordList = new List<AcMasterDataHeroCameraRecord>();

	/** クリア */
	public void Clear()
	{
		return;
	}
	public void Dump()
	{
		foreach(AcMasterDataHeroCameraRecord rec in recordList)
		{
		}
	}
	// load 
	public void LoadFromJson(string aJsonTxt)
	{
		// Clearing first makes a repeat call replace the records instead of appending to them.
		recordList.Clear();

		int recordNo = 0;
		// MiniJSON yields a list of dictionaries, one per record; whole numbers come back boxed as
		// long and decimals as double, so the casts below unbox through those types.
		foreach(IDictionary col in MiniJSON.Json.Deserialize(aJsonTxt) as IList)
		{
			// Counted from 1, so the error message gives the record's position in the JSON array.
			++recordNo;
			var record = new AcMasterDataHeroCameraRecord();

			// Set before each column is read, so when a cast throws, the catch block can report
			// which key was being read.
			string whereColumn = string.Empty;
			try
			{
				whereColumn = "heroId";
				// A missing key leaves the field at 0; a key holding another JSON type fails the
				// unboxing cast and goes to the catch.
				if(col.Contains("heroId")) { record.hero_id = (int)(long)col["heroId"]; } else { record.hero_id = 0; }
				whereColumn = "id";
				if(col.Contains("id")) { record.id = (int)(long)col["id"]; } else { record.id = 0; }
				whereColumn = "type";
				if(col.Contains("type")) { record.type = (int)(long)col["type"]; } else { record.type = 0; }
				whereColumn = "posX";
				// Float columns must be written with a decimal point or exponent: a plain 5
				// arrives as long, and unboxing it as double throws.
				if(col.Contains("posX")) { record.pos_x = (float)(double)col["posX"]; } else { record.pos_x = 0.0f; }
				whereColumn = "posY";
				if(col.Contains("posY")) { record.pos_y = (float)(double)col["posY"]; } else { record.pos_y = 0.0f; }
				whereColumn = "posZ";
				if(col.Contains("posZ")) { record.pos_z = (float)(double)col["posZ"]; } else { record.pos_z = 0.0f; }
				whereColumn = "posComp";
				if(col.Contains("posComp")) { record.pos_comp = (float)(double)col["posComp"]; } else { record.pos_comp = 0.0f; }
				whereColumn = "lookX";
				if(col.Contains("lookX")) { record.look_x = (float)(double)col["lookX"]; } else { record.look_x = 0.0f; }
				whereColumn = "lookY";
				if(col.Contains("lookY")) { record.look_y = (float)(double)col["lookY"]; } else { record.look_y = 0.0f; }
				whereColumn = "lookZ";
				if(col.Contains("lookZ")) { record.look_z = (float)(double)col["lookZ"]; } else { record.look_z = 0.0f; }
				whereColumn = "lookComp";
				if(col.Contains("lookComp")) { record.look_comp = (float)(double)col["lookComp"]; } else { record.look_comp = 0.0f; }
				whereColumn = "fov";
				if(col.Contains("fov")) { record.fov = (float)(double)col["fov"]; } else { record.fov = 0.0f; }
				whereColumn = "fovComp";
				if(col.Contains("fovComp")) { record.fov_comp = (float)(double)col["fovComp"]; } else { record.fov_comp = 0.0f; }
				whereColumn = "shakePosFreq";
				if(col.Contains("shakePosFreq")) { record.shake_pos_freq = (float)(double)col["shakePosFreq"]; } else { record.shake_pos_freq = 0.0f; }
				whereColumn = "shakeRotFreq";
				if(col.Contains("shakeRotFreq")) { record.shake_rot_freq = (float)(double)col["shakeRotFreq"]; } else { record.shake_rot_freq = 0.0f; }
				whereColumn = "shakePosAmount";
				if(col.Contains("shakePosAmount")) { record.shake_pos_amount = (float)(double)col["shakePosAmount"]; } else { record.shake_pos_amount = 0.0f; }
				whereColumn = "shakeRotAmount";
				if(col.Contains("shakeRotAmount")) { record.shake_rot_amount = (float)(double)col["shakeRotAmount"]; } else { record.shake_rot_amount = 0.0f; }
				whereColumn = "reset";
				if(col.Contains("reset")) { record.reset = (int)(long)col["reset"]; } else { record.reset = 0; }
				whereColumn = "visibleUiName";
				if(col.Contains("visibleUiName")) { record.visible_ui_name = (int)(long)col["visibleUiName"]; } else { record.visible_ui_name = 0; }
			}
			catch (System.Exception e)
			{
				// Reports the failure as, for example, "line:3, column:fov" followed by the inner
				// exception; the partly read record is dropped, and the records already added stay
				// in the list.
				throw new System.Exception (string.Format ("line:{0}, column:{1}\n{2}",recordNo,whereColumn,e.ToString ()));
			}
			recordList.Add(record);
		}
	}

};

/** 主人公カメラモーション */
public class AcMasterDataHeroCamera : AcMasterDataBase<AcMasterDataHeroCamera>
{
	/// <summary>
	/// Assigned from an asset in _onDataLoaded or created in _parseFromJson; null after _clear.
	/// </summary>
	private AcMasterDataHeroCameraList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = true;

	/** レコード取得 */
	static public AcMasterDataHeroCameraRecord GetById(int aId)
	{
		if(!Singleton<AcMasterDataHeroCamera>.IsValid)	{ return null; }	// 有効Singletonなし
		// Returns null until one of the load paths has assigned a list.
		if(Singleton<AcMasterDataHeroCamera>.Instance.m_masterData == null)	{ return null; }
		List<AcMasterDataHeroCameraRecord> tmpList = Singleton<AcMasterDataHeroCamera>.Instance.m_masterData.recordList;
		// Scans the whole list on each call and returns the first record with a matching id,
		// whichever hero it belongs to.
		for(int i=0, iMax=tmpList.Count; i<iMax; ++i)
		{
			if(tmpList[i].Id == aId)
			{
				return tmpList[i];
			}
		}
		return null;
	}

	// オブジェクト生成時
	override protected void _onStart()
	{
		if(isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	/** JSONからのパース実装 */
	override protected UniRx.IObservable<UniRx.Unit> _parseFromJson(string aJsonTxt)
	{
		// Created on the calling thread; only the parse runs on the thread pool, and the result is
		// observed on the main thread.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroCameraList>();
		return UniRx.Observable.Create<UniRx.Unit>(
			(UniRx.IObserver<UniRx.Unit> obs) => {
				try
				{
					m_masterData.LoadFromJson(aJsonTxt);
				}
				catch(System.Exception e)
				{
					obs.OnError(e);
				}
				obs.OnNext(UniRx.Unit.Default);
				obs.OnCompleted();
				return UniRx.Disposable.Empty;
			}
		).SubscribeOn(UniRx.Scheduler.ThreadPool).ObserveOnMainThread();
	}

	// debug
	public void Dump()
	{
		if(m_masterData != null)
		{
			m_masterData.Dump();
		}
	}

	/** マスタデータ名を取得 */
	override protected string _getMasterDataName()
	{
		// Resource name the base class loads this table under.
		return "MasterData/cps_Param_Hero_Camera";
	}

	/** クリア */
	override protected void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	/** ロードできたコール */
	override protected bool _onDataLoaded(Object aObj)
	{
		// Returns false when the asset is not an AcMasterDataHeroCameraList.
		m_masterData = aObj as AcMasterDataHeroCameraList;
		return m_masterData != null;
	}
}
