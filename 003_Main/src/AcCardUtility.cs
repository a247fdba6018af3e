/*
 * Static helpers for card growth. Two methods turn a card master record's growth type and a level
 * into a 0..1 ratio using the hero level table, one for stats and one for skills. Two builders
 * create a CardInfo, either from exp and count directly or by looking up exp, count and limit
 * break for a given level.
 */
using UnityEngine;

/*
<!--  カード関連のマスター、ステータスなどを補助する

[目的]
・カード データ所持ステータス計算に必要な情報を、マスター から取得する
・マスターから情報を取得する必要があるため、becomeSystem_ にのみファイルを用意する

[依存]
ID: RC_desire_45 : デッキ、基本設計

-->  */
public static class AcCardUtility
{
	/// <summary>
	/// 指定のカードマスターと指定のレベルから、ステータスに必要な成長割合値を求める
	/// ※表示に関するレベルの責任はこの値を求める関数が持つ ( jValue_Base 基本はレベルが関係ないと思っていたが、そうではない )
	/// <returns>ステータスに使う為の成長割合値を返す。</returns>
	/// </summary>
	public static float GetLevelGrowthRatioStatus( AcMasterDataCardRecord aMdCardRecord, int aLevel )
	{
		if ( aMdCardRecord == null )
		{
			return 0.0f;
		}

		// A null record gives a ratio of 0.
		return _getLevelGrowthRatio( aMdCardRecord.level_growth, aLevel);
	}
	
	/// <summary>
	/// 指定のカードマスターと指定のレベルから、スキル変動値に必要な成長割合値を求める
	/// <returns>スキル変動値計算関数に渡す成長割合値を返す。</returns>
	/// </summary>
	public static float GetLevelGrowthRatioSkill( AcMasterDataCardRecord aMdCardRecord, int aLevel )
	{
		if ( aMdCardRecord == null )
		{
			return 0.0f;
		}

		return _getLevelGrowthRatio( aMdCardRecord.skill_growth, aLevel);
	}
	
	/// <summary>
	/// 指定の成長タイプと指定のレベルから、必要な成長割合値を求める
	/// </summary>
	static float _getLevelGrowthRatio( int aGrowthTypeRatioLevel, int aLevel )
	{
		// レベルを保障する　Guarantee Level
		// 現在のデータは 1～99 、 100の値も入っているが、乗算範囲外のデータです
		int levelGuard = Mathf.Clamp( aLevel, 1, 99 );
		// The level is clamped to 1..99 before the lookup, so 0 becomes 1 and 120 becomes 99.
		float ratio = Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( aGrowthTypeRatioLevel, levelGuard );
		// Whatever the table holds, the result is forced into 0..1.
		return Mathf.Clamp( ratio, 0.0f, 1.0f );
	}

	/// <summary>
	/// 経験値で作成します
	/// </summary>
	public static structure.CardInfo CreateCardInfo( int aCardId, int aExp, int aCount )
	{
		structure.CardInfo cardInfo = new structure.CardInfo();
		cardInfo.cardId = aCardId;
		cardInfo.exp = aExp;
		// limitBreak is left at its default value.
		cardInfo.count = aCount;
		return cardInfo;
	}

	/// <summary>
	/// レベルで作成します
	/// </summary>
	public static structure.CardInfo CreateCardInfoByLevel( int aCardId, int aLevel )
	{
		structure.CardInfo cardInfo = new structure.CardInfo();
		cardInfo.cardId = aCardId;
		// Exp, count and limit break all come from the exp master for this level, so the
		// AcCardReal constructor can turn them back into a level.
		cardInfo.exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel( aCardId, aLevel );
		cardInfo.count = Singleton<AcMasterDataCardExp>.Instance.GetCardCountByLevel( aCardId, aLevel );
		cardInfo.limitBreak = Singleton<AcMasterDataCardExp>.Instance.GetLimitBreakLevel( aCardId, aLevel );
		return cardInfo;
	}
}
