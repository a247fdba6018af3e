/*
 * Serializable container of challenge placement records, loaded as a resource by
 * AcMasterDataSingleChallengePut.
 */
using System.Collections.Generic;

public class AcMasterDataSingleChallengePutList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSingleChallengePutRecord>			recordList = new List<AcMasterDataSingleChallengePutRecord>();


	public AcMasterDataSingleChallengePutList()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSingleChallengePutRecord site_swap_data_record in this.recordList)
		{
		}
	}
}
