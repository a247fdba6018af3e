/// <summary>
/// Google Play Games の実績・リーダーボードID
/// </summary>
public static class GPGSIds
{
	/// <summary>
	/// const string values are compiled into every assembly that uses them, so changing one
	/// requires those callers to be rebuilt.
	/// </summary>
	public const string achievement_matoi_master = "ACHIEVEMENT_ID_MATOI_MASTER";
	public const string achievement_voidoll_master = "ACHIEVEMENT_ID_VOIDOLL_MASTER";
	public const string achievement_with_friends = "ACHIEVEMENT_ID_WITH_FRIENDS";
	public const string achievement_tadaomi_master = "ACHIEVEMENT_ID_TADAOMI_MASTER";
	/// <summary>
	/// The only leaderboard ID in this class; the other fourteen constants are achievement IDs.
	/// </summary>
	public const string leaderboard_cps_leaderboarder = "LEADERBOARD_ID_LEADERBOARDER";
	public const string achievement_card_master = "ACHIEVEMENT_ID_CARD_MASTER";
	public const string achievement_lirica_master = "ACHIEVEMENT_ID_LIRICA_MASTER";
	public const string achievement_fighting_hero = "ACHIEVEMENT_ID_FIGHTING_HERO";
	public const string achievement_luciano_master = "ACHIEVEMENT_ID_LUCIANO_MASTER";
	public const string achievement_atari_master = "ACHIEVEMENT_ID_ATARI_MASTER";
	public const string achievement_marcos_master = "ACHIEVEMENT_ID_MARCOS_MASTER";
	public const string achievement_justice_master = "ACHIEVEMENT_ID_JUSTICE_MASTER";
	public const string achievement_noho_master = "ACHIEVEMENT_ID_NOHO_MASTER";
	public const string achievement_jeanne_master = "ACHIEVEMENT_ID_JEANNE_MASTER";
	public const string achievement_key_of_victory = "ACHIEVEMENT_ID_KEY_OF_VICTORY";
}
