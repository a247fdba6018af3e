/*
 * Collects game-wide constants, such as ids, player and deck limits, level bounds and area, attack
 * and skill type codes, plus a few helpers that test or clamp values against them.
 */
using UnityEngine;

public static class AcGameDefine
{
    /// 無効なID
	public const int INVALID_ID          = 0;
	/// 最大プレイヤー数
	public const int MAX_MULTIPLAYER_COUNT  = 6;

	/// ゲーム結果：引き分け
	public const int GAME_RESULT_DRAW    = 0;

    /// デッキのスロット数
    public const int CARD_DECK_SLOT_NUM  = 4;
    /// <summary>
    /// An alias of the deck slot count, so changing one changes both.
    /// </summary>
    public const int CARD_SLOT_MAX       = CARD_DECK_SLOT_NUM;

	////////////////////////////////////////////////////////////
    // レベル・レア度関連.

    /// カードをトレーニングした時の最低のレベル.
    public const int MIN_LEVEL = 1;

	/// カードをトレーニングした時の最高のレベル.
	public const int MAX_LEVEL = 99;

    /// 最低カードスターカウント.
    public const int MIN_CARD_STAR_COUNT = 0;

	/// レア度ごとの最大レベル
	public const int STAR_LEVEL_RATE   = 12;

    ////////////////////////////////////////////////////////////
    // エディター関連.

    // 範囲.
    public const int AREA_FAN       = 10;
    public const int AREA_SQUARE    = 20;
    public const int AREA_CIRCLE    = 30;
    public const int AREA_FRIEND_AREA = 40;
    public const int AREA_ENEMY_AREA  = 60;

    // 攻撃タイプ.
    public const int ATTACK_ONE     = 10;
    public const int ATTACK_AREA    = 20;
    public const int ATTACK_SHOT    = 30;
    public const int ATTACK_THROW   = 40;

    // スキルタイプ.
    public const int skill_damage      = 10;
    public const int skill_ldamage     = 11;
    public const int skill_barrier     = 99998;
    public const int skill_life        = 20;
    public const int skill_stan        = 30;
    public const int skill_silent      = 40;
    public const int skill_up_attack   = 50;
    public const int skill_up_barrier  = 99999;
    public const int skill_push        = 130;
    public const int skill_pull        = 140;
    public const int SKILL_TYPE_MAX    = 3;
    public const int SKILL_PARAM_NUM   = 5;

    ////////////////////////////////////////////////////////////
    // エフェクト関連.

    //ダメージ数値の最大取得倍率
    public const float MAX_GET_EXP_SCALE = 10.0f;

	////////////////////////////////////////////////////////////
    // 関数.
    public static bool IsInvalidId( int aId )    { return (aId == AcGameDefine.INVALID_ID ); }
    /// <summary>
    /// The long overload compares against the same zero id widened to long.
    /// </summary>
    public static bool IsInvalidId( long aId )   { return (aId == (long)AcGameDefine.INVALID_ID ); }

	/**
	 * レベルの範囲矯正.
	 */
	public static int GetLevelClamped( int aLevel )
	{
		// Clamps into 1 to 99, e.g. 0 becomes 1 and 120 becomes 99; the lower bound is a literal 1
		// equal to MIN_LEVEL.
		return Mathf.Clamp( aLevel, 1, AcGameDefine.MAX_LEVEL );
	}

    /**
     * スロットの範囲内か.
     */
    public static bool IsRangeSlotNo( int aSlotNo )
    {
        // Passes 0 and CARD_DECK_SLOT_NUM - 1, that is 0 and 3, as the bounds for zero-based slot
        // numbers.
        return LcUtility.IsRangeInt( aSlotNo, 0, AcGameDefine.CARD_DECK_SLOT_NUM-1 );
    }
}
