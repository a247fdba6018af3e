/*
 * Describes one hero row of the master table. Its public fields are filled by
 * AcMasterDataHeroList.LoadFromJson, and read-only properties expose them under other names.
 * Helpers turn the record into asset paths and display text. The text properties hold no strings;
 * they pass integer ids or hashed keys to AcMasterDataText.GetText in the HERO group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

/// <summary>
/// Serializable, so Unity can store these records inside the AcMasterDataHeroList asset's list.
/// </summary>
[System.Serializable]
public class AcMasterDataHeroRecord
{
	/// <summary>
	/// Each field takes the camelCase JSON key made of the same words (se_check from seCheck,
	/// at_area_param2 from atAreaParam2). A missing key leaves false, 0, 0f or an empty string.
	/// </summary>
	public bool se_check;
	public bool voice_check;
	public int id;
	public string file;
	public int text_name;
	public int text_short_name;
	public int text_info;
	public int bgm_id;
	public int pv_url;
	public int text_illust;
	public int text_cv;
	public string text_variation;
	public int display_order;
	public int hero_type;
	public float life_min;
	public float life_max;
	public int life_growth;
	public float def_min;
	public float def_max;
	public int def_growth;
	public float at_min;
	public float at_max;
	public int at_growth;
	public float at_attr_ratio;
	public float at_speed_min;
	public float at_speed_max;
	public int at_speed_growth;
	public int at_area_shape;
	public float at_area_length_min;
	public float at_area_length_max;
	public int at_area_length_growth;
	public float at_area_param2;
	public float at_area_param3;
	public float at_area_search;
	public float at_area_active;
	public int at_target;
	public float at_push_ratio;
	public float at_upper_ratio;
	public int at_push_shape;
	public float at_push_min;
	public float at_push_max;
	public int at_push_growth;
	public float at_push_time;
	public float mv_speed_min;
	public float mv_speed_max;
	public int mv_speed_growth;
	public float dash_rot_acc;
	public float dash_rot_max;
	public float dash_at_length;
	public float dash_attack_ratio;
	public float dash_attack_push_pow;
	public bool dash_attack_l_damage;
	public int action_id;
	public int passive_id;
	public int skill_id;
	public int skill_pow;
	public string variation_list;

	public int Id 
	{
		get 
		{
			return this.id;
		}
	}

	/// <summary>
	/// Returns file, which GetRecordByShortName matches on and which forms part of every asset path
	/// built below.
	/// </summary>
	public string NameShortcut
	{
		get
		{
			return this.file;
		}
	}

	/// <summary>
	/// Looks up text_name in the HERO text group on every read; the result is not cached.
	/// </summary>
	public string Name
	{
		get
		{
			return AcMasterDataText.GetText(TEXT_GROUP_INDEX.HERO, this.text_name);
		}
	}

	public string ShortName
	{
		get
		{
			return AcMasterDataText.GetText(TEXT_GROUP_INDEX.HERO, this.text_short_name);
		}
	}

	public string Info
	{
		get
		{
			return AcMasterDataText.GetText(TEXT_GROUP_INDEX.HERO, this.text_info);
		}
	}

	public string Cv
	{
		get
		{
			return AcMasterDataText.GetText(TEXT_GROUP_INDEX.HERO, this.text_cv);
		}
	}

	public string Illust
	{
		get
		{
			return AcMasterDataText.GetText(TEXT_GROUP_INDEX.HERO, this.text_illust);
		}
	}

	/// <summary>
	/// pv_url is a text id, so this returns the looked-up text, not a stored string.
	/// </summary>
	public string PvUrl
	{
		get
		{
			return AcMasterDataText.GetText(TEXT_GROUP_INDEX.HERO, this.pv_url);
		}
	}

	public int RoleType
	{
		get
		{
			return this.hero_type;
		}
	}

	public float LifeMin
	{
		get
		{
			return this.life_min;
		}
	}

	public float LifeMax
	{
		get
		{
			return this.life_max;
		}
	}		

	public int GrowthTypeLife
	{
		get
		{
			return this.life_growth;
		}
	}

	public float DefenceMin
	{
		get
		{
			return this.def_min;
		}
	}

	public float DefenceMax
	{
		get
		{
			return this.def_max;
		}
	}		

	public int GrowthTypeDefence
	{
		get
		{
			return this.def_growth;
		}
	}

	public float AttackMin
	{
		get
		{
			return this.at_min;
		}
	}

	public float AttackMax
	{
		get
		{
			return this.at_max;
		}
	}		

	public int GrowthTypeAttack
	{
		get
		{
			return this.at_growth;
		}
	}
		
	public float AttackSpeedRatioMin
	{
		get
		{
			return this.at_speed_min;
		}
	}

	public float AttackSpeedRatioMax
	{
		get
		{
			return this.at_speed_max;
		}
	}		

	public int GrowthTypeAttackSpeedRatio
	{
		get
		{
			return this.at_speed_growth;
		}
	}

	public int AttackRangeType
	{
		get
		{
			return this.at_area_shape;
		}
	}

	public float AttackRangeMin
	{
		get
		{
			return this.at_area_length_min;
		}
	}

	public float AttackRangeMax
	{
		get
		{
			return this.at_area_length_max;
		}
	}	
	
	public int GrowthTypeAttackRange
	{
		get
		{
			return this.at_area_length_growth;
		}
	}

	public float AttackParam1
	{
		get
		{
			return this.at_area_param2;
		}
	}

	public float AttackParam2
	{
		get
		{
			return this.at_area_param3;
		}
	}

	public float AttackBeginRangeRatio
	{
		get
		{
			return this.at_area_active;
		}
	}

	public int AttackTargetType
	{
		get
		{
			return this.at_target;
		}
	}

	public int AttackPushType
	{
		get
		{
			return this.at_push_shape;
		}
	}

	public int GrowthTypeAttackPush
	{
		get
		{
			return this.at_push_growth;
		}
	}

	public float AttackDurationTime
	{
		get
		{
			return this.at_push_time;
		}
	}

	public float SpeedRatioMin
	{
		get
		{
			return this.mv_speed_min;
		}
	}

	public float SpeedRatioMax
	{
		get
		{
			return this.mv_speed_max;
		}
	}		

	public int GrowthTypeSpeedRatio
	{
		get
		{
			return this.mv_speed_growth;
		}
	}

	public float DashAttackRange
	{
		get
		{
			return this.dash_at_length;
		}
	}

	public float DashAttackPowerRate
	{
		get
		{
			return this.dash_attack_ratio;
		}
	}

	/// <summary>
	/// Both the min and max getters read dash_attack_push_pow, so they always return the same
	/// value.
	/// </summary>
	public float DashAttackPushMin
	{
		get
		{
			return this.dash_attack_push_pow;
		}
	}

	public float DashAttackPushMax
	{
		get
		{
			return this.dash_attack_push_pow;
		}
	}

	/// <summary>
	/// Builds a new list on each read. It holds the 0-based positions of comma-separated entries
	/// that are neither empty nor "0". For "1,0,,2" the flags are true, false, false, true, so the
	/// result is [0, 3]. An empty string splits into one empty entry and gives an empty list.
	/// </summary>
	public List<int> VariationList
	{
		get
		{
			List<int> aIds = new List<int>();
			this.variation_list.Split(',')
				.Select( v => !string.IsNullOrEmpty(v)&& v != "0")
				.ForEachIdx((f, index) =>
					{
						if(f)
							aIds.Add(index);
					});
			return aIds;
		}
	}

	public void Clear()
	{
	}

	public string UiGameHero()
	{
		return "Hero/ui_game_hero_" + file;
	}

	/// <summary>
	/// Concatenates "Hero/ui_game_deck_", file, "_" and variationNo as formatted by ToStringBuilder
	/// with argument 2.
	/// </summary>
	public string UiGameDeck(int variationNo)
	{
		return (string)(StringBufferTemporary.Sbt.i + "Hero/ui_game_deck_" + file + "_" + StringBufferTemporary.Sbt.ToStringBuilder(variationNo, 2));
	}

	public string UiManMenu()
	{
		return "HeroHome/ui_Main_MenuAccountRoot_HERO_" + file;
	}

	/// <summary>
	/// Maps hero_type 10, 20, 30 and 40 to role icon paths. Any other value, including the default
	/// 0, returns null, so callers must handle null.
	/// </summary>
	public string UiIcon()
	{
		switch(this.hero_type)
		{
			case 10: return "HeroHome/ui_icon_Attacker";
			case 20: return "HeroHome/ui_icon_Tank";
			case 30: return "HeroHome/ui_icon_Shooter";
			case 40: return "HeroHome/ui_icon_Sprinter";
			default: break;
		}
		return null;
	}

	/// <summary>
	/// Same pattern as UiGameDeck, with a "_home" suffix; variationNo defaults to 0.
	/// </summary>
	public string HeroHome(int variationNo = 0)
	{
		return (string)(StringBufferTemporary.Sbt.i + "HeroHome/" + file + "_" + StringBufferTemporary.Sbt.ToStringBuilder(variationNo, 2) + "_home");
	}

	/// <summary>
	/// No text id is stored for this. The key is text_variation followed by the formatted
	/// variationNo; it is hashed with AcMasterDataTextKey.Hash and the hash is looked up in the
	/// HERO group.
	/// </summary>
	public string VariationName(int variationNo = 0)
	{
		string aKey = (string)(StringBufferTemporary.Sbt.i + text_variation + StringBufferTemporary.Sbt.ToStringBuilder(variationNo, 2));
		return AcMasterDataText.GetText(TEXT_GROUP_INDEX.HERO, AcMasterDataTextKey.Hash(aKey));
	}
	/// <summary>
	/// Joins every field with " : " in the order LoadFromJson reads them. Numbers use the default
	/// ToString, so float output follows the current culture.
	/// </summary>
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[] {
			se_check.ToString() 
			, voice_check.ToString() 
			, id.ToString() 
			, file 
			, text_name.ToString() 
			, text_short_name.ToString() 
			, text_info.ToString() 
			, bgm_id.ToString() 
			, pv_url.ToString() 
			, text_illust.ToString() 
			, text_cv.ToString() 
			, text_variation  
			, display_order.ToString() 
			, hero_type.ToString() 
			, life_min.ToString() 
			, life_max.ToString() 
			, life_growth.ToString() 
			, def_min.ToString() 
			, def_max.ToString() 
			, def_growth.ToString() 
			, at_min.ToString() 
			, at_max.ToString() 
			, at_growth.ToString() 
			, at_attr_ratio.ToString() 
			, at_speed_min.ToString() 
			, at_speed_max.ToString() 
			, at_speed_growth.ToString() 
			, at_area_shape.ToString() 
			, at_area_length_min.ToString() 
			, at_area_length_max.ToString() 
			, at_area_length_growth.ToString() 
			, at_area_param2.ToString() 
			, at_area_param3.ToString() 
			, at_area_search.ToString() 
			, at_area_active.ToString() 
			, at_target.ToString() 
			, at_push_ratio.ToString() 
			, at_upper_ratio.ToString() 
			, at_push_shape.ToString() 
			, at_push_min.ToString() 
			, at_push_max.ToString() 
			, at_push_growth.ToString() 
			, at_push_time.ToString() 
			, mv_speed_min.ToString() 
			, mv_speed_max.ToString() 
			, mv_speed_growth.ToString() 
			, dash_rot_acc.ToString() 
			, dash_rot_max.ToString() 
			, dash_at_length.ToString() 
			, dash_attack_ratio.ToString() 
			, dash_attack_push_pow.ToString() 
			, dash_attack_l_damage.ToString() 
			, action_id.ToString() 
			, passive_id.ToString() 
			, skill_id.ToString() 
			, skill_pow.ToString() 
			, variation_list }, " : ");
	}
}
