/*
 * Describes one card skill record: its text ids, activation condition, cast type, effect files,
 * area shape, and up to three effect types with their parameters. Display helpers resolve the
 * name, description and cast label through AcMasterDataText. Two matchers test the skill against a
 * state code or a filter code; in both, 0 on either side never matches, and a few fixed codes
 * (10000, 10010, 10020) widen the match beyond plain equality. Plot renders every field as one
 * line joined with " : ".
 */
using System;
using UnityEngine;

using MiniJSON;
using UniRx;

/// <summary>
/// マスターデータ：カードスキル
/// </summary>
[Serializable]
public class AcMasterDataCardSkillRecord
{
	    public int				id;                                     // スキルID
	    public int				text_name;                              // スキル名のテキストID
	    public int				text_info;                              // スキル説明文のテキストID
	    public int				skill_filter_type;                      // スキル発動条件の属性
	    public int				skill_sort_type;                        // スキルのソートグループ
	    public int				start_state;                            // キャストタイプ
	    public int				skill_state;                            // スキル発動条件のターン数
	    public string			file;                                   // スキル用のエフェクトファイル名
	    public string			file_hit;                               // スキル用の敵へのエフェクトファイル名
	    public int				is_hero_fx;                             // 主人公が演出するかどうか
	    public int				area_shape;                             // スキルの範囲の形状
	    public float			area_length_min;                        // スキルの範囲の距離
	    public float			area_length_max;                        // スキルの範囲の最大距離
	    public float			area_param2;                            // スキルの範囲のパラメータ2。角度が入ります。
	    public float			area_param3;                            // スキルの範囲のパラメータ3。予備
	    public float			area_active;                            // 未使用
	    public int				effect_type;                            // スキルの発効条件
	    public float			effect_delay;                           // スキルの発動遅延
	    public float			effect_time;                            // スキル全発動にかかる時間。行動セットでいうところのスキルトータル時間
	    public int				effect_count;                           // スキルの全発動回数
	    public int				target;                                 // スキル使用者の行動ターゲット
	    public int				category;                               // スキルカテゴリ
	    public int				skill_type1;                            // スキル効果1の種類
	    public float			skill_type1_param1_min;                 // スキル効果1のパラメータ1
	    public float			skill_type1_param1_max;                 // スキル効果1のパラメータ1
	    public float			skill_type1_param2_min;                 // スキル効果1のパラメータ2
	    public float			skill_type1_param2_max;                 // スキル効果1のパラメータ2
	    public float			skill_type1_param3;                     // スキル効果1のパラメータ3
	    public float			skill_type1_param4;                     // スキル効果1のパラメータ4
	    public int				skill_type2;                            // スキル効果2の種類
	    public float			skill_type2_param1_min;                 // スキル効果2のパラメータ1
	    public float			skill_type2_param1_max;                 // スキル効果2のパラメータ1
	    public float			skill_type2_param2_min;                 // スキル効果2のパラメータ2
	    public float			skill_type2_param2_max;                 // スキル効果2のパラメータ2
	    public float			skill_type2_param3;                     // スキル効果2のパラメータ3
	    public float			skill_type2_param4;                     // スキル効果2のパラメータ4
	    public int				skill_type3;                            // スキル効果3の種類
	    public float			skill_type3_param1_min;                 // スキル効果3のパラメータ1
	    public float			skill_type3_param1_max;                 // スキル効果3のパラメータ1
	    public float			skill_type3_param2_min;                 // スキル効果3のパラメータ2
	    public float			skill_type3_param2_max;                 // スキル効果3のパラメータ2
	    public float			skill_type3_param3;                     // スキル効果3のパラメータ3
	    public float			skill_type3_param4;                     // スキル効果3のパラメータ4

	//==============================================================================
	// 関数
	//==============================================================================

	public void Clear()
	{
	}

	/// <summary>
	/// Looks up text_name in the CARD text group; Info does the same for text_info.
	/// </summary>
	public string Name()
	{
		return AcMasterDataText.GetText(TEXT_GROUP_INDEX.CARD, text_name);
	}

	public string Info()
	{
		return AcMasterDataText.GetText(TEXT_GROUP_INDEX.CARD, text_info);
	}
	
	/// <summary>
	/// start_state picks the label: SHORT and LONG each map to their own text, and every other
	/// value, including 0, maps to the empty-label text.
	/// </summary>
	public string CastTime()
	{
		if (this.start_state == (int)CARD_CAST_TIME.SHORT) {
			return AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_SHORT);
		} else if (this.start_state == (int)CARD_CAST_TIME.LONG) {
			return AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_LONG);
		}
		return AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_EMPTY);
	}

	/// <summary>
	/// Indexes are 1-based: 1 to 3 return the matching skill_typeN, and any other index returns 0.
	/// </summary>
	public int GetSkillType(int aIndex) {
		switch (aIndex) {
		case 1: return this.skill_type1;
		case 2: return this.skill_type2;
		case 3: return this.skill_type3;
		}
		return 0;
	}

	/// <summary>
	/// Only the value 1 counts as true; any other number, such as 2, is false.
	/// </summary>
	public bool IsHeroFx() {
		return (this.is_hero_fx == 1);
	}

	/// <summary>
	/// A zero skill_state or a zero query never matches, and this is checked before the codes.
	/// After that, 10000 matches every nonzero state, 10010 matches only TURN10, TURN20, TURN30 or
	/// TURN40, and any other query must equal skill_state exactly. Example: skill_state TURN20
	/// gives true for query 10010 and false for query TURN10.
	/// </summary>
	public bool IsMatchSkillState(int state) {
		if (this.skill_state == 0 || state == 0) return false;
		switch (state) {
		case 10000:
			return true;
		case 10010:
			return (this.skill_state == (int)CARD_SKILL_STATE.TURN10 ||
				this.skill_state == (int)CARD_SKILL_STATE.TURN20 ||
				this.skill_state == (int)CARD_SKILL_STATE.TURN30 ||
				this.skill_state == (int)CARD_SKILL_STATE.TURN40);
		}
		return (this.skill_state == state);
	}

	/// <summary>
	/// Same scheme as IsMatchSkillState: 10000 matches all, 10010 matches NORMAL or MYSTERY, 10020
	/// matches anything but UNKNOWN, and other codes need equality. Example: skill_filter_type 0
	/// with filter 10000 gives false, because the zero check runs first.
	/// </summary>
	public bool IsMatchSkillFilterType(int filterType) {
		if (this.skill_filter_type == 0 || filterType == 0) return false;
		switch (filterType) {
		case 10000:
			return true;
		case 10010:
			return (this.skill_filter_type == (int)CARD_SKILL_FILTER.NORMAL ||
				this.skill_filter_type == (int)CARD_SKILL_FILTER.MYSTERY);
		case 10020:
			return (this.skill_filter_type != (int)CARD_SKILL_FILTER.UNKNOWN);
		}
		return (this.skill_filter_type == filterType);
	}

	public string Plot()
	{
		// Values follow field declaration order; file and file_hit are passed as stored, while
		// numbers use ToString with the current culture.
		return LcUtility.AppendStringList(new string[] {
				id.ToString(),
				text_name.ToString(),
				text_info.ToString(),
				skill_filter_type.ToString(),
				skill_sort_type.ToString(),
				start_state.ToString(),
				skill_state.ToString(),
				file,
				file_hit,
				is_hero_fx.ToString(),
				area_shape.ToString(),
				area_length_min.ToString(),
				area_length_max.ToString(),
				area_param2.ToString(),
				area_param3.ToString(),
				area_active.ToString(),
				effect_type.ToString(),
				effect_delay.ToString(),
				effect_time.ToString(),
				effect_count.ToString(),
				target.ToString(),
				category.ToString(),
				skill_type1.ToString(),
				skill_type1_param1_min.ToString(),
				skill_type1_param1_max.ToString(),
				skill_type1_param2_min.ToString(),
				skill_type1_param2_max.ToString(),
				skill_type1_param3.ToString(),
				skill_type1_param4.ToString(),
				skill_type2.ToString(),
				skill_type2_param1_min.ToString(),
				skill_type2_param1_max.ToString(),
				skill_type2_param2_min.ToString(),
				skill_type2_param2_max.ToString(),
				skill_type2_param3.ToString(),
				skill_type2_param4.ToString(),
				skill_type3.ToString(),
				skill_type3_param1_min.ToString(),
				skill_type3_param1_max.ToString(),
				skill_type3_param2_min.ToString(),
				skill_type3_param2_max.ToString(),
				skill_type3_param3.ToString(),
				skill_type3_param4.ToString(),
		}
		                                 , " : ");
	}
}
