/*
 * Keeps the rotating banner table and answers which banners should show right now. The base class
 * drives loading. It reads the resource named by _getMasterDataName, then either _onDataLoaded or
 * _parseFromJson fills m_masterData, and _clear drops it again. GetVisibleRecords keeps the
 * records whose date window holds the server time and orders them by priority. Until a load has
 * set the table, callers get an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;


/// <summary>
/// マスターデータ - 表示バナー
/// </summary>
public class AcMasterDataRotationBanner : AcMasterDataBase<AcMasterDataRotationBanner>
{
	/// <summary>
	/// Null before a load succeeds and again after _clear. GetVisibleRecords treats null as having
	/// no banners.
	/// </summary>
	private AcMasterDataRotationBannerList		m_masterData;

	#region Inspector member variables

	[UnityEngine.SerializeField]
	public bool									isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataRotationBanner()
	{
	}

	#endregion Constructor / Destructor

	#region Action of MonoBehavior

	protected override void _onStart()
	{
		// Loading starts by itself only when this flag is set. Otherwise some other code must call
		// StartLoadAsync.
		if(isLoadOnStart)
		{
			this.StartLoadAsync();
		}
	}

	#endregion Action of MonoBehavior

	#region Public Interface

	public List<AcMasterDataRotationBannerRecord> GetVisibleRecords()
	{
		if(m_masterData == null)
		{
			return new List<AcMasterDataRotationBannerRecord>();
		}
		// Server time, not device time, decides visibility.
		var now = Network.WebSocket.ServerDateTime.Now();
		// OrderBy is ascending and stable. Priority 1.0 comes before 2.0, and records with equal
		// priority keep their table order.
		return m_masterData.recordList.Where( i => i.BetweenDate(ref now)).OrderBy( i => i.priority).ToList();
	}
	#endregion Public Interface

	protected override UniRx.IObservable<UniRx.Unit> _parseFromJson(string aJsonTxt)
	{
		// The list object is created on the calling thread. The JSON parse itself runs on the
		// thread pool, and its notifications come back on the main thread.
		m_masterData = UnityEngine.ScriptableObject.CreateInstance<AcMasterDataRotationBannerList>();

		return Observable.Create<UniRx.Unit>(
			(obs) =>
			{
				try
				{
					m_masterData.LoadFromJson(aJsonTxt);
				}
				catch (System.Exception e)
				{
					obs.OnError(e);
				}
				obs.OnNext(UniRx.Unit.Default);
				obs.OnCompleted();
				return UniRx.Disposable.Empty;
			}
			).SubscribeOn( Scheduler.ThreadPool ).ObserveOnMainThread();
	}

	public void Dump()
	{
		if(m_masterData != null) { m_masterData.Dump(); }
	}

	#region Implementation of ResourceObject
	protected override string _getMasterDataName () { return "MasterData/cps_Param_Rotation_Banner"; }
	protected override void _clear ()
	{
		m_masterData = null;
		base._clear ();
	}
	protected override bool _onDataLoaded (UnityEngine.Object aObj)
	{
		// Returns false when the loaded object is not a banner list, which leaves m_masterData
		// null.
		m_masterData = aObj as AcMasterDataRotationBannerList;
		return m_masterData != null;
	}
	#endregion Implementation of ResourceObject
}
