/*
 * Owns the hero level master list and answers id and level queries on it once loading is done.
 * After a successful load, _onCompleteLoad builds each record's level list, which
 * GetRatioByIdLevel needs. _dbgResourceLoadImmediate runs the same steps synchronously from
 * Resources.
 */
using UnityEngine;
using System;
using UniRx;

/// <summary>
/// キャラレベルデータ管理
/// </summary>
public class AcMasterDataHeroLevel : AcMasterDataBase<AcMasterDataHeroLevel>
{
	private AcMasterDataHeroLevelList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = true;

	/// <summary>
	/// Get record by id
	/// 
	/// AcMasterDataHeroLevel.Instance.GetRecordById(3);
	/// </summary>
	/// <param name="aId">ID</param>
	/// <returns>records</returns>
	public AcMasterDataHeroLevelRecord GetRecordById(int aId)
	{
		// Returns null before the load finishes; the lookup itself reads the singleton Instance,
		// not this component.
		if(!IsReady()){
			return null;
		}
		return AcMasterDataHeroLevel.Instance.m_masterData.GetRecordById(aId);
	}

	/// <summary>
	/// Get ratio record by id level
	/// 
	/// float res = AcMasterDataHeroLevel.Instance.GetRatioByIdLevel(3,3);
	/// </summary>
	public float GetRatioByIdLevel(int aId, int aLevel)
	{
		
		// 0f here is the same value returned for an unknown id, so callers cannot tell the two
		// cases apart.
		if(!IsReady()){
			return 0f;
		}
		return AcMasterDataHeroLevel.Instance.m_masterData.GetRatioByIdLevel(aId, aLevel);
	}

	protected override void _onStart()
	{
		if( isLoadOnStart )
		{
			StartLoadAsync();
		}
	}

	protected override void _onCompleteLoad( bool aIsSuccess )
	{
		// Must happen before any ratio lookup, because GetRatioByLevel indexes the lists that
		// ToLevelList fills.
		if( aIsSuccess )
		{
			// 元データを扱いやすくするための連結
			m_masterData.ToLevelList();
		}
	}

	/// <summary>
	/// デバッグ用緊急使用
	/// 他からは使わないこと
	/// </summary>
	/// <param name="aGo"></param>
	public static void _dbgResourceLoadImmediate( ref GameObject aGo )
	{
		// Does nothing when an instance is already valid. Otherwise it adds the component to aGo,
		// creating the object if it is null, and the caller gets that object back through ref.
		if(AcMasterDataHeroLevel.IsValid){
			return;
		}
		if( aGo == null ) {
			aGo = new GameObject();
		}
		AcMasterDataHeroLevel _ = aGo.AddComponent <AcMasterDataHeroLevel>();
		// Loads the asset synchronously, marks the state COMPLETE, then runs _onCompleteLoad so
		// the level lists exist, just as after an async load.
		_._onDataLoaded(Resources.Load( _._getMasterDataName() ));
		_.m_masterDataLoadState = EMasterDataLoadState.COMPLETE;
		_._onCompleteLoad(true);
	}
	protected override UniRx.IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroLevelList>();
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
		// A path under a Resources folder, since _dbgResourceLoadImmediate passes it to
		// Resources.Load.
		return "MasterData/cps_Param_Hero_Level";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataHeroLevelList;
		return null != m_masterData;
	}
}
