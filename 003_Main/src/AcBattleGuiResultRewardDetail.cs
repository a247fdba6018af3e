/*
 * Holds the data for one result row: the mission text, the value before the battle, the maximum
 * and the gain, one of three mission master records, the reward record and the server mission
 * entry. Each parameterized constructor fills exactly one of the three record links and caps the
 * current value at the maximum. IsTop starts false and is set later by the result list's sort.
 * GetRecordType, IsMissionType and GetTimeLimitText all read whichever link is set, checking the
 * links in the same order, and a random mission counts as type 30.
 */
using System.Linq;

using UnityEngine;

/// <summary>
/// アニメーションに使う構造体をためる
/// </summary>
public class AcBattleGuiResultRewardDetail
{
    /// <summary>
    /// The constructors store this value, but GetRecordType and IsMissionType read the linked
    /// record's type instead of this field.
    /// </summary>
    public int                              MissionType;

    /// <summary>
    /// 説明
    /// </summary>
    public string                           Detail;

    /// <summary>
    /// 現在値
    /// </summary>
    public float                            CurrentValue;

    /// <summary>
    /// 最大値
    /// </summary>
    public float                            MaxValue;

    /// <summary>
    /// 獲得値
    /// </summary>
    public float                            GetValue;

    /// <summary>
    /// 最大値計算用
    /// </summary>
    public AcMasterDataMissionRecord        MissionRecordLink;

    /// <summary>
    /// 最大値計算用
    /// </summary>
    public AcMasterDataMissionForAllRecord  MissionForAllRecordLink;

    /// <summary>
    /// 最大値計算用
    /// </summary>
    public AcMasterDataRandomMissionRecord  RandomMissionRecordLink;

    /// <summary>
    /// 報酬
    /// </summary>
    public AcMasterDataRewardRecord         RewardRecordLink;

    /// <summary>
    /// The result list sets this on the first row of each type group, so only that row shows the
    /// type header.
    /// </summary>
    public bool                             IsTop;

    /// <summary>
    /// 受け取るよ
    /// </summary>
    public structure.Mission MissionLink;


    /// <summary>
    /// This constructor leaves every link null, so GetRecordType returns 0 and GetTimeLimitText
    /// returns an empty string unless fields are assigned afterwards.
    /// </summary>
    public AcBattleGuiResultRewardDetail()
    {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AcBattleGuiResultRewardDetail(
                        int                         aMissionType,
                        string                      aDetail,
                        float                       aCurrentValue,
                        float                       aMaxValue,
                        float                       aGetValue,
                        AcMasterDataMissionRecord   aMissionRecordLink,
                        AcMasterDataRewardRecord    aRewardRecord,
                       structure.Mission            aMissionLink
                        )
    {
        this.MissionType        = aMissionType;

        this.Detail             = aDetail;
        // The current value is capped at the maximum, so 12 against a maximum of 10 is stored as
        // 10 and the gauge never starts past full. GetValue is not capped; the cell clamps the sum
        // instead.
        this.CurrentValue       = Mathf.Min(aCurrentValue, aMaxValue);
        this.MaxValue           = aMaxValue;
        this.GetValue           = aGetValue;
        this.MissionRecordLink  = aMissionRecordLink;
        this.RewardRecordLink   = aRewardRecord;
        this.MissionLink        = aMissionLink;
    }
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AcBattleGuiResultRewardDetail(
                        int                             aMissionType,
                        string                          aDetail,
                        float                           aCurrentValue,
                        float                           aMaxValue,
                        float                           aGetValue,
                        AcMasterDataMissionForAllRecord aMissionRecordLink,
                        AcMasterDataRewardRecord        aRewardRecord,
                        structure.Mission               aMissionLink
                        )
    {
        this.MissionType            = aMissionType;

        this.Detail                 = aDetail;
        this.CurrentValue           = Mathf.Min(aCurrentValue, aMaxValue);
        this.MaxValue               = aMaxValue;
        this.GetValue               = aGetValue;
        this.MissionForAllRecordLink= aMissionRecordLink;
        this.RewardRecordLink       = aRewardRecord;
        this.MissionLink            = aMissionLink;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AcBattleGuiResultRewardDetail(
                        int                             aMissionType,
                        string                          aDetail,
                        float                           aCurrentValue,
                        float                           aMaxValue,
                        float                           aGetValue,
                        AcMasterDataRandomMissionRecord aMissionRecordLink,
                        AcMasterDataRewardRecord        aRewardRecord,
                        structure.Mission               aMissionLink
                        )
    {
        this.MissionType            = aMissionType;
              
        this.Detail                 = aDetail;
        this.CurrentValue           = Mathf.Min(aCurrentValue, aMaxValue);
        this.MaxValue               = aMaxValue;
        this.GetValue               = aGetValue;
        this.RandomMissionRecordLink= aMissionRecordLink;
        this.RewardRecordLink       = aRewardRecord;
        this.MissionLink            = aMissionLink;
    }

    /// <summary>
    /// Returns true when either of the two mission master links has type aType. A random mission
    /// matches only type 30, because its record type is not used. With no link set, every type
    /// returns false.
    /// </summary>
    public bool IsMissionType(int aType)
    {
        if(this.MissionRecordLink != null
            && this.MissionRecordLink.type == aType)
        {
            return true;
        }

        if(this.MissionForAllRecordLink != null
            && this.MissionForAllRecordLink.type == aType)
        {
            return true;
        }

        // イベントミッションは、ミッションDBにのっかっていないので
        // ここで捨てています
        if(this.RandomMissionRecordLink != null
            && aType == 30)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The links are checked in priority order: mission record, then mission-for-all record, then
    /// random mission as 30. If none is set, the result is 0, which neither text switch in the cell
    /// maps to a label.
    /// </summary>
    public int GetRecordType()
    {
        if (this.MissionRecordLink != null
            )
        {
            return MissionRecordLink.type;
        }

        if (this.MissionForAllRecordLink != null
            )
        {
            return MissionForAllRecordLink.type;
        }

        // イベントミッションは、ミッションDBにのっかっていないので
        // ここで捨てています
        if (this.RandomMissionRecordLink != null
            )
        {
            return 30;
        }

        return 0;

    }

    /// <summary>
    /// タイムリミットがある場合、タイムリミットの時間の表示
    /// </summary>
    public string GetTimeLimitText()
    {

        if (this.MissionRecordLink != null
            )
        {
            // For a mission record, the end time is the second item of the term that the record
            // computes from MissionLink.accept_date. This branch therefore relies on MissionLink
            // being set.
            return Network.WebSocket.DateTimeExt.Format04(MissionRecordLink.Term(MissionLink.accept_date).Item2);
        }

        if (this.MissionForAllRecordLink != null
            )
        {
            // The other two record kinds convert their own end_day through FromUnixTimeTicks
            // before formatting it with Format04, like the first branch.
            return Network.WebSocket.DateTimeExt.Format04(Network.WebSocket.ServerDateTime.FromUnixTimeTicks(MissionForAllRecordLink.end_day));
        }

        if (this.RandomMissionRecordLink != null
            )
        {
            return Network.WebSocket.DateTimeExt.Format04(Network.WebSocket.ServerDateTime.FromUnixTimeTicks(RandomMissionRecordLink.end_day));
        }


        // A detail with no linked record has no time text.
        return string.Empty;
    }
}
