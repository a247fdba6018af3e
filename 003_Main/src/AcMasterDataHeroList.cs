/*
 * Holds the hero master table as a Unity ScriptableObject and fills it from a JSON array of
 * objects, one AcMasterDataHeroRecord per element. LoadFromJson rebuilds recordList from scratch:
 * it reads each known key into a record field and fills absent keys with a default.
 * GetRecordByShortName then finds a record by its file value. Lookups only see what the last load
 * produced. A failed load throws an exception naming the element number and the key being read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniJSON;

/// <summary>
/// A ScriptableObject with a public list, so Unity can keep the loaded records inside an asset.
/// </summary>
public class AcMasterDataHeroList : ScriptableObject
{
	/// <summary>
	/// Keeps the order of the JSON array; lookups return the first match in this order.
	/// </summary>
	public List<AcMasterDataHeroRecord> recordList = new List<AcMasterDataHeroRecord>();

	public void Clear()
	{
	}

	/// <summary>
	/// Scans the list and returns the first record whose NameShortcut, which is its file field,
	/// equals aShortName under ordinal, case-sensitive string equality. A later record with the
	/// same file is never returned, and no match gives null.
	/// </summary>
	public AcMasterDataHeroRecord GetRecordByShortName(string aShortName)
	{
		// Null or empty input returns null before scanning, so a record whose file is empty (the
		// default when the key is missing) is never found here.
		if(string.IsNullOrEmpty(aShortName))
		{
			return null;
		}
		for (int l_index = 0; l_index < this.recordList.Count; l_index++) 
		{
			AcMasterDataHeroRecord l_record = this.recordList[l_index];
			if(l_record.NameShortcut == aShortName)
				return l_record;
		}
		return null;
	}

	public void Dump()
	{
		foreach (var l_record in this.recordList)
		{
		}
	}

	/// <summary>
	/// Replaces recordList with one record per element of the JSON array in aJsonTxt. Each element
	/// must be a JSON object. Each key is read with a cast that must match the type MiniJSON boxed
	/// it as. A missing key gives false, 0, 0f or string.Empty.
	/// </summary>
	public void LoadFromJson(string aJsonTxt)
	{
		// Clearing first makes a reload replace the list instead of appending to it; if a later
		// element fails, the list keeps only the records read before it.
		this.recordList.Clear();

		// Counts array elements from 1, not lines of text; the catch reports it as "line".
		int l_lineCount = 0;

		// If the text is not a JSON array, the as-cast gives null and the foreach below throws.
		IList l_jsonList = MiniJSON.Json.Deserialize(aJsonTxt) as IList;
		// foreach casts each element to IDictionary outside the try, so a non-object element
		// throws without the line/column message.
		foreach (IDictionary l_data in l_jsonList)
		{
			++l_lineCount;
			
			AcMasterDataHeroRecord l_record = new AcMasterDataHeroRecord();

			// Set to the key before each read, so the catch can name the key whose cast failed.
			string l_key = string.Empty;
			try 
			{
				l_key = "seCheck";
				if (l_data.Contains("seCheck"))
				{
					// A JSON null or a non-boolean value makes this unboxing cast throw.
					l_record.se_check = (bool)l_data["seCheck"];
				}
				else
				{
					l_record.se_check = default(bool);
				}
				
				l_key = "voiceCheck";
				if (l_data.Contains("voiceCheck"))
				{
					l_record.voice_check = (bool)l_data["voiceCheck"];
				}
				else
				{
					l_record.voice_check = default(bool);
				}
				
				l_key = "id";
				if (l_data.Contains("id"))
				{
					// MiniJSON boxes whole numbers as long, so the value is unboxed as long and
					// then narrowed to int; unboxing straight to int would throw. A value written
					// with a decimal point, such as 5.0, arrives as double and this cast fails.
					l_record.id = (int)((long)l_data["id"]);
				}
				else
				{
					l_record.id = default(int);
				}
				
				l_key = "file";
				if (l_data.Contains("file"))
				{
					// A JSON null here leaves file null rather than string.Empty.
					l_record.file = (string)l_data["file"];
				}
				else
				{
					l_record.file = string.Empty;
				}
				
				l_key = "textName";
				if (l_data.Contains("textName"))
				{
					l_record.text_name = (int)((long)l_data["textName"]);
				}
				else
				{
					l_record.text_name = default(int);
				}
				
				l_key = "textShortName";
				if (l_data.Contains("textShortName"))
				{
					l_record.text_short_name = (int)((long)l_data["textShortName"]);
				}
				else
				{
					l_record.text_short_name = default(int);
				}
				
				l_key = "textInfo";
				if (l_data.Contains("textInfo"))
				{
					l_record.text_info = (int)((long)l_data["textInfo"]);
				}
				else
				{
					l_record.text_info = default(int);
				}
				
				l_key = "bgmId";
				if (l_data.Contains("bgmId"))
				{
					l_record.bgm_id = (int)((long)l_data["bgmId"]);
				}
				else
				{
					l_record.bgm_id = default(int);
				}
				
				l_key = "pvUrl";
				if (l_data.Contains("pvUrl"))
				{
					l_record.pv_url = (int)((long)l_data["pvUrl"]);
				}
				else
				{
					l_record.pv_url = default(int);
				}

				l_key = "textIllust";
				if (l_data.Contains("textIllust"))
				{
					l_record.text_illust = (int)((long)l_data["textIllust"]);
				}
				else
				{
					l_record.text_illust = default(int);
				}

				l_key = "textCv";
				if (l_data.Contains("textCv"))
				{
					l_record.text_cv = (int)((long)l_data["textCv"]);
				}
				else
				{
					l_record.text_cv = default(int);
				}

				l_key = "textVariation";
				if (l_data.Contains("textVariation"))
				{
					l_record.text_variation = (string)l_data["textVariation"];
				}
				else
				{
					l_record.text_variation = string.Empty;
				}
				
				l_key = "displayOrder";
				if (l_data.Contains("displayOrder"))
				{
					l_record.display_order = (int)((long)l_data["displayOrder"]);
				}
				else
				{
					l_record.display_order = default(int);
				}

				l_key = "heroType";
				if (l_data.Contains("heroType"))
				{
					l_record.hero_type = (int)((long)l_data["heroType"]);
				}
				else
				{
					l_record.hero_type = default(int);
				}

				l_key = "lifeMin";
				if (l_data.Contains("lifeMin"))
				{
					// Float fields unbox as double. A whole number written without a decimal
					// point, such as 100, is boxed as long, so this cast throws and the error
					// reports column lifeMin.
					l_record.life_min = (float)((double)l_data["lifeMin"]);
				}
				else
				{
					l_record.life_min = default(float);
				}

				l_key = "lifeMax";
				if (l_data.Contains("lifeMax"))
				{
					l_record.life_max = (float)((double)l_data["lifeMax"]);
				}
				else
				{
					l_record.life_max = default(float);
				}

				l_key = "lifeGrowth";
				if (l_data.Contains("lifeGrowth"))
				{
					l_record.life_growth = (int)((long)l_data["lifeGrowth"]);
				}
				else
				{
					l_record.life_growth = default(int);
				}

				l_key = "defMin";
				if (l_data.Contains("defMin"))
				{
					l_record.def_min = (float)((double)l_data["defMin"]);
				}
				else
				{
					l_record.def_min = default(float);
				}

				l_key = "defMax";
				if (l_data.Contains("defMax"))
				{
					l_record.def_max = (float)((double)l_data["defMax"]);
				}
				else
				{
					l_record.def_max = default(float);
				}

				l_key = "defGrowth";
				if (l_data.Contains("defGrowth"))
				{
					l_record.def_growth = (int)((long)l_data["defGrowth"]);
				}
				else
				{
					l_record.def_growth = default(int);
				}

				l_key = "atMin";
				if (l_data.Contains("atMin"))
				{
					l_record.at_min = (float)((double)l_data["atMin"]);
				}
				else
				{
					l_record.at_min = default(float);
				}

				l_key = "atMax";
				if (l_data.Contains("atMax"))
				{
					l_record.at_max = (float)((double)l_data["atMax"]);
				}
				else
				{
					l_record.at_max = default(float);
				}

				l_key = "atGrowth";
				if (l_data.Contains("atGrowth"))
				{
					l_record.at_growth = (int)((long)l_data["atGrowth"]);
				}
				else
				{
					l_record.at_growth = default(int);
				}

				l_key = "atAttrRatio";
				if (l_data.Contains("atAttrRatio"))
				{
					l_record.at_attr_ratio = (float)((double)l_data["atAttrRatio"]);
				}
				else
				{
					l_record.at_attr_ratio = default(float);
				}

				l_key = "atSpeedMin";
				if (l_data.Contains("atSpeedMin"))
				{
					l_record.at_speed_min = (float)((double)l_data["atSpeedMin"]);
				}
				else
				{
					l_record.at_speed_min = default(float);
				}

				l_key = "atSpeedMax";
				if (l_data.Contains("atSpeedMax"))
				{
					l_record.at_speed_max = (float)((double)l_data["atSpeedMax"]);
				}
				else
				{
					l_record.at_speed_max = default(float);
				}

				l_key = "atSpeedGrowth";
				if (l_data.Contains("atSpeedGrowth"))
				{
					l_record.at_speed_growth = (int)((long)l_data["atSpeedGrowth"]);
				}
				else
				{
					l_record.at_speed_growth = default(int);
				}

				l_key = "atAreaShape";
				if (l_data.Contains("atAreaShape"))
				{
					l_record.at_area_shape = (int)((long)l_data["atAreaShape"]);
				}
				else
				{
					l_record.at_area_shape = default(int);
				}

				l_key = "atAreaLengthMin";
				if (l_data.Contains("atAreaLengthMin"))
				{
					l_record.at_area_length_min = (float)((double)l_data["atAreaLengthMin"]);
				}
				else
				{
					l_record.at_area_length_min = default(float);
				}

				l_key = "atAreaLengthMax";
				if (l_data.Contains("atAreaLengthMax"))
				{
					l_record.at_area_length_max = (float)((double)l_data["atAreaLengthMax"]);
				}
				else
				{
					l_record.at_area_length_max = default(float);
				}

				l_key = "atAreaLengthGrowth";
				if (l_data.Contains("atAreaLengthGrowth"))
				{
					l_record.at_area_length_growth = (int)((long)l_data["atAreaLengthGrowth"]);
				}
				else
				{
					l_record.at_area_length_growth = default(int);
				}

				l_key = "atAreaParam2";
				if (l_data.Contains("atAreaParam2"))
				{
					l_record.at_area_param2 = (float)((double)l_data["atAreaParam2"]);
				}
				else
				{
					l_record.at_area_param2 = default(float);
				}

				l_key = "atAreaParam3";
				if (l_data.Contains("atAreaParam3"))
				{
					l_record.at_area_param3 = (float)((double)l_data["atAreaParam3"]);
				}
				else
				{
					l_record.at_area_param3 = default(float);
				}

				l_key = "atAreaSearch";
				if (l_data.Contains("atAreaSearch"))
				{
					l_record.at_area_search = (float)((double)l_data["atAreaSearch"]);
				}
				else
				{
					l_record.at_area_search = default(float);
				}

				l_key = "atAreaActive";
				if (l_data.Contains("atAreaActive"))
				{
					l_record.at_area_active = (float)((double)l_data["atAreaActive"]);
				}
				else
				{
					l_record.at_area_active = default(float);
				}

				l_key = "atTarget";
				if (l_data.Contains("atTarget"))
				{
					l_record.at_target = (int)((long)l_data["atTarget"]);
				}
				else
				{
					l_record.at_target = default(int);
				}

				l_key = "atPushRatio";
				if (l_data.Contains("atPushRatio"))
				{
					l_record.at_push_ratio = (float)((double)l_data["atPushRatio"]);
				}
				else
				{
					l_record.at_push_ratio = default(float);
				}

				l_key = "atUpperRatio";
				if (l_data.Contains("atUpperRatio"))
				{
					l_record.at_upper_ratio = (float)((double)l_data["atUpperRatio"]);
				}
				else
				{
					l_record.at_upper_ratio = default(float);
				}

				l_key = "atPushShape";
				if (l_data.Contains("atPushShape"))
				{
					l_record.at_push_shape = (int)((long)l_data["atPushShape"]);
				}
				else
				{
					l_record.at_push_shape = default(int);
				}

				l_key = "atPushMin";
				if (l_data.Contains("atPushMin"))
				{
					l_record.at_push_min = (float)((double)l_data["atPushMin"]);
				}
				else
				{
					l_record.at_push_min = default(float);
				}

				l_key = "atPushMax";
				if (l_data.Contains("atPushMax"))
				{
					l_record.at_push_max = (float)((double)l_data["atPushMax"]);
				}
				else
				{
					l_record.at_push_max = default(float);
				}

				l_key = "atPushGrowth";
				if (l_data.Contains("atPushGrowth"))
				{
					l_record.at_push_growth = (int)((long)l_data["atPushGrowth"]);
				}
				else
				{
					l_record.at_push_growth = default(int);
				}

				l_key = "atPushTime";
				if (l_data.Contains("atPushTime"))
				{
					l_record.at_push_time = (float)((double)l_data["atPushTime"]);
				}
				else
				{
					l_record.at_push_time = default(float);
				}

				l_key = "mvSpeedMin";
				if (l_data.Contains("mvSpeedMin"))
				{
					l_record.mv_speed_min = (float)((double)l_data["mvSpeedMin"]);
				}
				else
				{
					l_record.mv_speed_min = default(float);
				}

				l_key = "mvSpeedMax";
				if (l_data.Contains("mvSpeedMax"))
				{
					l_record.mv_speed_max = (float)((double)l_data["mvSpeedMax"]);
				}
				else
				{
					l_record.mv_speed_max = default(float);
				}

				l_key = "mvSpeedGrowth";
				if (l_data.Contains("mvSpeedGrowth"))
				{
					l_record.mv_speed_growth = (int)((long)l_data["mvSpeedGrowth"]);
				}
				else
				{
					l_record.mv_speed_growth = default(int);
				}

				l_key = "dashRotAcc";
				if (l_data.Contains("dashRotAcc"))
				{
					l_record.dash_rot_acc = (float)((double)l_data["dashRotAcc"]);
				}
				else
				{
					l_record.dash_rot_acc = default(float);
				}

				l_key = "dashRotMax";
				if (l_data.Contains("dashRotMax"))
				{
					l_record.dash_rot_max = (float)((double)l_data["dashRotMax"]);
				}
				else
				{
					l_record.dash_rot_max = default(float);
				}

				l_key = "dashAtLength";
				if (l_data.Contains("dashAtLength"))
				{
					l_record.dash_at_length = (float)((double)l_data["dashAtLength"]);
				}
				else
				{
					l_record.dash_at_length = default(float);
				}

				l_key = "dashAttackRatio";
				if (l_data.Contains("dashAttackRatio"))
				{
					l_record.dash_attack_ratio = (float)((double)l_data["dashAttackRatio"]);
				}
				else
				{
					l_record.dash_attack_ratio = default(float);
				}

				l_key = "dashAttackPushPow";
				if (l_data.Contains("dashAttackPushPow"))
				{
					l_record.dash_attack_push_pow = (float)((double)l_data["dashAttackPushPow"]);
				}
				else
				{
					l_record.dash_attack_push_pow = default(float);
				}

				l_key = "dashAttackLDamage";
				if (l_data.Contains("dashAttackLDamage"))
				{
					// Same bool rule as seCheck: the value must be a JSON true or false.
					l_record.dash_attack_l_damage = (bool)l_data["dashAttackLDamage"];
				}
				else
				{
					l_record.dash_attack_l_damage = default(bool);
				}

				l_key = "actionId";
				if (l_data.Contains("actionId"))
				{
					l_record.action_id = (int)((long)l_data["actionId"]);
				}
				else
				{
					l_record.action_id = default(int);
				}

				l_key = "passiveId";
				if (l_data.Contains("passiveId"))
				{
					l_record.passive_id = (int)((long)l_data["passiveId"]);
				}
				else
				{
					l_record.passive_id = default(int);
				}

				l_key = "skillId";
				if (l_data.Contains("skillId"))
				{
					l_record.skill_id = (int)((long)l_data["skillId"]);
				}
				else
				{
					l_record.skill_id = default(int);
				}

				l_key = "skillPow";
				if (l_data.Contains("skillPow"))
				{
					l_record.skill_pow = (int)((long)l_data["skillPow"]);
				}
				else
				{
					l_record.skill_pow = default(int);
				}

				l_key = "variationList";
				if (l_data.Contains("variationList"))
				{
					// Kept as the raw text; AcMasterDataHeroRecord.VariationList splits it on
					// commas each time it is read.
					l_record.variation_list = (string)l_data["variationList"];
				}
				else
				{
					l_record.variation_list = string.Empty;
				}

			}
			catch (Exception e)
			{
				// Wraps any read failure with the 1-based element number and key, for example
				// "line:3, column:atMin" followed by the original exception text; the partly built
				// record is dropped.
				throw new Exception(String.Format("line:{0}, column:{1}\n{2}", l_lineCount, l_key, e.ToString()));
			}

			// Reached only when every key of this element was read without an exception.
			this.recordList.Add(l_record);
		}
	}
}
