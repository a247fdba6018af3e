/*
 * Serializable container of single challenge records, scanned by hero_id and challenge_no in
 * AcMasterDataSingleChallenge.
 */
using System.Collections.Generic;

public class AcMasterDataSingleChallengeList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSingleChallengeRecord>			recordList = new List<AcMasterDataSingleChallengeRecord>();


	public AcMasterDataSingleChallengeList()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSingleChallengeRecord site_swap_data_record in this.recordList)
		{
		}
	}
}
