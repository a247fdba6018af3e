/*
 * Static helpers that turn master-data records into values the game shows or scores: hero stats at
 * a level, ticket and medal names, reward icon paths and sizes, number-image paths and battle
 * points. Most methods read other master tables through static GetById calls or Singleton
 * instances, so they expect those tables to be loaded. The battle-point methods multiply counts by
 * weights stored in the BT_SCORE_PARAM and BT_SCORE_PARAM_HEAL records of AcMasterDataAll.
 */
using System;
using UnityEngine;
using AcGame;


public static class AcMasterDataUtility
{
	/// <summary>
	/// ヒーローパラメータ.
	/// </summary>
	public struct HeroParam
	{
		public float Attack { get; set; }
		public float Defence { get; set; }
		public float Life { get; set; }
		public float MoveSpeed { get; set; }
		public float SkillPow { get; set; }
	}


	/// <summary>
	/// 報酬.IDがこの値以上なら、報酬マスターから探す代わりに、ヒーローマスターから探す
	/// </summary>
	public static int REWARD_ID_DUPLICATION_HERO_VARIATION = 9999;
	public static int BATTLE_ID_DIGITS = 4;
	public static int BATTLE_ROOM_MEMBER_NUM = 6;
	/// <summary>
	/// Evaluates to 3 with the default of 6. It is computed once, when the type is initialised, so
	/// later changes to BATTLE_ROOM_MEMBER_NUM do not update it.
	/// </summary>
	public static int BATTLE_ROOM_TEAM_MEMBER_NUM = BATTLE_ROOM_MEMBER_NUM / 2;
	/// <summary>
	/// Both texts are read from AcTextSetter once, at type initialisation.
	/// </summary>
	public static string LIMIT_BREAK_TEXT01 = AcTextSetter.GetToLimitAbilityText();
	public static string LIMIT_BREAK_TEXT02 = AcTextSetter.GetLimitText();
	public static Color LIMIT_BREAK_COLOR00 = new Color( 0.0f, 0.0f, 0.0f );
	public static Color LIMIT_BREAK_COLOR01 = new Color( 1.0f, 1.0f, 1.0f );
	/// <summary>
	/// Byte channel values divided by 255 give Unity's 0 to 1 colour floats.
	/// </summary>
	public static Color LIMIT_BREAK_COLOR02 = new Color( 247.0f / 255.0f, 200.0f / 255.0f, 16.0f / 255.0f );
	public static Color LIMIT_BREAK_BG1_COLOR01 = new Color( 200.0f / 255.0f, 200.0f / 255.0f, 200.0f / 255.0f );
	public static Color LIMIT_BREAK_BG1_COLOR02 = new Color( 34.0f / 255.0f, 34.0f / 255.0f, 34.0f / 255.0f );
	public static Color LIMIT_BREAK_BG2_COLOR01 = new Color( 230.0f / 255.0f, 230.0f / 255.0f, 230.0f / 255.0f );
	public static Color LIMIT_BREAK_BG2_COLOR02 = new Color( 118.0f / 255.0f, 118.0f / 255.0f, 119.0f / 255.0f );


	/// <summary>
	/// フレーズ一覧の行数.
	/// </summary>
	public static int PHRASE_LIST_LENGTH = 16;


	/// <summary>
	/// 1ページあたりの数
	/// </summary>
	public static int PHRASE_COUNT_PAGE = 8;


	/// <summary>
	/// ヒーローはチャレンジに16人まで選択可能.
	/// </summary>
	public static int HERO_CHALLENGE_COUNT = 16;


	/// <summary>
	/// 指定されたヒーローのパラメータを返します.
	/// </summary>
	public static HeroParam GetHeroParam( int aHeroId )
	{
		// Returns all-zero stats when the hero master is not ready or the id is unknown; otherwise
		// returns the level 1 stats.
		if ( !Singleton<AcMasterDataHero>.Instance.IsReady() ) return new HeroParam();

        AcMasterDataHeroRecord HeroData = AcMasterDataHero.GetById(aHeroId);
        if (HeroData == null)
        {
            return new HeroParam();
        }

        HeroParam ret = GetHeroParam(HeroData, 1);
        return ret;
	}


	/// <summary>
	/// 指定されたヒーローの指定レベルのパラメータを返します.
	/// </summary>
	public static HeroParam GetHeroParam( AcMasterDataHeroRecord aHero, int aLevel )
	{
		HeroParam heroParam = new HeroParam();

		// t is (level - 1) divided by the BT_LV_MAX param1 value, so level 1 gives 0; each min/max
		// pair is then grown by t.
		float t = ( aLevel - 1 ) / AcMasterDataAll.GetById( "BT_LV_MAX" ).param1;

		heroParam.Attack	= AcGameUtility.CalcGrowthParamFloat( aHero.at_min, aHero.at_max, t );
		heroParam.Defence	= AcGameUtility.CalcGrowthParamFloat( aHero.def_min, aHero.def_max, t );
		heroParam.Life		= AcGameUtility.CalcGrowthParamFloat( aHero.life_min, aHero.life_max, t );
		// Move speed and skill power are taken as they are and do not change with level.
		heroParam.MoveSpeed	= aHero.mv_speed_max;
		heroParam.SkillPow	= aHero.skill_pow;

		return heroParam;
	}


	public static string GetTicketName( int aTicketId )
	{
		AcMasterDataTicketRecord ticketData = Singleton<AcMasterDataTicket>.Instance.GetRecordById( aTicketId );
		// Unknown ticket ids give an empty name.
		if ( ticketData == null ) return "";
		
		string text = "";

		//カード召喚チケットのみ、特殊対応,
		//名前がIDの並びと一致しているはずなので、e.g) TX_COMMON_HERO_TICKET_NAME00
		if ( ticketData.ticket_type == (int)MASTER_REWARD_ID.TYPE_CARD_TICKET )
		{
			// D2 pads the id to two digits, so ticket 5 gives TX_COMMON_HERO_TICKET_NAME05; the
			// text is then looked up by that key's string hash code.
			string hashStr = string.Format ("TX_COMMON_HERO_TICKET_NAME{0:D2}", aTicketId);
			text = AcMasterDataText.GetText (TEXT_GROUP_INDEX.COMMON, hashStr.GetHashCode ());
		}
		// Reached with empty text for tickets that are not card tickets, or when the card-ticket
		// key returned empty text. The record's txt_info then selects the text; an int's hash code
		// is its own value.
		if ( text == "" )
		{
			text = AcMasterDataText.GetText (TEXT_GROUP_INDEX.COMMON, ticketData.txt_info.GetHashCode ());
		}

		return text;
	}


	/// <summary>
	/// ヒーローガチャで受け取った報酬メダルのIDを返す.
	/// </summary>
	public static int GetHeroGachaMedalRewardId( int aHeroId )
	{
		// For example, hero 25 gives reward id 1025.
		return 1000 + aHeroId;
	}


	public static string GetUserMedalName(int heroId)
	{
		// Hero id 0 stands for the free medal.
		if( heroId == 0 ) return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_FREE_MEDAL);

		AcMasterDataHeroRecord	heroData = AcMasterDataHero.GetById( heroId );
		string	medalName = GetUserMedalName( heroData );

		return medalName;
	}


	public static string GetUserMedalName( AcMasterDataHeroRecord heroData )
	{
		// Fills the %hero placeholder of the hero-medal text with the hero's short name.
		return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_HERO_MEDAL).Replace("%hero", heroData.ShortName);
	}


	public static string RewardIconDetail( AcMasterDataRewardRecord reward )
	{
		if( reward == null ) return "";

		// The reward's own Icon() is the default; card, hero and icon rewards replace it with a
		// path taken from their own master tables.
		string	path = reward.Icon();

		MASTER_REWARD_ID	type = (MASTER_REWARD_ID)reward.type;

		switch( type )
		{
			case MASTER_REWARD_ID.TYPE_CARD:
				path = Singleton<AcMasterDataCard>.Instance.GetFileById( reward.card_id );
				break;

			case MASTER_REWARD_ID.TYPE_HERO:
				AcMasterDataHeroRecord heroMasterData = AcMasterDataHero.GetById( reward.hero_id );
				path = heroMasterData.UiGameDeck( reward.hero_variation_id );
				break;

			case MASTER_REWARD_ID.TYPE_ICON:
				AcMasterDataExItemIconRecord iconMasterData = AcMasterDataExItemIcon.GetRecordById( reward.value );
				path = iconMasterData.Path();
				break;
		}

		return path;
	}

	public static Vector2 RewardIconDetailSize( int rewardType )
	{
		// Square icon size per reward type: 130 for cards, 150 for heroes, 110 for icons and
		// prime, and 120 for the rest, including unknown types.
		MASTER_REWARD_ID	type = (MASTER_REWARD_ID)rewardType;

		switch( type )
		{
			case MASTER_REWARD_ID.TYPE_CARD:
				return new Vector2( 130.0f, 130.0f );

			case MASTER_REWARD_ID.TYPE_EXP:
				return new Vector2( 120.0f, 120.0f );

			case MASTER_REWARD_ID.TYPE_FREE_MEDAL:
				return new Vector2( 120.0f, 120.0f );

			case MASTER_REWARD_ID.TYPE_HERO:
				return new Vector2( 150.0f, 150.0f );

			case MASTER_REWARD_ID.TYPE_HERO_MEDAL:
				return new Vector2( 120.0f, 120.0f );

			case MASTER_REWARD_ID.TYPE_HERO_TICKET:
				return new Vector2( 120.0f, 120.0f );

			case MASTER_REWARD_ID.TYPE_CARD_TICKET:
				return new Vector2( 120.0f, 120.0f );

			case MASTER_REWARD_ID.TYPE_ICON:
				return new Vector2( 110.0f, 110.0f );

			case MASTER_REWARD_ID.TYPE_MESSAGE:
				return new Vector2( 120.0f, 120.0f );

			case MASTER_REWARD_ID.TYPE_MONEY:
				return new Vector2( 120.0f, 120.0f );

			case MASTER_REWARD_ID.TYPE_PRIME:
				return new Vector2( 110.0f, 110.0f );

			case MASTER_REWARD_ID.TYPE_TMR:
				return new Vector2( 120.0f, 120.0f );

			default:
				return new Vector2( 120.0f, 120.0f );
		}
	}


	/// <summary>
	/// 指定された値の数字を表示するのに必要な画像アセットのパスを返します.
	/// </summary>
	public static string GetNumPath( int aNum )
	{
		// Builds the path on the shared StringBufferTemporary buffer, passing 2 to ToStringBuilder
		// along with the number, and casts the result to string.
		return (string)( StringBufferTemporary.Sbt.i + "Battle/UI/num/ui_num_scoretable_" + StringBufferTemporary.Sbt.ToStringBuilder(aNum,2) );
	}

	public static float GetBattlePointBaseCapture(float captureCount)
	{
		// Capture points are the count multiplied by BT_SCORE_PARAM param1.
		return captureCount * AcMasterDataAll.GetById("BT_SCORE_PARAM").param1;
	}

	public static float GetBattlePointKill(float killCount, float killAssistCount)
	{
		// Kills are weighted by param2 and kill assists by param3. For example, 3 kills and 2
		// assists with weights 100 and 50 give 400.
		return killCount * AcMasterDataAll.GetById("BT_SCORE_PARAM").param2 + killAssistCount * AcMasterDataAll.GetById("BT_SCORE_PARAM").param3;
	}

	public static float GetBattlePointAssist(float assistCount, float cardHealCount, float actionHealCount, float heroSkillHealCount)
	{
		// Assists use BT_SCORE_PARAM param3, while card, action and hero-skill heals use
		// BT_SCORE_PARAM_HEAL param1, param2 and param3 in that order.
		return assistCount * AcMasterDataAll.GetById("BT_SCORE_PARAM").param3 + cardHealCount * AcMasterDataAll.GetById("BT_SCORE_PARAM_HEAL").param1 + actionHealCount * AcMasterDataAll.GetById("BT_SCORE_PARAM_HEAL").param2 + heroSkillHealCount * AcMasterDataAll.GetById("BT_SCORE_PARAM_HEAL").param3;
	}

	public static float GetBattlePointGood(float cardSkillCount, float specialSkillCount, float expandingAreaTimeSeconds)
	{
		float param6 = AcMasterDataAll.GetById("BT_SCORE_PARAM").param6;
		float param5 = AcMasterDataAll.GetById("BT_SCORE_PARAM").param5;
		// Card and special skills share weight param6. Area time is floored first, so 12.8 seconds
		// counts as 12 before it is multiplied by param5.
		return cardSkillCount * param6 + specialSkillCount * param6 + Mathf.Floor(expandingAreaTimeSeconds) * param5;
	}
	
}
