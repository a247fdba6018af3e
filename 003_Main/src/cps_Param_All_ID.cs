/// <summary>
/// Holds the string keys for a set of named parameters as public constants, grouped by prefix. Each
/// value matches its identifier except the four battle-point rank keys, whose values keep a
/// lowercase "to". The class declares no instance members or methods, so it is used only through
/// these constants. Because they are const fields, the compiler copies each value into every
/// assembly that references it, so a changed value reaches other assemblies only after they are
/// rebuilt.
/// </summary>
public class cps_Param_All_ID
{
	/// <summary>
	/// The identifier and its string are separate pieces of text. Renaming one leaves the other
	/// unchanged, so the two can drift apart without any compiler error.
	/// </summary>
	public const string STAGING_VERSION = "STAGING_VERSION";

	public const string CH_LV_STEPS = "CH_LV_STEPS";

	public const string CA_LV_MAX = "CA_LV_MAX";

	public const string BT_LV_MAX = "BT_LV_MAX";

	public const string BT_TIME_PARAM = "BT_TIME_PARAM";

	public const string BT_SCORE_PARAM = "BT_SCORE_PARAM";

	public const string BT_SCORE_PARAM_HEAL = "BT_SCORE_PARAM_HEAL";

	/// <summary>
	/// The keys from here through HR_SKILL_PARAM share the HR_ prefix in both identifier and value,
	/// so a search on that prefix string finds the whole group.
	/// </summary>
	public const string HR_RECOVER_LIFE = "HR_RECOVER_LIFE";

	public const string HR_INPUT_DASH = "HR_INPUT_DASH";

	public const string HR_DASH_DAMAGE_AMOUNT = "HR_DASH_DAMAGE_AMOUNT";

	public const string HR_RESPAWN_TIME = "HR_RESPAWN_TIME";

	public const string HR_BRAKE_POWER = "HR_BRAKE_POWER";

	public const string HR_HITSTOP_RATIO = "HR_HITSTOP_RATIO";

	public const string HR_HITSTOP_TIME = "HR_HITSTOP_TIME";

	public const string HR_HITUI_SCALE = "HR_HITUI_SCALE";

	public const string HR_JUSTHIT = "HR_JUSTHIT";

	public const string HR_CARD_PARAM = "HR_CARD_PARAM";

	public const string HR_SKILL_POW_DEATHPENALTY = "HR_SKILL_POW_DEATHPENALTY";

	public const string HR_SEARCH_AREA = "HR_SEARCH_AREA";

	public const string HR_ACTION_THRESHOLD = "HR_ACTION_THRESHOLD";

	public const string HR_RESTRICTED_PARAM = "HR_RESTRICTED_PARAM";

	public const string HR_SKILL_PARAM = "HR_SKILL_PARAM";

	public const string HOME_HERO_PARAM_MAX = "HOME_HERO_PARAM_MAX";

	public const string HOME_CARD_PARAM_MAX = "HOME_CARD_PARAM_MAX";

	public const string HOME_DECK_PARAM_MAX = "HOME_DECK_PARAM_MAX";

	/// <summary>
	/// There are three keys, with two-digit suffixes 00 to 02. A key for index 3,
	/// "HOME_SKILL_PARAM_MAX03", is not declared.
	/// </summary>
	public const string HOME_SKILL_PARAM_MAX00 = "HOME_SKILL_PARAM_MAX00";

	public const string HOME_SKILL_PARAM_MAX01 = "HOME_SKILL_PARAM_MAX01";

	public const string HOME_SKILL_PARAM_MAX02 = "HOME_SKILL_PARAM_MAX02";

	public const string HOME_MATCHING = "HOME_MATCHING";

	public const string HOME_CARD_GACHA_EFFECT_THRESHOLD = "HOME_CARD_GACHA_EFFECT_THRESHOLD";

	public const string HOME_CARD_GACHA_EFFECT_RATIO = "HOME_CARD_GACHA_EFFECT_RATIO";

	public const string HOME_TIMELINE_PARAM = "HOME_TIMELINE_PARAM";

	public const string HOME_TWEET_TERM_DAY = "HOME_TWEET_TERM_DAY";

	public const string HOME_REVIEW_REMINDER_RANK = "HOME_REVIEW_REMINDER_RANK";

	/// <summary>
	/// Only iOS has an ENABLE key. The RESET_VER key exists for iOS, Android and Amazon.
	/// </summary>
	public const string HOME_REVIEW_REMINDER_IOS_ENABLE = "HOME_REVIEW_REMINDER_IOS_ENABLE";

	public const string HOME_REVIEW_REMINDER_IOS_RESET_VER = "HOME_REVIEW_REMINDER_IOS_RESET_VER";

	public const string HOME_REVIEW_REMINDER_ANDROID_RESET_VER = "HOME_REVIEW_REMINDER_ANDROID_RESET_VER";

	public const string HOME_REVIEW_REMINDER_AMAZON_RESET_VER = "HOME_REVIEW_REMINDER_AMAZON_RESET_VER";

	public const string HOME_BANNER_CACHE_LIFETIME = "HOME_BANNER_CACHE_LIFETIME";

	public const string HOME_TUTORIAL_VIDEO_ANDROID_RESOLUTION_RATIO = "HOME_TUTORIAL_VIDEO_ANDROID_RESOLUTION_RATIO";

	/// <summary>
	/// The unsuffixed CARD_LIMIT_UNLOCK_NUM is a distinct key from the nine suffixed R01 to R09
	/// keys below.
	/// </summary>
	public const string CARD_LIMIT_UNLOCK_NUM = "CARD_LIMIT_UNLOCK_NUM";

	public const string CARD_LIMIT_UNLOCK_LEVEL_INITIAL = "CARD_LIMIT_UNLOCK_LEVEL_INITIAL";

	public const string CARD_LIMIT_UNLOCK_LEVEL = "CARD_LIMIT_UNLOCK_LEVEL";

	/// <summary>
	/// There are nine keys, R01 through R09, with two-digit suffixes that start at 01, not 00.
	/// Building one from an index needs zero padding: "CARD_LIMIT_UNLOCK_NUM_R" + 5.ToString("D2")
	/// gives "CARD_LIMIT_UNLOCK_NUM_R05", while plain ToString() gives "..._R5", which matches none
	/// of them.
	/// </summary>
	public const string CARD_LIMIT_UNLOCK_NUM_R01 = "CARD_LIMIT_UNLOCK_NUM_R01";

	public const string CARD_LIMIT_UNLOCK_NUM_R02 = "CARD_LIMIT_UNLOCK_NUM_R02";

	public const string CARD_LIMIT_UNLOCK_NUM_R03 = "CARD_LIMIT_UNLOCK_NUM_R03";

	public const string CARD_LIMIT_UNLOCK_NUM_R04 = "CARD_LIMIT_UNLOCK_NUM_R04";

	public const string CARD_LIMIT_UNLOCK_NUM_R05 = "CARD_LIMIT_UNLOCK_NUM_R05";

	public const string CARD_LIMIT_UNLOCK_NUM_R06 = "CARD_LIMIT_UNLOCK_NUM_R06";

	public const string CARD_LIMIT_UNLOCK_NUM_R07 = "CARD_LIMIT_UNLOCK_NUM_R07";

	public const string CARD_LIMIT_UNLOCK_NUM_R08 = "CARD_LIMIT_UNLOCK_NUM_R08";

	public const string CARD_LIMIT_UNLOCK_NUM_R09 = "CARD_LIMIT_UNLOCK_NUM_R09";

	/// <summary>
	/// The identifier spells TO in capitals, but the value holds "BATTLE_POINT_to_RANKUP00".
	/// nameof(BATTLE_POINT_TO_RANKUP00) therefore yields "BATTLE_POINT_TO_RANKUP00", which is not
	/// ordinally equal to this value, so the string cannot be rebuilt from the identifier name.
	/// </summary>
	public const string BATTLE_POINT_TO_RANKUP00 = "BATTLE_POINT_to_RANKUP00";

	public const string BATTLE_POINT_TO_RANKUP01 = "BATTLE_POINT_to_RANKUP01";

	/// <summary>
	/// The same lowercase "to" appears in both RANKDOWN values, with suffixes 00 and 01, as in the
	/// RANKUP pair above.
	/// </summary>
	public const string BATTLE_POINT_TO_RANKDOWN00 = "BATTLE_POINT_to_RANKDOWN00";

	public const string BATTLE_POINT_TO_RANKDOWN01 = "BATTLE_POINT_to_RANKDOWN01";

	public const string BATTLE_POINT_CALC_WIN = "BATTLE_POINT_CALC_WIN";

	public const string BATTLE_POINT_CALC_LOSE = "BATTLE_POINT_CALC_LOSE";

	public const string BATTLE_POINT_AI_THRESHOLD = "BATTLE_POINT_AI_THRESHOLD";

	public const string BATTLE_RIVAL_CARD_LV = "BATTLE_RIVAL_CARD_LV";

	public const string BATTLE_AI_CARD_HANDICAP = "BATTLE_AI_CARD_HANDICAP";

	public const string REWARD_DATA_PROBABILITY_FE = "REWARD_DATA_PROBABILITY_FE";

	public const string REWARD_DATA_PROBABILITY_DC = "REWARD_DATA_PROBABILITY_DC";

	public const string REWARD_DATA_PROBABILITY_BA = "REWARD_DATA_PROBABILITY_BA";

	public const string REWARD_DATA_PROBABILITY_S = "REWARD_DATA_PROBABILITY_S";

	public const string REWARD_DATA_PROBABILITY_TYPE = "REWARD_DATA_PROBABILITY_TYPE";

	/// <summary>
	/// The gacha ID type keys come in two sets: letter suffixes R, B and G, then digit suffixes 0
	/// to 6, ten keys in all. The digit suffixes are single and unpadded, so index 6 with plain
	/// ToString() gives "REWARD_DATA_GACHA_ID_TYPE_6".
	/// </summary>
	public const string REWARD_DATA_GACHA_ID_TYPE_R = "REWARD_DATA_GACHA_ID_TYPE_R";

	public const string REWARD_DATA_GACHA_ID_TYPE_B = "REWARD_DATA_GACHA_ID_TYPE_B";

	public const string REWARD_DATA_GACHA_ID_TYPE_G = "REWARD_DATA_GACHA_ID_TYPE_G";

	public const string REWARD_DATA_GACHA_ID_TYPE_0 = "REWARD_DATA_GACHA_ID_TYPE_0";

	public const string REWARD_DATA_GACHA_ID_TYPE_1 = "REWARD_DATA_GACHA_ID_TYPE_1";

	public const string REWARD_DATA_GACHA_ID_TYPE_2 = "REWARD_DATA_GACHA_ID_TYPE_2";

	public const string REWARD_DATA_GACHA_ID_TYPE_3 = "REWARD_DATA_GACHA_ID_TYPE_3";

	public const string REWARD_DATA_GACHA_ID_TYPE_4 = "REWARD_DATA_GACHA_ID_TYPE_4";

	public const string REWARD_DATA_GACHA_ID_TYPE_5 = "REWARD_DATA_GACHA_ID_TYPE_5";

	public const string REWARD_DATA_GACHA_ID_TYPE_6 = "REWARD_DATA_GACHA_ID_TYPE_6";

	public const string REWARD_DATA_OPEN_MINUTES = "REWARD_DATA_OPEN_MINUTES";

	public const string REWARD_DATA_OPEN_MONEY = "REWARD_DATA_OPEN_MONEY";

	public const string REWARD_CARD_ENERGY = "REWARD_CARD_ENERGY";

	public const string MISSION_PARAM = "MISSION_PARAM";

	public const string PRIME_LOGIN_REWARD = "PRIME_LOGIN_REWARD";

	public const string PRIME_TEMP_LOGIN_REWARD = "PRIME_TEMP_LOGIN_REWARD";

	/// <summary>
	/// This unprefixed key is distinct from RANK_MATCHING_UPDATE_PERIOD and
	/// COMPE_MATCHING_UPDATE_PERIOD. No ENJOY_ update-period key is declared.
	/// </summary>
	public const string MATCHING_UPDATE_PERIOD = "MATCHING_UPDATE_PERIOD";

	/// <summary>
	/// There are eight numbered keys, 0 to 7, with single-digit suffixes, plus a separate _FORCE
	/// key. The same shape repeats for the ENJOY_ and COMPE_ prefixes, so each key is prefix +
	/// "_MATCHING_CONDITION_" + index: "COMPE" + "_MATCHING_CONDITION_" + 3 gives
	/// "COMPE_MATCHING_CONDITION_3". Index 8 has no key in any of the three sets.
	/// </summary>
	public const string RANK_MATCHING_CONDITION_0 = "RANK_MATCHING_CONDITION_0";

	public const string RANK_MATCHING_CONDITION_1 = "RANK_MATCHING_CONDITION_1";

	public const string RANK_MATCHING_CONDITION_2 = "RANK_MATCHING_CONDITION_2";

	public const string RANK_MATCHING_CONDITION_3 = "RANK_MATCHING_CONDITION_3";

	public const string RANK_MATCHING_CONDITION_4 = "RANK_MATCHING_CONDITION_4";

	public const string RANK_MATCHING_CONDITION_5 = "RANK_MATCHING_CONDITION_5";

	public const string RANK_MATCHING_CONDITION_6 = "RANK_MATCHING_CONDITION_6";

	public const string RANK_MATCHING_CONDITION_7 = "RANK_MATCHING_CONDITION_7";

	public const string RANK_MATCHING_CONDITION_FORCE = "RANK_MATCHING_CONDITION_FORCE";

	/// <summary>
	/// A START_TIME and WAIT_TIME pair for bot use is declared for each of the RANK_, ENJOY_ and
	/// COMPE_ prefixes.
	/// </summary>
	public const string RANK_MATCHING_USE_BOT_START_TIME = "RANK_MATCHING_USE_BOT_START_TIME";

	public const string RANK_MATCHING_USE_BOT_WAIT_TIME = "RANK_MATCHING_USE_BOT_WAIT_TIME";

	/// <summary>
	/// SCORE_PARAM, BATTLE_POINT_LIMIT and BEGINNER_BP_THRESHOLD exist for both RANK_ and COMPE_.
	/// INTERMEDIATE_BP_THRESHOLD exists only for RANK_.
	/// </summary>
	public const string RANK_MATCHING_SCORE_PARAM = "RANK_MATCHING_SCORE_PARAM";

	public const string RANK_MATCHING_BATTLE_POINT_LIMIT = "RANK_MATCHING_BATTLE_POINT_LIMIT";

	public const string RANK_MATCHING_BEGINNER_BP_THRESHOLD = "RANK_MATCHING_BEGINNER_BP_THRESHOLD";

	public const string RANK_MATCHING_INTERMEDIATE_BP_THRESHOLD = "RANK_MATCHING_INTERMEDIATE_BP_THRESHOLD";

	public const string RANK_MATCHING_UPDATE_PERIOD = "RANK_MATCHING_UPDATE_PERIOD";

	public const string ENJOY_MATCHING_CONDITION_0 = "ENJOY_MATCHING_CONDITION_0";

	public const string ENJOY_MATCHING_CONDITION_1 = "ENJOY_MATCHING_CONDITION_1";

	public const string ENJOY_MATCHING_CONDITION_2 = "ENJOY_MATCHING_CONDITION_2";

	public const string ENJOY_MATCHING_CONDITION_3 = "ENJOY_MATCHING_CONDITION_3";

	public const string ENJOY_MATCHING_CONDITION_4 = "ENJOY_MATCHING_CONDITION_4";

	public const string ENJOY_MATCHING_CONDITION_5 = "ENJOY_MATCHING_CONDITION_5";

	public const string ENJOY_MATCHING_CONDITION_6 = "ENJOY_MATCHING_CONDITION_6";

	public const string ENJOY_MATCHING_CONDITION_7 = "ENJOY_MATCHING_CONDITION_7";

	public const string ENJOY_MATCHING_CONDITION_FORCE = "ENJOY_MATCHING_CONDITION_FORCE";

	public const string ENJOY_MATCHING_USE_BOT_START_TIME = "ENJOY_MATCHING_USE_BOT_START_TIME";

	public const string ENJOY_MATCHING_USE_BOT_WAIT_TIME = "ENJOY_MATCHING_USE_BOT_WAIT_TIME";

	/// <summary>
	/// ENJOY_ has none of the score, limit or threshold keys that RANK_ and COMPE_ have. This is
	/// its only battle-point key.
	/// </summary>
	public const string ENJOY_BATTLE_POINT_PARAM = "ENJOY_BATTLE_POINT_PARAM";

	public const string ACCOUNT_EXP_FROM_CARD = "ACCOUNT_EXP_FROM_CARD";

	/// <summary>
	/// There are four keys, with two-digit suffixes 00 to 03.
	/// </summary>
	public const string ACCOUNT_INIT_PARAM00 = "ACCOUNT_INIT_PARAM00";

	public const string ACCOUNT_INIT_PARAM01 = "ACCOUNT_INIT_PARAM01";

	public const string ACCOUNT_INIT_PARAM02 = "ACCOUNT_INIT_PARAM02";

	public const string ACCOUNT_INIT_PARAM03 = "ACCOUNT_INIT_PARAM03";

	public const string ACCOUNT_FOLLOW_LIMIT = "ACCOUNT_FOLLOW_LIMIT";

	public const string ACCOUNT_FOLLOW_UPGRADE = "ACCOUNT_FOLLOW_UPGRADE";

	public const string ACCOUNT_PICKUP_PARAM = "ACCOUNT_PICKUP_PARAM";

	public const string BATTLE_REPLAY_AVAILABLE_VERSION = "BATTLE_REPLAY_AVAILABLE_VERSION";

	public const string BATTLE_REPLAY_SPEED_RATIO = "BATTLE_REPLAY_SPEED_RATIO";

	/// <summary>
	/// This key sits between the BATTLE_REPLAY_ keys. Declaration order has no effect on any value,
	/// so the group is split only visually.
	/// </summary>
	public const string TUTORIAL_DATA_CHIP = "TUTORIAL_DATA_CHIP";

	public const string BATTLE_REPLAY_LIMIT_DATE = "BATTLE_REPLAY_LIMIT_DATE";

	public const string BATTLE_REPLAY_SEARCH_LAST_HOUR = "BATTLE_REPLAY_SEARCH_LAST_HOUR";

	public const string BATTLE_REPLAY_SEARCH_CANDIDATE_NUM = "BATTLE_REPLAY_SEARCH_CANDIDATE_NUM";

	public const string BATTLE_ADD_SKILLGAUGE_RATIO = "BATTLE_ADD_SKILLGAUGE_RATIO";

	public const string BATTLE_REPUTATION = "BATTLE_REPUTATION";

	public const string BATTLE_CHEAT = "BATTLE_CHEAT";

	public const string BATTLE_CHEAT_DETECTION = "BATTLE_CHEAT_DETECTION";

	public const string GUILD_PARAM = "GUILD_PARAM";

	/// <summary>
	/// This key has a BATTLE_ prefix although it is declared among the GUILD_ keys.
	/// </summary>
	public const string BATTLE_RANK_LIMIT = "BATTLE_RANK_LIMIT";

	public const string GUILD_JOIN_LIMIT = "GUILD_JOIN_LIMIT";

	public const string GUILD_ONLINE_MEMBER_MINUTE = "GUILD_ONLINE_MEMBER_MINUTE";

	public const string GUILD_INPUT_ITEM_LENGTH = "GUILD_INPUT_ITEM_LENGTH";

	/// <summary>
	/// The plain, _HIGH and _LOW penalty keys are three separate strings. None of them is a prefix
	/// match that a lookup would fold together.
	/// </summary>
	public const string BATTLE_PENALTY = "BATTLE_PENALTY";

	public const string BATTLE_PENALTY_HIGH = "BATTLE_PENALTY_HIGH";

	public const string BATTLE_PENALTY_LOW = "BATTLE_PENALTY_LOW";

	public const string BATTLE_LOADING_WAIT_TIME = "BATTLE_LOADING_WAIT_TIME";

	public const string DESTROY_BUFF_SKILL_REPLACEMENT = "DESTROY_BUFF_SKILL_REPLACEMENT";

	public const string TWEET_RESTRICTION_SCORE = "TWEET_RESTRICTION_SCORE";

	public const string TWEET_RESTRICTION_TIME = "TWEET_RESTRICTION_TIME";

	public const string TWEET_BAD_REPUTATION_TIME = "TWEET_BAD_REPUTATION_TIME";

	/// <summary>
	/// These suffixes start at 1 with no padding, unlike the two-digit 00-based suffixes used by
	/// the HOME_SKILL and ACCOUNT_INIT keys.
	/// </summary>
	public const string CHAT_EXTEND_PARAM1 = "CHAT_EXTEND_PARAM1";

	public const string CHAT_EXTEND_PARAM2 = "CHAT_EXTEND_PARAM2";

	/// <summary>
	/// This key is distinct from TWEET_RESTRICTION_SCORE even though it is declared after the CHAT_
	/// keys rather than next to it.
	/// </summary>
	public const string TWEET_RESTRICTION_SCORE_EX = "TWEET_RESTRICTION_SCORE_EX";

	public const string TIMEOUT_LEAVE_BUTTON_PUSHABLE_TIME = "TIMEOUT_LEAVE_BUTTON_PUSHABLE_TIME";

	public const string BATTLE_NETWORK_STATE = "BATTLE_NETWORK_STATE";

	public const string COMPE_SELECT_COMPE_TIME = "COMPE_SELECT_COMPE_TIME";

	public const string COMPE_SELECT_ENTRY_TIME = "COMPE_SELECT_ENTRY_TIME";

	public const string COMPE_SELECT_CAPACITY = "COMPE_SELECT_CAPACITY";

	public const string COMPE_CHAT_RECENT_COUNT = "COMPE_CHAT_RECENT_COUNT";

	public const string COMPE_CHAT_CHARACTER_LIMIT = "COMPE_CHAT_CHARACTER_LIMIT";

	public const string COMPE_LIST_LIMIT = "COMPE_LIST_LIMIT";

	public const string COMPE_JOIN_LIMIT = "COMPE_JOIN_LIMIT";

	public const string COMPE_TEXT_LIMIT = "COMPE_TEXT_LIMIT";

	public const string COMPE_AGGREGATE_TIME = "COMPE_AGGREGATE_TIME";

	public const string COMPE_DISABLE_SWITCH = "COMPE_DISABLE_SWITCH";

	public const string COMPE_STAGE_LIST_ID = "COMPE_STAGE_LIST_ID";

	public const string COMPE_REQUEST_WAIT_TIME = "COMPE_REQUEST_WAIT_TIME";

	public const string COMPE_MATCHING_UPDATE_PERIOD = "COMPE_MATCHING_UPDATE_PERIOD";

	/// <summary>
	/// This set follows the same 0 to 7 plus _FORCE shape as the RANK_ and ENJOY_ condition keys.
	/// </summary>
	public const string COMPE_MATCHING_CONDITION_0 = "COMPE_MATCHING_CONDITION_0";

	public const string COMPE_MATCHING_CONDITION_1 = "COMPE_MATCHING_CONDITION_1";

	public const string COMPE_MATCHING_CONDITION_2 = "COMPE_MATCHING_CONDITION_2";

	public const string COMPE_MATCHING_CONDITION_3 = "COMPE_MATCHING_CONDITION_3";

	public const string COMPE_MATCHING_CONDITION_4 = "COMPE_MATCHING_CONDITION_4";

	public const string COMPE_MATCHING_CONDITION_5 = "COMPE_MATCHING_CONDITION_5";

	public const string COMPE_MATCHING_CONDITION_6 = "COMPE_MATCHING_CONDITION_6";

	public const string COMPE_MATCHING_CONDITION_7 = "COMPE_MATCHING_CONDITION_7";

	public const string COMPE_MATCHING_CONDITION_FORCE = "COMPE_MATCHING_CONDITION_FORCE";

	public const string COMPE_MATCHING_USE_BOT_START_TIME = "COMPE_MATCHING_USE_BOT_START_TIME";

	public const string COMPE_MATCHING_USE_BOT_WAIT_TIME = "COMPE_MATCHING_USE_BOT_WAIT_TIME";

	public const string COMPE_MATCHING_SCORE_PARAM = "COMPE_MATCHING_SCORE_PARAM";

	public const string COMPE_MATCHING_BATTLE_POINT_LIMIT = "COMPE_MATCHING_BATTLE_POINT_LIMIT";

	public const string COMPE_MATCHING_BEGINNER_BP_THRESHOLD = "COMPE_MATCHING_BEGINNER_BP_THRESHOLD";

	/// <summary>
	/// This key has a single unpadded suffix 1, and no COMPE_PARAM0 or COMPE_PARAM2 is declared.
	/// </summary>
	public const string COMPE_PARAM1 = "COMPE_PARAM1";

	public const string COMPE_EFFECT_SPARK_PARAM = "COMPE_EFFECT_SPARK_PARAM";

	public const string COMPE_UI_WAIT_TIME = "COMPE_UI_WAIT_TIME";

	public const string PACKET_RESEND_TIMES_LIMIT = "PACKET_RESEND_TIMES_LIMIT";

	public const string PUSH_NOTIFICATION_LANGUAGE = "PUSH_NOTIFICATION_LANGUAGE";

	public const string BATTLE_TOPUI_OFFSET = "BATTLE_TOPUI_OFFSET";

	/// <summary>
	/// The class keeps no list or set of its keys, so adding a key means adding one more const
	/// here. C# checks only that identifiers are unique, so a second constant with an existing
	/// string value would compile without error.
	/// </summary>
	public const string BATTLE_BOTTOMUI_OFFSET = "BATTLE_BOTTOMUI_OFFSET";
}
