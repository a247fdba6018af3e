/*
 * ToStructure builds a separate common.BattleRegulationList with a new BattleRegulation for each
 * entry. It copies the type, the enabled flag, the int, float and bool values and the options. A
 * null input gives an empty list. The copy matches ToCommon in BattleRegulation_Extensions on the
 * same type.
 */
using common;
using message;

public static class commonBattleRegulationList_Extensions
{
    public static common.BattleRegulationList ToStructure(this common.BattleRegulationList aCommon)
    {
        if (null == aCommon)
        {
            return new common.BattleRegulationList();
        }

        common.BattleRegulationList result = new common.BattleRegulationList();
        foreach (var regulation in aCommon.regulations)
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
