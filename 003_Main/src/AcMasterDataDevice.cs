using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Performance score of one device model ("" is the score of any model not listed).</summary>
[Serializable]
public class AcMasterDataDeviceRecord
{
	public string model;
	public float score;
}

public class AcMasterDataDeviceList : ScriptableObject
{
	public List<AcMasterDataDeviceRecord> recordList = new List<AcMasterDataDeviceRecord>();
}

/// <summary>
/// The device score master (cps_Param_Device). It has no JSON parser of its own: the base fills
/// the list column by column.
/// </summary>
public class AcMasterDataDevice : AcMasterDataBase<AcMasterDataDevice>
{
	private AcMasterDataDeviceList m_masterData;

	/// <summary>
	/// The score of this device's model (SystemInfo.deviceModel), else the "" row's, else 0.
	/// </summary>
	public static float GetScore()
	{
		if (!IsValid || !Instance.IsReady())
		{
			return 0f;
		}
		List<AcMasterDataDeviceRecord> list = Instance.m_masterData.recordList;
		AcMasterDataDeviceRecord record = list.Find(r => r.model == SystemInfo.deviceModel);
		if (record == null)
		{
			record = list.Find(r => string.IsNullOrEmpty(r.model));
		}
		return record != null ? record.score : 0f;
	}

	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Device";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataDeviceList;
		return m_masterData != null;
	}
}
