/*
 * Serializable container of season records loaded as a resource. AcMasterDataSeason reorders
 * recordList by start00 after each successful load.
 */
using System.Collections.Generic;

public class AcMasterDataSeasonList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSeasonRecord>			recordList = new List<AcMasterDataSeasonRecord>();


	public AcMasterDataSeasonList()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSeasonRecord site_swap_data_record in this.recordList)
		{
		}
	}
}
