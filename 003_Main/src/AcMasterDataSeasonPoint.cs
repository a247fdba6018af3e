/*
 * Keeps the season point table and looks records up by id through the static GetById and
 * GetByRank. The base class loads the resource named by _getMasterDataName. _onDataLoaded then
 * stores the list that these lookups scan.
 */
using UnityEngine;


/// <summary>
/// マスターデータ - シーズン獲得ポイント
/// </summary>
public class AcMasterDataSeasonPoint : AcMasterDataBase<AcMasterDataSeasonPoint>
{
	private AcMasterDataSeasonPointList		m_masterData;

	#region Inspector member variables

	[SerializeField]
	public bool isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataSeasonPoint()
	{
	}

	#endregion Constructor / Destructor

	public static AcMasterDataSeasonPointRecord GetById(int aId)
	{
		// Returns null when no valid singleton instance exists.
		if (!Singleton<AcMasterDataSeasonPoint>.IsValid)
		{
			return null;
		}

		// Linear scan where the first record with a matching id wins. Any later record with the
		// same id is never returned.
		for (int i = 0, n = Instance.m_masterData.recordList.Count; i < n; i++)
		{
			if (Instance.m_masterData.recordList[i].id == aId)
			{
				return Instance.m_masterData.recordList[i];
			}
		}

		return null;
	}

	public static AcMasterDataSeasonPointRecord GetByRank(structure.BattleRank aRank)
	{
		// The rank's enum value is used directly as the record id.
		return GetById((int)aRank);
	}

	#region Action of MonoBehavior

	protected override void _onStart()
	{
		if(isLoadOnStart)
		{
			this.StartLoadAsync();
		}
	}

	#endregion Action of MonoBehavior

	public void Dump()
	{
		if(m_masterData != null) { m_masterData.Dump(); }
	}

	#region Implementation of ResourceObject
	protected override string _getMasterDataName () { return "MasterData/cps_Param_Season_Point"; }
	protected override void _clear ()
	{
		m_masterData = null;
		base._clear ();
	}
	protected override bool _onDataLoaded (UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataSeasonPointList;
		return m_masterData != null;
	}
	#endregion Implementation of ResourceObject
}
