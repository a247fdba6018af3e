/*
 * Serializable container of BGM records, kept as a resource asset. Its recordList holds one entry
 * per track.
 */
using System.Collections.Generic;

public class AcMasterDataSoundBgmList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataSoundBgmRecord>			recordList = new List<AcMasterDataSoundBgmRecord>();


	public AcMasterDataSoundBgmList()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataSoundBgmRecord site_swap_data_record in this.recordList)
		{
		}
	}
}
