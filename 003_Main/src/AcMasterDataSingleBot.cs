/*
 * Keeps the single-mode bot table and returns a bot by id. The base class loads the resource named
 * by _getMasterDataName, and _onDataLoaded stores the list. GetRecordById checks IsReady before
 * handing the search to the list's own lookup.
 */
using UnityEngine;


/// <summary>
/// マスターデータ - シングルBot
/// </summary>
public class AcMasterDataSingleBot : AcMasterDataBase<AcMasterDataSingleBot>
{
	private AcMasterDataSingleBotList		m_masterData;


	#region Inspector member variables

	[SerializeField]
	public bool isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataSingleBot()
	{
	}

	#endregion Constructor / Destructor

	public AcMasterDataSingleBotRecord GetRecordById(int aId)
	{
		// Null before loading has finished.
		if (!IsReady())
		{
			return null;
		}

		// The list does the search and returns null when no bot_id matches.
		return m_masterData.GetRecordById(aId);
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
	protected override string _getMasterDataName () { return "MasterData/cps_Param_Single_Bot"; }
	protected override void _clear ()
	{
		m_masterData = null;
		base._clear ();
	}
	protected override bool _onDataLoaded (UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataSingleBotList;
		return m_masterData != null;
	}
	#endregion Implementation of ResourceObject
}
