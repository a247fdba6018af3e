/*
 * Keeps the single board reward table and finds a record by hero and line number. The base class
 * loads the resource named by _getMasterDataName and hands it to _onDataLoaded, which stores the
 * list. GetRecordByKey reads the table only after IsReady reports that loading has finished.
 */
using UnityEngine;


/// <summary>
/// マスターデータ - シングル段階報酬
/// </summary>
public class AcMasterDataSingleBoardReward : AcMasterDataBase<AcMasterDataSingleBoardReward>
{
	private AcMasterDataSingleBoardRewardList		m_masterData;

	#region Inspector member variables

	[SerializeField]
	public bool isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataSingleBoardReward()
	{
	}

	#endregion Constructor / Destructor

	public AcMasterDataSingleBoardRewardRecord  GetRecordByKey(int heroId, int lineNo)
	{
		// Until loading finishes there is no table to scan, so null is returned.
		if (!IsReady())
		{
			return null;
		}

		// Linear scan for the first record whose hero_id and line_no both match. Returns null when
		// none do.
		for (int i = 0; i < m_masterData.recordList.Count; i++)
		{
			if (m_masterData.recordList[i].hero_id == heroId &&
				m_masterData.recordList[i].line_no == lineNo)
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
	protected override string _getMasterDataName () { return "MasterData/cps_Param_Single_Board_Reward"; }
	protected override void _clear ()
	{
		m_masterData = null;
		base._clear ();
	}
	protected override bool _onDataLoaded (UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataSingleBoardRewardList;
		return m_masterData != null;
	}
	#endregion Implementation of ResourceObject
}
