/// <summary>
/// Mission limit types and conditions of the mission masters.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum MASTER_MISSION_ID
{
	LIMIT_NONE = 0,
	LIMIT_TYPE_DAY = 1,
	LIMIT_TYPE_HOUR = 2,
	CONDITION_RANK = 3,
}
