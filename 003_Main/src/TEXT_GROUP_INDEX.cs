/// <summary>
/// The text groups, one text table each. The order is that of AcMasterDataText's group file
/// names; GACHATEXT, ARENATEXT and EXITEM are other spellings of GACHA_TEXT, ARENA_TEXT and EX_ITEM.
/// </summary>
public enum TEXT_GROUP_INDEX
{
	INFOMATION = 0,
	BATTLE,
	COMMON,
	BATTLE_TIPS,
	MAIN,
	CARD,
	RANDOM_NAME,
	GACHA,
	TUTORIAL,
	HERO,
	NETWORK,
	CHALLENGE,
	PURCHASE,
	ARENA,
	REWARD,
	MISSION,
	GACHA_TEXT,
	SINGLE,
	EX_ITEM,
	ARENA_TEXT,
	MAX,

	GACHATEXT = GACHA_TEXT,
	EXITEM = EX_ITEM,
	ARENATEXT = ARENA_TEXT,
}
