/*
 * Keeps the season table and works out which season the server clock falls in. After each
 * successful load the list is sorted by start00. GetCurrentSeason walks that list and maps the
 * current time onto a season and a State by comparing ticks against start00, start01, end00 and
 * end01. GetCurrentRankedSeason returns the first season whose start00 to end01 span holds the
 * current time. Both methods rely on the table being loaded and sorted in ascending order.
 */
using System.Linq;
using UnityEngine;
using Network;
using Network.WebSocket;


/// <summary>
/// マスターデータ - シーズン一覧
/// </summary>
public class AcMasterDataSeason : AcMasterDataBase<AcMasterDataSeason>
{
	public class SeasonInfo
	{
		public AcMasterDataSeasonRecord season;
		public State state;
	}

	public enum State : int
	{
		OPEN = 0,
		OPEN_BOOST,
		TOTALING,
		RANKED,
	}

	private AcMasterDataSeasonList		m_masterData;

	#region Inspector member variables

	[SerializeField]
	public bool isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataSeason()
	{
	}

	#endregion Constructor / Destructor

	#region Public Interface

	/// <summary>
	/// 現在のシーズンを取得する。ブースト中の場合、ブースト開始前のシーズンで返ってくる。
	/// </summary>
	public SeasonInfo GetCurrentSeason()
	{
		var seasonInfo = new SeasonInfo();
		AcMasterDataSeasonRecord prev = null;

		// Record times are stored as DateTime ticks, so they are compared directly with the server
		// time's ticks.
		long now = ServerDateTime.Now().Ticks;
		foreach (var s in m_masterData.recordList)
		{
			// A time in the gap between the previous season's end01 and this season's start00
			// reports the previous season as RANKED. This test runs before this season's own
			// windows are checked.
			if( prev != null && now >= prev.end01 && now < s.start00)
			{
				seasonInfo.season = prev;
				seasonInfo.state = State.RANKED;
				break;
			}

			// The tests run in order and the first match wins, so each later test only covers time
			// after the earlier windows end. Example with start00=0, start01=10, end00=20,
			// end01=30: now 5 gives OPEN, 15 gives OPEN_BOOST, and 25 gives TOTALING.
			if( now >= s.start00 && now < s.start01)
			{
				seasonInfo.season = s;
				seasonInfo.state = State.OPEN;
				break;
			}

			if( now >= s.start00 && now < s.end00)
			{
				seasonInfo.season = s;
				seasonInfo.state = State.OPEN_BOOST;
				break;
			}

			if( now >= s.start00 && now < s.end01)
			{
				seasonInfo.season = s;
				seasonInfo.state = State.TOTALING;
				break;
			}

			// Only a season that did not match becomes prev for the next gap test.
			prev = s;
		}

		// Null when the current time is before the first season's start00 or at or after the last
		// season's end01.
		if (seasonInfo.season == null)
		{
			return null;
		}
		return seasonInfo;
	}

	/// <summary>
	/// ランキング可能なシーズンを返す。ブースト中（start00 <= now < end00）のシーズンも含めて返すので注意
	/// </summary>
	public AcMasterDataSeasonRecord GetCurrentRankedSeason()
	{
		System.DateTime now = ServerDateTime.Now();
		foreach(var season in m_masterData.recordList)
		{
			// Both bounds are inclusive here: a season matches when start00 <= now <= end01.
			if(season.start00 > now.Ticks) { continue; }
			if(season.end01 < now.Ticks) { continue; }

			return season;
		}

		return null;
	}

	#endregion Public Interface

	#region Action of MonoBehavior

	protected override void _onStart()
	{
		if(isLoadOnStart)
		{
			this.StartLoadAsync();
		}
	}

	#endregion Action of MonoBehavior

	#region Overrides of AcMasterDataBase<AcMasterDataSeason>
	protected override void _onCompleteLoad(bool aIsSuccess)
	{
		// The ascending start00 order is what lets GetCurrentSeason treat each record as coming
		// after prev in time.
		if (aIsSuccess)
		{
			// 開始時間が早い順にソートする
			m_masterData.recordList = m_masterData.recordList.OrderBy(r => r.start00).ToList();
		}
	}
	#endregion

	public void Dump()
	{
		if(m_masterData != null) { m_masterData.Dump(); }
	}

	#region Implementation of ResourceObject
	protected override string _getMasterDataName () { return "MasterData/cps_Param_Season"; }
	protected override void _clear ()
	{
		m_masterData = null;
		base._clear ();
	}
	protected override bool _onDataLoaded (UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataSeasonList;
		return m_masterData != null;
	}
	#endregion Implementation of ResourceObject
}
