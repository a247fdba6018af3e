/*
 * Serves mission-for-all records through the shared master-data base. It either adopts a loaded
 * AcMasterDataMissionForAllList asset or builds one by parsing JSON on the thread pool and
 * resuming on the main thread.
 */
using UnityEngine;
using UniRx;
using MiniJSON;

public class AcMasterDataMissionForAll : AcMasterDataBase<AcMasterDataMissionForAll>
{
	//	Private members

	private AcMasterDataMissionForAllList m_masterData = null;

	//	Public members

	[SerializeField]
	public bool isLoadOnStart = true;

	//	Public methods

	public AcMasterDataMissionForAllRecord GetRecordById(int aId)
	{
		// Lookups return null until the base reports the data ready.
		if (IsReady() == false)
		{
			return null;
		}

		return m_masterData.GetRecordById(aId);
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
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataMissionForAllList>();

		return Observable
			.Create<Unit>(observer =>
		{
			try
			{
				// Only this call runs on the thread pool; the list itself was created on the
				// calling thread.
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
		return "MasterData/cps_Param_Mission_For_All";
	}

	protected override void _clear()
	{
		// Dropping the list makes later lookups depend on a fresh load.
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(Object aObj)
	{
		m_masterData = aObj as AcMasterDataMissionForAllList;
		// Fails when the loaded object is not a mission-for-all list.
		return (m_masterData != null);
	}

}
