/*
 * Defines the row and container types of the general parameter table: each row pairs a name with
 * six float params, and the list asset holds the rows in load order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AcMasterDataAllRecord
{
	public void Clear()
	{
	}

	public float GetParamByIndex(int aIndex)
	{
		// Maps index 0 to 5 onto param1 to param6; any other index logs a warning and returns 0.
		switch (aIndex)
		{
		case 0:
			return this.param1;
		case 1:
			return this.param2;
		case 2:
			return this.param3;
		case 3:
			return this.param4;
		case 4:
			return this.param5;
		case 5:
			return this.param6;
		default:
			Debug.LogWarning("invalid index.");
			return 0f;
		}
	}

	public string Plot()
	{
		// Joins the name and the params with " : " for logging.
		return LcUtility.AppendStringList(new string[]
		{
			this.name,
			this.param1.ToString(),
			this.param2.ToString(),
			this.param3.ToString(),
			this.param4.ToString(),
			this.param5.ToString(),
			this.param6.ToString()
		}, " : ");
	}

	public string name;

	public float param1;

	public float param2;

	public float param3;

	public float param4;

	public float param5;

	public float param6;
}
public class AcMasterDataAllList : ScriptableObject
{
	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataAllRecord acMasterDataAllRecord in this.recordList)
		{
		}
	}

	public List<AcMasterDataAllRecord> recordList = new List<AcMasterDataAllRecord>();
}
