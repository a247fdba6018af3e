/*
 * Serializable container of Reward00 records, loaded as a resource by AcMasterDataSeasonReward00
 * and kept in its m_masterData field.
 */
using System.Collections.Generic;

public class AcMasterDataSeasonReward00List : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSeasonReward00Record>			recordList = new List<AcMasterDataSeasonReward00Record>();


	public AcMasterDataSeasonReward00List()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSeasonReward00Record site_swap_data_record in this.recordList)
		{
		}
	}
}
