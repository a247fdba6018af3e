/*
 * Holds the random-mission table and looks entries up by id. Data comes as an asset through
 * _onDataLoaded or as JSON through _parseFromJson. _parseFromJson replaces the list at once, fills
 * it on a thread-pool thread and emits on the main thread. _onStart starts loading when
 * isLoadOnStart is set.
 */
using UnityEngine;
using UniRx;
using MiniJSON;

public class AcMasterDataRandomMission : AcMasterDataBase<AcMasterDataRandomMission>
{
	//	Private members

	private AcMasterDataRandomMissionList m_masterData = null;

	//	Public members

	[SerializeField]
	public bool isLoadOnStart = true;
	
	//	Public methods

	public AcMasterDataRandomMissionRecord GetRecordById(int aId)
	{
		// Linear scan that returns the first row with that id, so duplicates resolve to the
		// earliest. Returns null when nothing is loaded or no row matches.
		if (m_masterData == null ||
			m_masterData.recordList == null ||
			m_masterData.recordList.Count <= 0)
		{
			return null;
		}
		var recordList = m_masterData.recordList;
		for (var i = 0; i < recordList.Count; ++i)
		{
			if (recordList[i].id == aId)
			{
				return recordList[i];
			}
		}
		return null;
	}

	//	Protected methods

	/** 開始時の処理 */

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}
	
	protected override IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataRandomMissionList>();

		return Observable
			.Create<Unit>(observer =>
		{
			try
			{
				m_masterData.LoadFromJson(aJsonTxt);
			}
			catch(System.Exception e)
			{
				observer.OnError(e);
			}

			//	スレッドはここまで！				
			observer.OnNext(Unit.Default);

			observer.OnCompleted();
			return Disposable.Empty;
		})
		.SubscribeOn(UniRx.Scheduler.ThreadPool)
		.ObserveOnMainThread()
		;
	}

	/** ダンプ */
	public void Dump()
	{
		if (m_masterData != null)
		{
			m_masterData.Dump();
		}
	}


	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Random_Mission";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(Object aObj)
	{
		m_masterData = aObj as AcMasterDataRandomMissionList;
		return (m_masterData != null);
	}

}
