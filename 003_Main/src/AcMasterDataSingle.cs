/*
 * Singleton component for single-player PvE master data. It exposes only an isLoadOnStart
 * inspector flag.
 */
using UnityEngine;
using UniRx;
using MiniJSON;


/// <summary>
/// マスターデータ - シングルPvE
/// </summary>
public class AcMasterDataSingle : Singleton<AcMasterDataSingle>
{
	#region Inspector member variables

	[SerializeField]
	public bool isLoadOnStart = true;

	#endregion Inspector member variables

	#region Constructor / Destructor

	public AcMasterDataSingle()
	{
	}

	#endregion Constructor / Destructor
}
