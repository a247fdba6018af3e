/*
 * Defines one row of the straight-login table, with three reward slots, and the ScriptableObject
 * list that builds such rows from a JSON array. LoadFromJson empties the list, reads each element
 * as a dictionary, and maps camelCase keys such as reservationId and rewardId00 onto snake_case
 * fields. A missing number key gives 0, and a missing time gives 0, the binary form of
 * DateTime.MinValue. Any error inside a row is rethrown naming the element's position and the key
 * in progress.
 */
using System.Collections;
using System.Collections.Generic;      // List.
using UnityEngine;                     // ScriptableObject.
using MiniJSON;                        // JSON.
using System;

///////////////////////////////////////////////////////////
// 連続ログイン配信データ(1レコード).
///////////////////////////////////////////////////////////

/// <summary>
/// ログイン配信
/// </summary>
[System.Serializable]
public class AcMasterDataRewardLoginStraightRecord {

    // リストと合わせましょう.

    // ID
    public int id;

    // 予約配信ID.
    public int reservation_id;

    // 開始時刻.
    public long start;

    // 終了時刻.
    public long end;

    // 何日毎か.
    public int every;

    // 報酬ID(3日目まで).
    public int reward_id00;
    public int reward_id01;
    public int reward_id02;

    /// <summary>
    /// デフォルト。
    /// </summary>
    public AcMasterDataRewardLoginStraightRecord()
    {
    }

    /// <summary>
    /// データのクリア.
    /// </summary>
    public void Clear()
    {
        // なし.
    }

    /// <summary>
    /// Joins the eight fields with " : " for debug output; start and end print as raw ToBinary
    /// longs.
    /// </summary>
    public string Plot()
    {
        string [] tStrList =
        {
            this.id.ToString(),
            this.reservation_id.ToString(),
            this.start.ToString(),
            this.end.ToString(),
            this.every.ToString(),
            this.reward_id00.ToString(),
            this.reward_id01.ToString(),
            this.reward_id02.ToString(),
        };

        return LcUtility.AppendStringList(tStrList, " : ");
    }
}




/// <summary>
/// ログイン配信のリスト
/// </summary>
public class AcMasterDataRewardLoginStraightList : ScriptableObject
{

    // 返却用.
    public List<AcMasterDataRewardLoginStraightRecord> recordList = new List<AcMasterDataRewardLoginStraightRecord>();

    /// <summary>
    /// jsonで指定したデータリストの保持.
    /// </summary>
    public AcMasterDataRewardLoginStraightList()
    {
    }

    public void Clear()
    {
        // なし.
    }

    public void Dump()
    {
        foreach (AcMasterDataRewardLoginStraightRecord rec in this.recordList)
        {
        }
    }

    public void LoadFromJson(string aJsonTxt)
    {
        // クリア.
        this.recordList.Clear();

        // パース(データは配列で来る).
        int tLine = 0;
        // The cast expects a top-level array of objects. Any other shape throws on this line,
        // before the per-row try, so the error has no line or column.
        foreach (IDictionary data in (IList)Json.Deserialize(aJsonTxt))
        {
            // 行数.
            ++tLine;

            AcMasterDataRewardLoginStraightRecord rec = new AcMasterDataRewardLoginStraightRecord();
            // Holds the key being read so a failure can be reported against it.
            string tColumn = string.Empty;
            try
            {
                // 項目数チェックはパースされたデータ数が合わないためにチェックしない.

                // id.
                tColumn = "id";
                if (data.Contains("id"))
                {
                    // Numbers are unboxed as long, as MiniJSON stores them, then narrowed to int.
                    // A fractional, string or null value throws, and a value beyond int range
                    // wraps without error, e.g. 2147483648 becomes -2147483648.
                    rec.id = (int)((long)data["id"]);
                }
                else
                {
                    rec.id = 0;
                }

                // 予約配信ID.
                tColumn = "reservationId";
                if (data.Contains("reservationId"))
                {
                    rec.reservation_id = (int)((long)data["reservationId"]);
                }
                else
                {
                    rec.reservation_id = 0;
                }

                // 開始時刻.
                tColumn = "start";
                if (data.Contains("start"))
                {
                    // DateTime.Parse uses the current culture. ToBinary keeps ticks and Kind in
                    // one long, and DateTime.FromBinary reverses it.
                    rec.start = DateTime.Parse((string)data["start"]).ToBinary();
                } else {
                    // A missing start becomes DateTime.MinValue.ToBinary(), which is 0.
                    rec.start = DateTime.MinValue.ToBinary();
                }

                // 終了時刻.
                tColumn = "end";
                if (data.Contains("end"))
                {
                    rec.end = DateTime.Parse((string)data["end"]).ToBinary();
                }
                else
                {
                    rec.end = DateTime.MinValue.ToBinary();
                }

                // 何日置きか.
                tColumn = "every";
                if (data.Contains("every"))
                {
                    rec.every = (int)((long)data["every"]);
                }
                else
                {
                    rec.every = 0;
                }


                // 報酬ID.
                tColumn = "rewardId00";
                // The three reward keys are read independently, so a row may give any subset and
                // the rest stay 0.
                if (data.Contains("rewardId00"))
                {
                    rec.reward_id00 = (int)((long)data["rewardId00"]);
                }
                else
                {
                    rec.reward_id00 = 0;
                }

                // 報酬ID.
                tColumn = "rewardId01";
                if (data.Contains("rewardId01"))
                {
                    rec.reward_id01 = (int)((long)data["rewardId01"]);
                }
                else
                {
                    rec.reward_id01 = 0;
                }

                // 報酬ID.
                tColumn = "rewardId02";
                if (data.Contains("rewardId02"))
                {
                    rec.reward_id02 = (int)((long)data["rewardId02"]);
                }
                else
                {
                    rec.reward_id02 = 0;
                }
            }
            catch (System.Exception e)
            {
                // Only the message text of the original exception is kept. E.g. a string in
                // rewardId01 of the second element reports "line:2, column:rewardId01".
                throw new System.Exception(
                    string.Format("line:{0}, column:{1}\n{2}",
                    tLine, tColumn, e.ToString()));
            }

            this.recordList.Add(rec); // 一個ずつ追加.
        }
    }

}
