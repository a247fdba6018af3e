/*
 * Serializable container of board reward records. AcMasterDataSingleBoardReward scans it by
 * hero_id and line_no pairs.
 */
using System.Collections.Generic;

public class AcMasterDataSingleBoardRewardList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSingleBoardRewardRecord>			recordList = new List<AcMasterDataSingleBoardRewardRecord>();


	public AcMasterDataSingleBoardRewardList()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSingleBoardRewardRecord site_swap_data_record in this.recordList)
		{
		}
	}
}
