/// <summary>
/// Gacha currencies and types of the gacha masters.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum MASTER_GACHA_ID
{
	GACHA_MB_FREE = 0,
	GACHA_TYPE_NORMAL = 1,
	GACHA_TYPE_TIME = 2,
	GACHA_TYPE_DAILY = 3,
	GACHA_TYPE_COUNT = 4,
}
