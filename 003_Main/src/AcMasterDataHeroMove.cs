/*
 * Holds hero movement master data: per-id acceleration, braking, top speed, rotation and push
 * values. AcMasterDataHeroMoveList builds records from a JSON array of objects.
 * AcMasterDataHeroMove owns the current list, filled either by parsing JSON on the thread pool or
 * by taking a loaded list asset, and hands records to callers through the static GetById.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UniRx;

/// <summary>
/// ヒーローの移動パラメータ
/// </summary>
[Serializable]
public class AcMasterDataHeroMoveRecord
{
	/// <summary>
	/// GetById compares against this value, and the first matching record in list order is
	/// returned.
	/// </summary>
	public int id;
	public float move_acc;		// 加速度
	public float move_brake;	// ブレーキ力
	public float move_max;		// 最高速度
	public float rot_acc;		// 加速度
	public float rot_max;		// 最高速度
	public float push_pow;		// プッシュパワー
	public float push_x;		// プッシュ 横
	public float push_y;		// プッシュ 高さ
	public float push_z;		// プッシュ 長さ

	public AcMasterDataHeroMoveRecord()
	{
	}

	public int Id
	{
		get{ return id; }
	}

	public float MoveAccel
	{
		get{ return move_acc; }
	}
	public float MoveMaxSpeed
	{
		get{ return move_max; }
	}
	public float RotAccel
	{
		get{ return rot_acc; }
	}
	public float RotMaxSpeed
	{
		get{ return rot_max; }
	}
	public float PushPower
	{
		get{ return push_pow; }
	}
	public float PushX
	{
		get{ return push_x; }
	}
	public float PushY
	{
		get{ return push_y; }
	}
	public float PushZ
	{
		get{ return push_z; }
	}

	public void Clear()
	{
	}

	/// <summary>
	/// 移動パラメータの情報を表示する
	/// デバッグです
	/// ToString -> Dump -> Plot
	/// </summary>
	public string Plot()
	{
		// Fields appear in declaration order joined with " : ", including move_brake, which has no
		// property of its own.
		return LcUtility.AppendStringList(
			new string[]
			{
				id.ToString(),
				
				move_acc.ToString(),
				move_brake.ToString(),
				move_max.ToString(),
				rot_acc.ToString(),
				rot_max.ToString(),
				
				push_pow.ToString(),
				push_x.ToString(),
				push_y.ToString(),
				push_z.ToString()
			}
			, " : ");
	}
}

/// <summary>
/// A ScriptableObject, so the list can be built at runtime by _parseFromJson or loaded as an asset
/// through _onDataLoaded.
/// </summary>
public class AcMasterDataHeroMoveList  : ScriptableObject
{
	public List<AcMasterDataHeroMoveRecord> recordList = new List<AcMasterDataHeroMoveRecord>();

	public AcMasterDataHeroMoveList()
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
		// Each load replaces the previous records. An element that fails stops the load and leaves
		// the earlier elements in place.
		recordList.Clear();
		int count = 0;
		var jlist = (IList)MiniJSON.Json.Deserialize(aJsonTxt);
		foreach(IDictionary index in jlist){
			count++;
			var _data = new AcMasterDataHeroMoveRecord();
			string key = string.Empty;
			try{
				key = "id";
				if(index.Contains(key))	{
					// The id is read as long and narrowed to int. The eight movement and push
					// values must deserialize as double, or the cast throws. Absent keys default
					// to 0.
					_data.id = (int)((long)index[key]);
				}
				else{
					_data.id = 0;
				}
				key = "moveAcc";
				if(index.Contains(key))	{
					_data.move_acc = (float)((double)index[key]);
				}
				else{
					_data.move_acc = 0f;
				}
				key = "moveBrake";
				if(index.Contains(key))	{
					_data.move_brake = (float)((double)index[key]);
				}
				else{
					_data.move_brake = 0f;
				}
				key = "moveMax";
				if(index.Contains(key))	{
					_data.move_max = (float)((double)index[key]);
				}
				else{
					_data.move_max = 0f;
				}
				key = "rotAcc";
				if(index.Contains(key))	{
					_data.rot_acc = (float)((double)index[key]);
				}
				else{
					_data.rot_acc = 0f;
				}
				key = "rotMax";
				if(index.Contains(key))	{
					_data.rot_max = (float)((double)index[key]);
				}
				else{
					_data.rot_max = 0f;
				}
				key = "pushPow";
				if(index.Contains(key))	{
					_data.push_pow = (float)((double)index[key]);
				}
				else{
					_data.push_pow = 0f;
				}
				key = "pushX";
				if(index.Contains(key))	{
					_data.push_x = (float)((double)index[key]);
				}
				else{
					_data.push_x = 0f;
				}
				key = "pushY";
				if(index.Contains(key))	{
					_data.push_y = (float)((double)index[key]);
				}
				else{
					_data.push_y = 0f;
				}
				key = "pushZ";
				if(index.Contains(key))	{
					_data.push_z = (float)((double)index[key]);
				}
				else{
					_data.push_z = 0f;
				}
			}
			catch(System.Exception e)
			{
				// Reports the 1-based element index and the key being read, e.g. a bad pushY in
				// the second element gives line:2, column:pushY.
				throw new System.Exception(string.Format("line:{0}, column:{1}\n{2}", count, key, e.ToString()));
			}
			recordList.Add(_data);
		}
	}
}

public class AcMasterDataHeroMove : AcMasterDataBase<AcMasterDataHeroMove>
{
	private AcMasterDataHeroMoveList m_masterData;

	/// <summary>
	/// When false, _onStart starts no load.
	/// </summary>
	[SerializeField]
	public bool isLoadOnStart = true;

	public static AcMasterDataHeroMoveRecord GetById( int aId )
	{
		if( !AcMasterDataHeroMove.IsValid ){
			return null;
		}
		// Reads the singleton's list directly instead of going through an instance method, so
		// callers need no instance reference.
		List<AcMasterDataHeroMoveRecord> list = AcMasterDataHeroMove.Instance.m_masterData.recordList;
		int leng = list.Count;
		// Linear scan in list order, so with duplicate ids the earliest record wins; returns null
		// when no record matches.
		for( int i = 0; i < leng; i++ ){
			if( list[i].Id == aId ){
				return list[i];
			}
		}
		return null;
	}

	protected override void _onStart()
	{
		if( isLoadOnStart )
		{
			StartLoadAsync();
		}
	}

	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		// The empty list replaces the previous one before parsing, so GetById finds nothing until
		// parsing fills it.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroMoveList>();
		// Parsing runs on a thread-pool thread once subscribed, and results are observed back on
		// the main thread.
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
		// Name this table reports to the base class.
		return "MasterData/cps_Param_Hero_Move";
	}

	protected override void _clear()
	{
		// Drops the list before the base class clears its own state.
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataHeroMoveList;
		// Returns false when the asset is not an AcMasterDataHeroMoveList, leaving m_masterData
		// null.
		return null != m_masterData;
	}
}
