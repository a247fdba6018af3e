/*
 * Serializable container of Reward01 records, loaded as a resource by AcMasterDataSeasonReward01
 * and kept in its m_masterData field.
 */
using System.Collections.Generic;

public class AcMasterDataSeasonReward01List : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSeasonReward01Record>			recordList = new List<AcMasterDataSeasonReward01Record>();


	public AcMasterDataSeasonReward01List()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSeasonReward01Record site_swap_data_record in this.recordList)
		{
		}
	}
}
