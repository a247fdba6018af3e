/*
 * Holds hero state master data: for each animator state name, flags for which actions are allowed,
 * camera and move types, and knockback rates. Records are found by the Animator hash of their
 * state name, which each record computes once and caches. AcMasterDataHeroState keeps one state
 * list per character id, loading each as a separate asset named by the table name plus the id in
 * four digits. Lookups try the character's list first and fall back to the common list with id 1.
 * Loads run as coroutines that wait for one another through the inherited load state, and a
 * dictionary slot is reserved first so each id is requested once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UniRx;

/// <summary>
/// ヒーローのステートパラメータ
/// </summary>
[Serializable]
public class AcMasterDataHeroStateRecord
{
	/// <summary>
	/// Animator state name; Hash is derived from it.
	/// </summary>
	public string	state;
	public int		move_type;
	public int		camera_type;
	public int		finish_camera_type;
	public bool		can_attack;			// 攻撃可能か?
	public bool		can_move;			// 移動可能か?
	public bool		rot_to_cam;			// 移動方向をカメラ前方方向とするか
	public bool		can_skill;			// スキル、必殺技を出せるか?
	public bool		can_pull;			// プル、テレキネシス可能か？
	public bool		can_push;			// プッシュ可能か？
	public bool		can_ldamage;		// 倒れているダメージを受けることが出来るか？
	public float	receive_push_rate;	// ダメージなどでノックバックノックバック減衰（移動ベクトルに押し出し力に減衰倍率を乗算）
	public float	receive_pull_rate;	// ダメージなどでのノックバックノックバック減衰（移動ベクトルから引き戻し力の減衰倍率を乗算）
	public int		turn_dir;			// ヒーロー角度の向き補正角度
	public float	lookat_weight;		// 方向ベクトル補間の間隔補正
	public bool		visible_attack_area;	// ビジュアルとしての攻撃範囲を出すかどうか
	/// <summary>
	/// Cache for Hash. 0 means not yet computed, so a name whose hash is 0 is rehashed on every
	/// read, with the same result.
	/// </summary>
	private int		m_hash = 0;

	public AcMasterDataHeroStateRecord()
	{
	}

	public string State
	{
		get{ return state; }
	}
	public int MoveType
	{
		get{ return move_type; }
	}
	public int CameraType
	{
		get{ return camera_type; }
	}
	public int Hash
	{
		get{
			if( m_hash == 0 ){
				// Computing once matters because GetByHash reads Hash for every record it scans.
				m_hash = Animator.StringToHash(state);
			}
			return m_hash;
		}
	}

	public void Clear()
	{
	}

	/// <summary>
	/// ステートの情報を表示する
	/// デバッグです
	/// ToString -> Dump -> Plot
	/// </summary>
	public string Plot()
	{
		// Fields appear in declaration order joined with " : "; m_hash is not included.
		return LcUtility.AppendStringList(
			new string[]
			{
				state,
				
				move_type.ToString(),
				camera_type.ToString(),
				finish_camera_type.ToString(),
				
				can_attack.ToString(),
				can_move.ToString(),
				rot_to_cam.ToString(),
				can_skill.ToString(),
				can_pull.ToString(),
				can_push.ToString(),
				can_ldamage.ToString(),
				
				receive_push_rate.ToString(),
				receive_pull_rate.ToString(),
				
				turn_dir.ToString(),
				lookat_weight.ToString(),
				visible_attack_area.ToString()
			}
			, " : ");
	}
}

public class AcMasterDataHeroStateList : ScriptableObject
{
	public List<AcMasterDataHeroStateRecord> recordList = new List<AcMasterDataHeroStateRecord>();

	public AcMasterDataHeroStateList()
	{
	}

	/// <summary>
	/// Linear scan in list order; returns the first record whose state hash equals aHash, or null
	/// when none does.
	/// </summary>
	public AcMasterDataHeroStateRecord GetByHash( int aHash )
	{
		int leng = recordList.Count;
		for( int i = 0; i < leng; i++ ){
			if( recordList[i].Hash == aHash ){
				return recordList[i];
			}
		}
		return null;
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
		// Each load replaces the previous records. A failing element stops the load and keeps the
		// elements already added.
		recordList.Clear();
		int count = 0;
		var jlist = (IList)MiniJSON.Json.Deserialize(aJsonTxt);
		foreach(IDictionary index in jlist){
			count++;
			var _data = new AcMasterDataHeroStateRecord();
			string key = string.Empty;
			try{
				key = "state";
				if(index.Contains(key))	{
					// A missing state gives an empty name, which still hashes and can be matched.
					_data.state = (string)index[key];
				}
				else{
					_data.state = string.Empty;
				}
				key = "moveType";
				if(index.Contains(key))	{
					_data.move_type = (int)((long)index[key]);
				}
				else{
					_data.move_type = 0;
				}
				key = "cameraType";
				if(index.Contains(key))	{
					_data.camera_type = (int)((long)index[key]);
				}
				else{
					_data.camera_type = 0;
				}
				key = "finishCameraType";
				if(index.Contains(key))	{
					_data.finish_camera_type = (int)((long)index[key]);
				}
				else{
					_data.finish_camera_type = 0;
				}
				key = "canAttack";
				if(index.Contains(key))	{
					// Flags must deserialize as bool. A missing flag means false, so an omitted
					// permission is denied.
					_data.can_attack = (bool)index[key];
				}
				else{
					_data.can_attack = false;
				}
				key = "canMove";
				if(index.Contains(key))	{
					_data.can_move = (bool)index[key];
				}
				else{
					_data.can_move = false;
				}
				key = "rotToCam";
				if(index.Contains(key))	{
					_data.rot_to_cam = (bool)index[key];
				}
				else{
					_data.rot_to_cam = false;
				}
				key = "canSkill";
				if(index.Contains(key))	{
					_data.can_skill = (bool)index[key];
				}
				else{
					_data.can_skill = false;
				}
				key = "canPull";
				if(index.Contains(key))	{
					_data.can_pull = (bool)index[key];
				}
				else{
					_data.can_pull = false;
				}
				key = "canPush";
				if(index.Contains(key))	{
					_data.can_push = (bool)index[key];
				}
				else{
					_data.can_push = false;
				}
				key = "canLdamage";
				if(index.Contains(key))	{
					_data.can_ldamage = (bool)index[key];
				}
				else{
					_data.can_ldamage = false;
				}
				key = "receivePushRate";
				if(index.Contains(key))	{
					// Rates must deserialize as double and are narrowed to float; absent rates
					// become 0.
					_data.receive_push_rate = (float)((double)index[key]);
				}
				else{
					_data.receive_push_rate = 0f;
				}
				key = "receivePullRate";
				if(index.Contains(key))	{
					_data.receive_pull_rate = (float)((double)index[key]);
				}
				else{
					_data.receive_pull_rate = 0f;
				}
				key = "turnDir";
				if(index.Contains(key))	{
					_data.turn_dir = (int)((long)index[key]);
				}
				else{
					_data.turn_dir = 0;
				}
				key = "lookatWeight";
				if(index.Contains(key))	{
					_data.lookat_weight = (float)((double)index[key]);
				}
				else{
					_data.lookat_weight = 0f;
				}
				key = "visibleAttackArea";
				if(index.Contains(key))	{
					_data.visible_attack_area = (bool)index[key];
				}
				else{
					_data.visible_attack_area = false;
				}
			}
			catch(System.Exception e)
			{
				// Reports the 1-based element index and the key being read, e.g. line:4,
				// column:canPush.
				throw new System.Exception(string.Format("line:{0}, column:{1}\n{2}", count, key, e.ToString()));
			}
			recordList.Add(_data);
		}
	}
}

public class AcMasterDataHeroState : AcMasterDataBase<AcMasterDataHeroState>
{
	/// <summary>
	/// Id of the list shared by all characters. It is loaded on start and used as the fallback in
	/// GetById.
	/// </summary>
	private const int COMMON_ID = 1;

	/// <summary>
	/// Filled only by _parseFromJson or _onDataLoaded and read only by Dump; the per-character
	/// lookups use m_recordDic instead.
	/// </summary>
	private AcMasterDataHeroStateList m_masterData;

	/// <summary>
	/// Per-character state lists. A key holding null means a load was started, or ended without a
	/// usable asset.
	/// </summary>
	private Dictionary<int, AcMasterDataHeroStateList>	m_recordDic = new Dictionary<int, AcMasterDataHeroStateList>();
	
	/// <summary>
	/// 指定キャラのステートパラメーターを取得
	/// </summary>
	/// <param name="aCharaId">取得したいキャラID</param>
	public static AcMasterDataHeroStateList GetStateDic( int aCharaId )
	{
		if( !AcMasterDataHeroState.IsValid ){
			return null;
		}
		AcMasterDataHeroStateList list = null;
		// Returns null both when the id was never requested and while its load is still running,
		// since the slot then holds null.
		if( !AcMasterDataHeroState.Instance.m_recordDic.TryGetValue(aCharaId, out list) ){
			return null;
		}
		return list;
	}

	/// <summary>
	/// 指定キャラのステートパラメーターを取得
	/// </summary>
	/// <param name="aCharaId">取得したいキャラID</param>
	/// <param name='aHash'>取りたいステートのハッシュ</param>
	public static AcMasterDataHeroStateRecord GetById( int aCharaId, int aHash )
	{
		if( !AcMasterDataHeroState.IsValid ){
			return null;
		}
		AcMasterDataHeroStateList list = null;
		AcMasterDataHeroStateRecord ret = null;
		// Character-specific states win. Example: a hash missing from character 5 but present in
		// id 1 returns the id 1 record.
		if( AcMasterDataHeroState.Instance.m_recordDic.TryGetValue(aCharaId, out list) && null != list ){
			ret = list.GetByHash(aHash);
			if( null != ret ){
				return ret;
			}
		}

		if( AcMasterDataHeroState.Instance.m_recordDic.TryGetValue(COMMON_ID, out list) && null != list ){
			ret = list.GetByHash(aHash);
		}
		// Null when neither list is loaded or neither contains the hash.
		return ret;
	}
	
	/// <summary>
	/// ステートデータを読み込む
	/// </summary>
	public static void RequestLoad( int aCharaId )
	{
		if( !AcMasterDataHeroState.IsValid ){
			return;
		}
		// Started by method name on the singleton, so static callers can trigger it; does nothing
		// while the singleton is invalid.
		AcMasterDataHeroState.Instance.StartCoroutine("StateLoad",aCharaId);
	}

	protected override void _onStart()
	{
		// Only the common list is loaded here; other ids are loaded through RequestLoad.
		StartCoroutine( StateLoad(COMMON_ID) );
	}

	protected IEnumerator StateLoad( int aCharaId )
	{
		AcMasterDataHeroStateList data = null;
		// A key that is already present, even with a null value, means the id is loaded or
		// loading, so the request ends here.
		if( m_recordDic.TryGetValue( aCharaId, out data ) ){
			yield break;
		}
		// グローバル処理に同期
		while( m_masterDataLoadState != EMasterDataLoadState.NONE
			&& m_masterDataLoadState != EMasterDataLoadState.COMPLETE
		){
			// Waits one frame at a time while the shared load state shows another load in
			// progress.
			yield return null;
		}
		// Checked again because another coroutine may have claimed the same id during the wait.
		if( m_recordDic.TryGetValue( aCharaId, out data ) ){
			yield break;
		}
		m_masterDataLoadState = EMasterDataLoadState.LOADING;
		// 二重読み込みを防ぐため、先に枠だけ作っておく
		m_recordDic.Add(aCharaId, null);
		bool isEnd = false;
		{
			// Example: id 12 gives MasterData/cps_Param_Hero_State0012, and id 1 gives
			// MasterData/cps_Param_Hero_State0001.
			var assetName =  _getMasterDataName() + string.Format("{0:0000}", aCharaId);
			// Finally also ends the wait when the load errors or completes without a value; data
			// then stays null.
			LcAssetBundleLoaderEx.LoadAssetAsObservable( assetName, true )
			.Finally( () => { isEnd = true; } )
			.Subscribe(
				( UnityEngine.Object obj ) =>
				{
					data = obj as AcMasterDataHeroStateList;
					isEnd = true;
				}
				);
			while( !isEnd ){
				yield return null;
			}
		}
		m_masterDataLoadState = EMasterDataLoadState.LOADED;
		// StateList登録
		m_recordDic[aCharaId] = data;
		// Setting COMPLETE releases any coroutine waiting in the loop above.
		m_masterDataLoadState = EMasterDataLoadState.COMPLETE;
	}

	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		// Replaces m_masterData before parsing; the per-character dictionary is left untouched.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroStateList>();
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
		return "MasterData/cps_Param_Hero_State";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataHeroStateList;
		// Returns false when the asset is not an AcMasterDataHeroStateList, leaving m_masterData
		// null.
		return null != m_masterData;
	}
}
