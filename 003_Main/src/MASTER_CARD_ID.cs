/// <summary>
/// Card skill targets of the card master.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum MASTER_CARD_ID
{
	TARGET_ME = 0,
}
