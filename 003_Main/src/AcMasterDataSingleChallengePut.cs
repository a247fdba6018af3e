/*
 * Loads the single challenge placement table through the base class and keeps it in m_masterData.
 * Loading starts in _onStart when isLoadOnStart is set. _clear drops the table before the base
 * class clears its own state.
 */
using UnityEngine;


/// <summary>
/// マスターデータ - シングルチャレンジ配置CSVファイル管理
/// </summary>
public class AcMasterDataSingleChallengePut : AcMasterDataBase<AcMasterDataSingleChallengePut>
{
	private AcMasterDataSingleChallengePutList		m_masterData;

	#region Inspector member variables

	[SerializeField]
	public bool isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataSingleChallengePut()
	{
	}

	#endregion Constructor / Destructor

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
	protected override string _getMasterDataName () { return "MasterData/cps_Param_Single_Challenge_Put"; }
	protected override void _clear ()
	{
		m_masterData = null;
		base._clear ();
	}
	protected override bool _onDataLoaded (UnityEngine.Object aObj)
	{
		// A loaded object of any other type gives false and leaves the table null.
		m_masterData = aObj as AcMasterDataSingleChallengePutList;
		return m_masterData != null;
	}
	#endregion Implementation of ResourceObject
}
