/*
 * Turns a time-reward rank into its localized name from the master text table, mapping BRONZE,
 * SOLVER, GOLD, PLATINUM, DIAMOND and RAINBOW in that order to rank text entries 00 to 05. Any
 * other value returns an empty string.
 */
using System;
using UnityEngine;

/// <summary>
/// 報酬取得時ユーティリティ
/// </summary>
public static class AcRewardUtility
{
    /// <summary>
    /// Time報酬タイプ名取得
    /// </summary>
    public static string GetTimeRewardTypeText(common.structure.TimeReward.Type aType)
    {
        switch (aType)
        {
            case common.structure.TimeReward.Type.BRONZE:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_TIME_REWARD_RANK_00);
            case common.structure.TimeReward.Type.SOLVER:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_TIME_REWARD_RANK_01);
            case common.structure.TimeReward.Type.GOLD:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_TIME_REWARD_RANK_02);
            case common.structure.TimeReward.Type.PLATINUM:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_TIME_REWARD_RANK_03);
            case common.structure.TimeReward.Type.DIAMOND:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_TIME_REWARD_RANK_04);
            case common.structure.TimeReward.Type.RAINBOW:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_TIME_REWARD_RANK_05);

        }

        return string.Empty;
    }
}
