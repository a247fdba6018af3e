/*
 * Defines a banned-word record holding a single word, which Plot formats, and the ScriptableObject
 * list that AcMasterDataNgword accepts as its loaded data.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class AcMasterDataNgwordRecord
{
	public string word;

	public void Clear()
	{
	}

	public string Plot()
	{
		return LcUtility.AppendStringList(
			new string[] { word }
			, " : "
		);
	}

}

public class AcMasterDataNgwordList : ScriptableObject
{
	public List<AcMasterDataNgwordRecord> recordList = new List<AcMasterDataNgwordRecord>();

	public void Clear()
	{
	}


	public void Dump()
	{
		foreach (AcMasterDataNgwordRecord record in recordList)
		{
		}
	}
}
