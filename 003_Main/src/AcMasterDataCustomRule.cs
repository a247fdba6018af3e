using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One battle rule of the custom/competition rule master: the regulation type, its selectable
/// values, the default one (default_idx; negative marks a rule not shown), the value an official
/// competition uses (competition_idx; negative when it has none), the label text id (ARENA_TEXT
/// group) and the display format of a value.
/// </summary>
[Serializable]
public class AcMasterDataCustomRuleRecord
{
	public int id;
	public int type;
	public int text_label;
	public string formatter;
	public int default_idx;
	public int competition_idx;
	public int invalid_compe;
	public List<float> values = new List<float>();

	public string Label()
	{
		return AcMasterDataText.GetText(TEXT_GROUP_INDEX.ARENATEXT, text_label);
	}

	public List<float> ValueList()
	{
		return values;
	}

	/// <summary>The value at default_idx, the first for a rule not shown (the room's audience cap); 0 when there is none.</summary>
	public float DefaultValue()
	{
		return _valueAt(Math.Max(0, default_idx));
	}

	public bool HasCompetitionValue()
	{
		return competition_idx >= 0 && competition_idx < values.Count;
	}

	public float CompetitionValue()
	{
		return _valueAt(competition_idx);
	}

	private float _valueAt(int aIndex)
	{
		return (aIndex >= 0 && aIndex < values.Count) ? values[aIndex] : 0f;
	}
}

public class AcMasterDataCustomRuleList : ScriptableObject
{
	public List<AcMasterDataCustomRuleRecord> recordList = new List<AcMasterDataCustomRuleRecord>();
}

/// <summary>
/// The battle rule master (cps_Param_Custom_Rule). It has no JSON parser of its own: the base
/// fills the list column by column.
/// </summary>
public class AcMasterDataCustomRule : AcMasterDataBase<AcMasterDataCustomRule>
{
	private AcMasterDataCustomRuleList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = false;

	/// <summary>The rules in table order; without aIsAll the rules not shown (default_idx &lt; 0) are left out.</summary>
	public List<AcMasterDataCustomRuleRecord> GetRecordList(bool aIsAll = false)
	{
		List<AcMasterDataCustomRuleRecord> list = new List<AcMasterDataCustomRuleRecord>();
		if (!IsReady())
		{
			return list;
		}
		foreach (AcMasterDataCustomRuleRecord record in m_masterData.recordList)
		{
			if (aIsAll || record.default_idx >= 0)
			{
				list.Add(record);
			}
		}
		return list;
	}

	public AcMasterDataCustomRuleRecord GetRecordByType(int aType)
	{
		if (!IsReady())
		{
			return null;
		}
		return m_masterData.recordList.Find(r => r.type == aType);
	}

	public AcMasterDataCustomRuleRecord GetRecordByType(common.BattleRegulation.RegulationType aType)
	{
		return GetRecordByType((int)aType);
	}

	/// <summary>
	/// The official competition rules: every rule, on with its competition value where it has
	/// one, otherwise off at its default.
	/// </summary>
	public List<common.BattleRegulation> GetOfficialBattleRegulationList()
	{
		List<common.BattleRegulation> list = new List<common.BattleRegulation>();
		foreach (AcMasterDataCustomRuleRecord record in GetRecordList(true))
		{
			common.BattleRegulation regulation = new common.BattleRegulation();
			regulation.type = (common.BattleRegulation.RegulationType)record.type;
			regulation.enabled = record.HasCompetitionValue();
			regulation.SetValue(record.HasCompetitionValue() ? record.CompetitionValue() : record.DefaultValue());
			list.Add(regulation);
		}
		return list;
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
		return "MasterData/cps_Param_Custom_Rule";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		m_masterData = aObj as AcMasterDataCustomRuleList;
		return m_masterData != null;
	}
}
