/*
 * Serializable container of bot records. It can search itself by bot_id, returning the first
 * match, or null for an empty list or a missing id.
 */
using System.Collections.Generic;
using System;

public class AcMasterDataSingleBotList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSingleBotRecord>			recordList = new List<AcMasterDataSingleBotRecord>();


	public AcMasterDataSingleBotList()
	{
	}

	public void Clear()
	{
	}

	public AcMasterDataSingleBotRecord GetRecordById(int aId)
	{
		if (recordList == null || recordList.Count <= 0)
		{
			return null;
		}
		for (int i = 0; i < recordList.Count; i++)
		{
			// A duplicate bot_id is never returned, because the first match ends the search.
			if (recordList[i].bot_id  == aId)
			{
				return recordList[i];
			}
		}
		return null;
	}

	public void Dump()
	{
		foreach (AcMasterDataSingleBotRecord site_swap_data_record in this.recordList)
		{
		}
	}
}
