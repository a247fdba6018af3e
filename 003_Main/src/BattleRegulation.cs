/*
 * Converts battle regulations between a single float and the typed slot each regulation type uses.
 * It also compares and copies regulations and copies regulation lists into the per-rule value
 * arrays on AcGameStatus. SetValue and ToFloatValue share one grouping of types into int, float
 * and bool slots. A value written by SetValue therefore reads back through ToFloatValue, truncated
 * to an integer for the int group or collapsed to 1 or 0 for the bool group. FromCustomRuleList
 * uses SetValue to build enabled regulations from custom rule master records.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using common;
using message;

public static class BattleRegulation_Extensions
{
    /// <summary>
    /// Types in the int group truncate toward zero, so 2.9 becomes 2. The bool group becomes true
    /// only for exactly 1.0. A type not listed in any group leaves every slot unchanged.
    /// </summary>
    public static void SetValue(this BattleRegulation regulation, float value)
    {
        switch (regulation.type)
        {
            case common.BattleRegulation.RegulationType.STAGE_ID:
            case common.BattleRegulation.RegulationType.RACE_LIMIT:
            case common.BattleRegulation.RegulationType.COST_LIMIT:
            case common.BattleRegulation.RegulationType.CPS_ETHICAL_RACE:
            case common.BattleRegulation.RegulationType.GACHA_TIME_LIMIT:
            case common.BattleRegulation.RegulationType.ENTRY_LIMIT:
            case common.BattleRegulation.RegulationType.TURN_LIMIT:
            case common.BattleRegulation.RegulationType.RESPAWN_LIMIT:
                regulation.valueInt = (int)value;
                break;
            case common.BattleRegulation.RegulationType.PARTY_SLOT_HERO_MAX:
            case common.BattleRegulation.RegulationType.DETERMINE_WINNER:
            case common.BattleRegulation.RegulationType.MAINTENANCE_COST:
            case common.BattleRegulation.RegulationType.TIME_LIMIT:
            case common.BattleRegulation.RegulationType.NUDE_PROHIBITION:
            case common.BattleRegulation.RegulationType.WINNER_AWARD:
                regulation.valueFloat = value;
                break;
            case common.BattleRegulation.RegulationType.PARTY_ABILITY_FLAG:
            case common.BattleRegulation.RegulationType.DUPLICATE_ONLY_LY08:
            case common.BattleRegulation.RegulationType.RULE_VICTORY:
            case common.BattleRegulation.RegulationType.NUDE_PROHIBITION_PREWASH:
            case common.BattleRegulation.RegulationType.RULE_VICTORY_WINNER_AWARD:
            case common.BattleRegulation.RegulationType.PARTY_SKILL_SUB_FLAG:
            case common.BattleRegulation.RegulationType.ITEM_PROHIBITION:
            case common.BattleRegulation.RegulationType.SPECTATE_FLAG:
                regulation.valueBool = value == 1.0f ? true : false;
                break;
        }
    }

    /// <summary>
    /// Uses the same grouping as SetValue. Unlisted types return 0, and bools come back as 1 or 0.
    /// </summary>
    public static float ToFloatValue(this BattleRegulation regulation)
    {
        float retValue = 0f;
        switch (regulation.type)
        {
            case common.BattleRegulation.RegulationType.STAGE_ID:
            case common.BattleRegulation.RegulationType.RACE_LIMIT:
            case common.BattleRegulation.RegulationType.COST_LIMIT:
            case common.BattleRegulation.RegulationType.CPS_ETHICAL_RACE:
            case common.BattleRegulation.RegulationType.GACHA_TIME_LIMIT:
            case common.BattleRegulation.RegulationType.ENTRY_LIMIT:
            case common.BattleRegulation.RegulationType.TURN_LIMIT:
            case common.BattleRegulation.RegulationType.RESPAWN_LIMIT:
                retValue = regulation.valueInt;
                break;
            case common.BattleRegulation.RegulationType.PARTY_SLOT_HERO_MAX:
            case common.BattleRegulation.RegulationType.DETERMINE_WINNER:
            case common.BattleRegulation.RegulationType.MAINTENANCE_COST:
            case common.BattleRegulation.RegulationType.TIME_LIMIT:
            case common.BattleRegulation.RegulationType.NUDE_PROHIBITION:
            case common.BattleRegulation.RegulationType.WINNER_AWARD:
                retValue = regulation.valueFloat;
                break;
            case common.BattleRegulation.RegulationType.PARTY_ABILITY_FLAG:
            case common.BattleRegulation.RegulationType.DUPLICATE_ONLY_LY08:
            case common.BattleRegulation.RegulationType.RULE_VICTORY:
            case common.BattleRegulation.RegulationType.NUDE_PROHIBITION_PREWASH:
            case common.BattleRegulation.RegulationType.RULE_VICTORY_WINNER_AWARD:
            case common.BattleRegulation.RegulationType.PARTY_SKILL_SUB_FLAG:
            case common.BattleRegulation.RegulationType.ITEM_PROHIBITION:
            case common.BattleRegulation.RegulationType.SPECTATE_FLAG:
                retValue = regulation.valueBool == true ? 1f : 0f;
                break;
        }
        return retValue;
    }

    /// <summary>
    /// 設定内容を比較しすべて同じか？
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool IsSame(this BattleRegulation regulation, BattleRegulation target)
    {
        if (null == regulation
            || null == target)
        {
            return false;
        }

        // valueFloat is compared with exact equality, so values that differ only by rounding count
        // as different.
        bool retValue = false;
        if
        (
            regulation.type == target.type &&
            regulation.enabled == target.enabled &&
            regulation.valueBool == target.valueBool &&
            regulation.valueFloat == target.valueFloat &&
            regulation.valueInt == target.valueInt
        )
        {
            // Two null option lists count as equal. A null list never equals a non-null one, even
            // an empty one.
            if (null == regulation.options && null == target.options)
            {
                retValue = true;
            }
            else if (null != regulation.options && null != target.options)
            {
                retValue = true;
                // Options are compared position by position with !=. A target list shorter than
                // regulation's ends the match as false.
                for (int i = 0; i < regulation.options.Count; i++)
                {
                    if (target.options.Count <= i || regulation.options[i] != target.options[i])
                    {
                        retValue = false;
                        break;
                    }
                }
            }
        }

        return retValue;
    }

    /// <summary>
    /// Builds a new list with a fresh BattleRegulation for each entry, copying the five value
    /// fields and appending the options. Changing a regulation in the result therefore leaves
    /// aStructure's regulation objects as they were. A null input returns an empty list.
    /// </summary>
    public static common.BattleRegulationList ToCommon(this common.BattleRegulationList aStructure)
    {
        if (null == aStructure)
        {
            return new common.BattleRegulationList();
        }

        common.BattleRegulationList result = new common.BattleRegulationList();
        foreach (var regulation in aStructure.regulations)
        {
            common.BattleRegulation temp = new common.BattleRegulation();
            temp.type = regulation.type;
            temp.enabled = regulation.enabled;
            temp.valueInt = regulation.valueInt;
            temp.valueFloat = regulation.valueFloat;
            temp.valueBool = regulation.valueBool;
            temp.options.AddRange(regulation.options);
            result.regulations.Add(temp);
        }

        return result;
    }
}

public static class BattleRegulationList_Extensions
{
    /// <summary>
    /// Only types whose numeric value is below 11 are written, each at the index equal to its type
    /// number. An enabled regulation whose type number is 3 sets customRuleValue[3] to its
    /// ToFloatValue; a disabled one writes 0 there. Slots with no matching regulation are left
    /// untouched, and a later regulation of the same type overwrites an earlier one.
    /// </summary>
    public static void ToCustomRuleValue(this common.BattleRegulationList regulationList)
    {
        regulationList.regulations.ForEach((r) => {
            int type = (int)r.type;
            if (11 > type)
            {
                if (r.enabled)
                {
                    Singleton<AcGameStatus>.Instance.customRuleValue[type] = r.ToFloatValue();
                }
                else
                {
                    Singleton<AcGameStatus>.Instance.customRuleValue[type] = 0;
                }
            }
        });
    }

    /// <summary>
    /// Follows the same rules as ToCustomRuleValue but writes into compeRuleValue.
    /// </summary>
    public static void ToCompeRuleValue(this common.BattleRegulationList regulationList)
    {
        regulationList.regulations.ForEach((r) =>
        {
            int type = (int)r.type;
            if (11 > type)
            {
                if (r.enabled)
                {
                    Singleton<AcGameStatus>.Instance.compeRuleValue[type] = r.ToFloatValue();
                }
                else
                {
                    Singleton<AcGameStatus>.Instance.compeRuleValue[type] = 0;
                }
            }
        });
    }

    /// <summary>
    /// Appends to regulationList in place and returns the same list, so calls can be chained. Every
    /// added regulation is enabled, its type is the record's type cast to RegulationType, and its
    /// value goes through SetValue.
    /// </summary>
    public static common.BattleRegulationList FromCustomRuleList(this common.BattleRegulationList regulationList, List<AcMasterDataArenaCustomRuleRecord> rules)
    {
        rules.ForEach((cur) => {
            common.BattleRegulation battleRegulation = new common.BattleRegulation();
            battleRegulation.enabled = true;
            battleRegulation.type = (common.BattleRegulation.RegulationType)cur.type;
            battleRegulation.SetValue(cur.param);
            battleRegulation.options.AddRange(cur.GetOptions());
            regulationList.regulations.Add(battleRegulation);
        });

        return regulationList;
    }
}
