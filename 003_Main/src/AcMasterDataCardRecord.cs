using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One card of the card master: growth ranges of its stats (min at level 1, max at the top
/// level), its skill, rarity (star_max), attribute, and the text ids of its name and description
/// (CARD text group).
/// </summary>
[Serializable]
public class AcMasterDataCardRecord
{
	public int id;
	public int text_name;
	public int text_info;
	public string file;
	public int attr_type;
	public int star_max;
	public int display_type;
	public int display_order;
	/// <summary>Battle rank needed to own the card (unowned cards above the player's best rank are locked).</summary>
	public structure.BattleRank rank;
	/// <summary>Rank label group of the card (a MASTER_CPS_DEFINE_ALL rank value).</summary>
	public int get_rank;
	/// <summary>Nonzero for an event card: the event group it is listed under.</summary>
	public int is_event;
	public int exp_reward;
	public int skill_id;
	public int level_growth;
	public int skill_growth;
	public float life_min;
	public float life_max;
	public float def_min;
	public float def_max;
	public float at_min;
	public float at_max;
	public float at_attr_min;
	public float at_attr_max;
	public float mv_speed_min;
	public float mv_speed_max;
	public float timer_skill_min;
	public float timer_skill_max;


	public string Name()
	{
		return AcMasterDataText.GetText(TEXT_GROUP_INDEX.CARD, text_name);
	}


	/// <summary>Deck image: for file F, CardUI/Deck00/ui_game_deck_F (the dummy is card9999).</summary>
	public string DeckImage()
	{
		return (string)(StringBufferTemporary.Sbt.i + "CardUI/Deck00/ui_game_deck_" + file);
	}

	/// <summary>
	/// Rarity frame: CardUI/Rarity/ui_game_deck_rarity followed by star_max - 1 in two digits.
	/// The folder and name are chosen here, in the style of the other card paths.
	/// </summary>
	public string ImageRarity()
	{
		return (string)(StringBufferTemporary.Sbt.i + "CardUI/Rarity/ui_game_deck_rarity" + StringBufferTemporary.Sbt.ToStringBuilder(star_max - 1, 2));
	}

	public string Plot()
	{
		return LcUtility.AppendStringList(new string[] { id.ToString(), file, attr_type.ToString(), star_max.ToString(), skill_id.ToString() }, " : ");
	}
}

/// <summary>
/// Every card record. LoadFromJson replaces the list from a JSON array of objects keyed by column
/// name (camelCase: "id", "textName", "lifeMin", ...); a missing column takes its default.
/// </summary>
public class AcMasterDataCardList : ScriptableObject
{
	public List<AcMasterDataCardRecord> recordList = new List<AcMasterDataCardRecord>();


	/// <summary>The first record with the id, or null.</summary>
	public AcMasterDataCardRecord GetRecordById(int aId)
	{
		for (int i = 0, count = recordList.Count; i < count; i++)
		{
			if (recordList[i].id == aId)
			{
				return recordList[i];
			}
		}
		return null;
	}

	/// <summary>The record at the index, or null when out of range.</summary>
	public AcMasterDataCardRecord GetRecordByIndex(int aIndex)
	{
		if (aIndex < 0 || aIndex >= recordList.Count)
		{
			return null;
		}
		return recordList[aIndex];
	}

	public void Dump()
	{
		foreach (AcMasterDataCardRecord record in recordList)
		{
			Debug.Log(record.Plot());
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		recordList.Clear();
		int lineCount = 0;
		IList jsonList = MiniJSON.Json.Deserialize(aJsonTxt) as IList;
		foreach (IDictionary data in jsonList)
		{
			++lineCount;
			AcMasterDataCardRecord record = new AcMasterDataCardRecord();
			string key = string.Empty;
			try
			{
				key = "id"; record.id = _int(data, key);
				key = "textName"; record.text_name = _int(data, key);
				key = "textInfo"; record.text_info = _int(data, key);
				key = "file"; record.file = data.Contains(key) ? (string)data[key] : string.Empty;
				key = "attrType"; record.attr_type = _int(data, key);
				key = "starMax"; record.star_max = _int(data, key);
				key = "displayType"; record.display_type = _int(data, key);
				key = "displayOrder"; record.display_order = _int(data, key);
				key = "rank"; record.rank = (structure.BattleRank)_int(data, key);
				key = "getRank"; record.get_rank = _int(data, key);
				key = "isEvent"; record.is_event = _int(data, key);
				key = "expReward"; record.exp_reward = _int(data, key);
				key = "skillId"; record.skill_id = _int(data, key);
				key = "levelGrowth"; record.level_growth = _int(data, key);
				key = "skillGrowth"; record.skill_growth = _int(data, key);
				key = "lifeMin"; record.life_min = _float(data, key);
				key = "lifeMax"; record.life_max = _float(data, key);
				key = "defMin"; record.def_min = _float(data, key);
				key = "defMax"; record.def_max = _float(data, key);
				key = "atMin"; record.at_min = _float(data, key);
				key = "atMax"; record.at_max = _float(data, key);
				key = "atAttrMin"; record.at_attr_min = _float(data, key);
				key = "atAttrMax"; record.at_attr_max = _float(data, key);
				key = "mvSpeedMin"; record.mv_speed_min = _float(data, key);
				key = "mvSpeedMax"; record.mv_speed_max = _float(data, key);
				key = "timerSkillMin"; record.timer_skill_min = _float(data, key);
				key = "timerSkillMax"; record.timer_skill_max = _float(data, key);
			}
			catch (Exception e)
			{
				throw new Exception(String.Format("line:{0}, column:{1}\n{2}", lineCount, key, e.ToString()));
			}
			recordList.Add(record);
		}
	}

	private static int _int(IDictionary aData, string aKey)
	{
		return aData.Contains(aKey) ? (int)Convert.ToInt64(aData[aKey]) : default(int);
	}

	private static float _float(IDictionary aData, string aKey)
	{
		return aData.Contains(aKey) ? (float)Convert.ToDouble(aData[aKey]) : default(float);
	}
}
