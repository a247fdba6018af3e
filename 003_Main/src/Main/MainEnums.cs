// The home scene's own enums, each in the namespace its callers use.

namespace Main.Common
{
	/// <summary>Which battle the battle screens are set up for (MainViewArgs.BattleViewMode).</summary>
	public enum BattleViewMode
	{
		ARENA,
		CUSTOM,
		SINGLE,
	}
}

namespace Main
{
	/// <summary>The kind of arena match (MainViewArgs.RankMatchMode). RANKED and RANKMATCH are the ranked queue, ENJOY the casual one.</summary>
	public enum RankMatchMode
	{
		NORMAL,
		RANKED,
		RANKMATCH,
		ENJOY,
	}

	/// <summary>What the tweet window posts: a plain tweet, a competition tweet, or an invitation to an arena or custom room.</summary>
	public enum ETweetType
	{
		Tweet,
		TweetCompe,
		InviteArena,
		InviteCustom,
	}
}

namespace Main.Sns.Follow
{
	/// <summary>Which timeline a tweet belongs to. General and Personal both name the player's own (private) timeline.</summary>
	public enum ETimeLineType
	{
		NONE,
		General,
		Personal = General,
		Guild,
	}
}

namespace Main.Account
{
	/// <summary>The card attributes the card list filters on (the card master's attr_type).</summary>
	public enum AccessoryCardAttribute
	{
		ATTR_FIRE = 10,
		ATTR_WATER = 20,
		ATTR_TREE = 30,
	}

	/// <summary>The card sort keys of the card list.</summary>
	public enum SortParam
	{
		SORT_PARAM_STAR,
		SORT_PARAM_LEVEL,
		SORT_PARAM_ATTACK,
		SORT_PARAM_GUARD,
		SORT_PARAM_LIFE,
		SORT_PARAM_SPEED,
	}
}
