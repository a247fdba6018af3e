/// <summary>
/// Makes a deep copy of a regulation list. Null input yields an empty list. Each regulation's
/// fields and options are copied into new objects rather than shared.
/// </summary>
public static class commonBattleRegulation_Extensions
{
	static public common.BattleRegulationList ToStructure(this common.BattleRegulationList aCommon)
	{
		if (aCommon == null)
		{
			return new common.BattleRegulationList();
		}
		var List = new common.BattleRegulationList();
		foreach (var it in aCommon.regulations)
		{
			var newData = new common.BattleRegulation();
			newData.type    = it.type   ;
			newData.enabled = it.enabled;
			newData.valueInt = it.valueInt;
			newData.valueFloat = it.valueFloat;
			newData.valueBool = it.valueBool;
			newData.options.AddRange(it.options);
			List.regulations.Add(newData);
		}
		return List;
	}
}
