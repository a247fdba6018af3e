using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One battle stage: the stage scene (file), and the text ids of its name and description
/// (ARENA_TEXT group).
/// </summary>
[Serializable]
public class AcMasterDataArenaStageInfoRecord
{
	public int id;
	public string file;
	public int name_id;
	public int info_id;

	/// <summary>
	/// Banner image of the stage: BattleMenu/ui_stage_banner_ followed by the file name (a path
	/// chosen here in the style of the other menu images).
	/// </summary>
	public string Banner
	{
		get { return (string)(StringBufferTemporary.Sbt.i + "BattleMenu/ui_stage_banner_" + file); }
	}
}

public class AcMasterDataArenaStageInfoList : ScriptableObject
{
	public List<AcMasterDataArenaStageInfoRecord> recordList = new List<AcMasterDataArenaStageInfoRecord>();
}

/// <summary>
/// The stage master (cps_Param_Arena_Stage_Info). It has no JSON parser of its own: the base
/// fills the list column by column.
/// </summary>
public class AcMasterDataArenaStageInfo : AcMasterDataBase<AcMasterDataArenaStageInfo>
{
	private AcMasterDataArenaStageInfoList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = true;

	public static AcMasterDataArenaStageInfoRecord GetById(int aId)
	{
		if (!IsValid || !Instance.IsReady())
		{
			return null;
		}
		return Instance.m_masterData.recordList.Find(r => r.id == aId);
	}

	/// <summary>A stage picked at random (engine random), or null when none is loaded.</summary>
	public static AcMasterDataArenaStageInfoRecord GetRecordByRandom()
	{
		if (!IsValid || !Instance.IsReady())
		{
			return null;
		}
		return Instance.m_masterData.recordList.Random();
	}

	public List<AcMasterDataArenaStageInfoRecord> GetRecordList()
	{
		return IsReady() ? m_masterData.recordList : new List<AcMasterDataArenaStageInfoRecord>();
	}

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Arena_Stage_Info";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataArenaStageInfoList;
		return m_masterData != null;
	}
}
