/// <summary>
/// Gacha currencies and types of the gacha masters.
/// Values as the callers compare the raw master fields (BasePlayGachaView: currency 1000 free, 10 paid
/// and free money, 20 paid money, 30 hero ticket, 40 common ticket; the lists: type 30 count-limited).
/// </summary>
public enum MASTER_GACHA_ID
{
	GACHA_MB_FREE = 1000,
	GACHA_TYPE_NORMAL = 10,
	GACHA_TYPE_TIME = 20,
	GACHA_TYPE_DAILY = 40,
	GACHA_TYPE_COUNT = 30,
}
