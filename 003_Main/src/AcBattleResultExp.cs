/*
 * Computes battle experience. CalcGetExp sums the flat (Add) entries, applies the summed Scale
 * entries as a bonus fraction of that sum, and fills each entry's CalcedValue for display. The
 * hero and card sections use the same curve to map a level to the experience it needs, and find
 * the level reached by scanning that curve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>プレイヤー経験値の取得内訳</summary>
public class AcBattleResultExpDetail
{
    public int Id;
    public EBattleExpType Type = EBattleExpType.None;
    public float BaseValue; // 取得条件回数
    public float CalcedValue; // 計算後の値（表示用）
}

/// <summary>経験値データ class</summary>
public static class AcBattleResultExp
{
    #region プレイヤー経験値

    /// <summary>経験値を算出</summary>
    public static long CalcGetExp(List<AcBattleResultExpDetail> aExpDetailList)
    {
        if (LcUtility.IsNullOrEmptyList(aExpDetailList))
        {
            return 0;
        }

        float preValue = 0f;
        float scaleValue = 0f;

        // アジャスト値算出
        for (int i = 0; i < aExpDetailList.Count; ++i)
        {
            AcBattleResultExpDetail detail = aExpDetailList[i];
            if (detail.Type == EBattleExpType.None)
            {
                continue;
            }

            if (detail.BaseValue == 0f)
            {
                // 取得数がゼロなのでスキップ
                continue;
            }

            if (detail.Type == EBattleExpType.Add)
            {
                preValue += detail.BaseValue;
            }
            else if (detail.Type == EBattleExpType.Scale)
            {
                scaleValue += detail.BaseValue;
            }
        }

        // Example: Add entries 100 and 50 with Scale entries 0.2 and 0.1 give preValue 150,
        // scaleValue 0.3 and total (long)(150 + 45) = 195; the cast drops any fraction.
        long total = (long)(preValue + (preValue * scaleValue));

        //　計算後の経験値を設定
        for (int i = 0; i < aExpDetailList.Count; ++i)
        {
            AcBattleResultExpDetail detail = aExpDetailList[i];
            // Entries of type None are skipped in both passes, so their CalcedValue keeps whatever
            // it held before.
            if (detail.Type == EBattleExpType.None)
            {
                continue;
            }

            if (detail.BaseValue == 0f)
            {
                // 取得数がゼロなのでスキップ
                detail.CalcedValue = 0;
                continue;
            }

            if (detail.Type == EBattleExpType.Add)
            {
                detail.CalcedValue = detail.BaseValue;
            }
            else if (detail.Type == EBattleExpType.Scale)
            {
                // Each Scale entry shows its own share of the bonus: with preValue 150, a 0.2
                // entry shows 30 and a 0.1 entry shows 15, and together with the Add entries they
                // sum to the total before truncation.
                detail.CalcedValue = preValue * detail.BaseValue;
            }
        }

        return total;
    }

    #endregion

    #region ヒーロー経験値

    /// <summary>到達に必要な経験値</summary>
    public static long GetCurrentLevelNeedExpHero(int aHeroId, int aCurrentLevel)
    {
        if (aCurrentLevel <= 1)
        {
            return 0;
        }

        // Example: level 2 needs floor(1.7^2 × 10) = 28 and level 3 needs floor(49.13) = 49; level
        // 1 and below need 0.
        return (long)Math.Floor(Mathf.Pow(1.7f, aCurrentLevel) * 10f);
    }

    /// <summary>到達レベル</summary>
    public static int GetLevelHero(int aHeroId, long aExp)
    {
        int ret = 1;

        if (aExp <= 0)
        {
            return ret;
        }

        // Levels 0 and 1 need 0, which a positive aExp is never below, so the scan can first stop
        // at level 2. It returns the level before the first one whose requirement exceeds aExp:
        // aExp 30 passes level 2 (28), stops at level 3 (49) and gives 2.
        for (int level = 0; level < 99; level++)
        {
            if (aExp < AcBattleResultExp.GetCurrentLevelNeedExpHero(aHeroId, level))
            {
                ret = level - 1;
                break;
            }
        }

        return ret;
    }

#endregion


    #region カード経験値

    /// <summary>到達に必要な経験値</summary>
    public static long GetCurrentLevelNeedExpCard(int aCardId, int aCurrentLevel)
    {
        if (aCurrentLevel <= 1)
        {
            return 0;
        }

        return (long)Math.Floor(Mathf.Pow(1.7f, aCurrentLevel) * 10f);
    }

    /// <summary>到達レベル</summary>
    public static int GetLevelCard(int aCardId, long aExp)
    {
        int ret = 1;

        if (aExp <= 0)
        {
            return ret;
        }

        // Same scan as GetLevelHero, over the card curve.
        for (int level = 0; level < 99; level++)
        {
            if (aExp < AcBattleResultExp.GetCurrentLevelNeedExpCard(aCardId, level))
            {
                ret = level - 1;
                break;
            }
        }

        return ret;
    }

#endregion
}
