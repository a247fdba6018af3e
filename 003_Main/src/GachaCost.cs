/// <summary>
/// What a card gacha costs.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum GachaCost
{
	Stone = 0,
	GachaTicket = 1,
	Medal = 2,
}
