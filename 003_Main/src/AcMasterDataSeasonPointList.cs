/*
 * Serializable container for season point records. It is stored as a resource and scanned by id in
 * AcMasterDataSeasonPoint.
 */
using System.Collections.Generic;

public class AcMasterDataSeasonPointList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSeasonPointRecord>			recordList = new List<AcMasterDataSeasonPointRecord>();


	public AcMasterDataSeasonPointList()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSeasonPointRecord site_swap_data_record in this.recordList)
		{
		}
	}
}
