/// <summary>
/// Cast time class of a card skill.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum CARD_CAST_TIME
{
	SHORT = 0,
	LONG = 1,
}
