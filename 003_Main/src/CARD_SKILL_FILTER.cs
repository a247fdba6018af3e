/// <summary>
/// Skill filter of a card skill.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum CARD_SKILL_FILTER
{
	NORMAL = 0,
	MYSTERY = 1,
	UNKNOWN = 2,
}
