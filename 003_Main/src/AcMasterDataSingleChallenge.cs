/*
 * Keeps the single challenge table and finds a record by hero and challenge number. The base class
 * loads the resource named by _getMasterDataName, and _onDataLoaded stores the list.
 * GetRecordByKey returns null until IsReady reports that loading is complete.
 */
using UnityEngine;


/// <summary>
/// マスターデータ - Singleチャレンジ
/// </summary>
public class AcMasterDataSingleChallenge : AcMasterDataBase<AcMasterDataSingleChallenge>
{
	private AcMasterDataSingleChallengeList		m_masterData;

	#region Inspector member variables

	[SerializeField]
	public bool isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataSingleChallenge()
	{
	}

	#endregion Constructor / Destructor

	public AcMasterDataSingleChallengeRecord GetRecordByKey(int heroId, int challengeNo)
	{
		// Null before loading has finished.
		if (!IsReady())
		{
			return null;
		}

		// Linear scan for the first record matching both hero_id and challenge_no. Returns null
		// when none match.
		for (int i = 0; i < m_masterData.recordList.Count; i++)
		{
			if (m_masterData.recordList[i].hero_id == heroId &&
				m_masterData.recordList[i].challenge_no == challengeNo)
			{
				return m_masterData.recordList[i];
			}
		}
		return null;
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
	protected override string _getMasterDataName () { return "MasterData/cps_Param_Single_Challenge"; }
	protected override void _clear ()
	{
		m_masterData = null;
		base._clear ();
	}
	protected override bool _onDataLoaded (UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataSingleChallengeList;
		return m_masterData != null;
	}
	#endregion Implementation of ResourceObject
}
