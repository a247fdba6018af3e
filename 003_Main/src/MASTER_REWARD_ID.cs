/// <summary>
/// Reward types (TYPE_*) and data ranks (DATA_*) of the reward master.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum MASTER_REWARD_ID
{
	DATA_BRONZE = 0,
	DATA_SILVER = 1,
	DATA_GOLD = 2,
	DATA_PLATINUM = 3,
	DATA_EX1 = 4,
	DATA_EX2 = 5,
	TYPE_MONEY = 6,
	TYPE_EXP = 7,
	TYPE_CARD = 8,
	TYPE_HERO_MEDAL = 9,
	TYPE_FREE_MEDAL = 10,
	TYPE_HERO_TICKET = 11,
	TYPE_CARD_TICKET = 12,
	TYPE_HERO = 13,
	TYPE_MESSAGE = 14,
	TYPE_ICON = 15,
	TYPE_PRIME = 16,
	TYPE_TMR = 17,
}
