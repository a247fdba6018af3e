/*
 * Defines one login distribution row and the ScriptableObject list that fills such rows from a
 * JSON array. LoadFromJson empties the list, then reads each array element as a dictionary and
 * copies its camelCase keys into the record's snake_case fields. A missing number key gives 0, and
 * a missing time gives the binary form of DateTime.MinValue. A failure while reading a field is
 * rethrown with the element's position and the key being read.
 */
using System.Collections;
using System.Collections.Generic;      // List.
using UnityEngine;                     // ScriptableObject.
using MiniJSON;                        // JSON.
using System;

///////////////////////////////////////////////////////////
// ログイン配信データ(1レコード).
///////////////////////////////////////////////////////////

/// <summary>
/// ログイン配信
/// </summary>
[System.Serializable]
public class AcMasterDataRewardLoginRecord {

    // リストと合わせましょう.

    // ID
    public int id;

    // 配信対象.
    public int to_whom;

    // プライム配信ランク.
    public int prime_rank;

    // 開始時刻.
    public long start;

    // 終了時刻.
    public long end;

    // 何日毎か.
    public int every;

    // ダイアログの有無.
    public int dialog;

    // 報酬ID
    public int reward_id;

    /// <summary>
    /// デフォルト。
    /// </summary>
    public AcMasterDataRewardLoginRecord()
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
    /// Joins every field in declaration order with " : " for debug output; start and end print as
    /// their ToBinary long values, not as dates.
    /// </summary>
    public string Plot()
    {
        string [] tStrList =
        {
            this.id.ToString(),
            this.to_whom.ToString(),
            this.prime_rank.ToString(),
            this.start.ToString(),
            this.end.ToString(),
            this.every.ToString(),
            this.dialog.ToString(),
            this.reward_id.ToString(),
        };

        return LcUtility.AppendStringList(tStrList, " : ");
    }
}




/// <summary>
/// ログイン配信のリスト
/// </summary>
public class AcMasterDataRewardLoginList : ScriptableObject
{

    // 返却用.
    public List<AcMasterDataRewardLoginRecord> recordList = new List<AcMasterDataRewardLoginRecord>();

    /// <summary>
    /// jsonで指定したデータリストの保持.
    /// </summary>
    public AcMasterDataRewardLoginList()
    {
    }

    /// <summary>
    /// データのクリア.
    /// </summary>
    public void Clear()
    {
        // なし.
    }

    public void Dump()
    {
        foreach (AcMasterDataRewardLoginRecord rec in this.recordList)
        {
        }
    }

    public void LoadFromJson(string aJsonTxt)
    {
        // クリア.
        this.recordList.Clear();

        // パース(データは配列で来る).
        int tLine = 0;
        // The top-level JSON must be an array of objects. A different top-level value, or an
        // element that is not an object, fails on this line, outside the per-record try, so that
        // error has no line or column added.
        foreach (IDictionary data in (IList)Json.Deserialize(aJsonTxt))
        {
            // 行数.
            ++tLine;

            AcMasterDataRewardLoginRecord rec = new AcMasterDataRewardLoginRecord();
            // tColumn names the key being read, so the catch block can report which field failed.
            string tColumn = string.Empty;
            try
            {
                // 項目数チェックはパースされたデータ数が合わないためにチェックしない.

                // id.
                tColumn = "id";
                if (data.Contains("id"))
                {
                    // MiniJSON returns whole numbers as long, so the value is unboxed as long and
                    // then narrowed. A fractional or quoted value fails the unboxing, a JSON null
                    // throws, and a value beyond int range wraps without error, e.g. 4294967297
                    // becomes 1.
                    rec.id = (int)((long)data["id"]);
                }
                else
                {
                    rec.id = 0;
                }

                // 配信対象.
                tColumn = "toWhom";
                if (data.Contains("toWhom"))
                {
                    rec.to_whom = (int)((long)data["toWhom"]);
                }
                else
                {
                    rec.to_whom = 0;
                }

                // プライム配信ランク.
                tColumn = "primeRank";
                if (data.Contains("primeRank"))
                {
                    rec.prime_rank = (int)((long)data["primeRank"]);
                }
                else
                {
                    rec.prime_rank = 0;
                }

                // 開始時刻.
                tColumn = "start";
                if (data.Contains("start"))
                {
                    // The string is parsed with DateTime.Parse under the current culture and kept
                    // via ToBinary, which packs ticks and Kind into one long that
                    // DateTime.FromBinary turns back into a date.
                    rec.start = DateTime.Parse((string)data["start"]).ToBinary();
                } else {
                    // DateTime.MinValue.ToBinary() is 0, so a missing start is stored as 0.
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

                // ダイアログの有無.
                tColumn = "dialog";
                if (data.Contains("dialog"))
                {
                    rec.dialog = (int)((long)data["dialog"]);
                }
                else
                {
                    rec.dialog = 0;
                }

                // 報酬ID.
                tColumn = "rewardId";
                if (data.Contains("rewardId"))
                {
                    rec.reward_id = (int)((long)data["rewardId"]);
                }
                else
                {
                    rec.reward_id = 0;
                }
            }
            catch (System.Exception e)
            {
                // The original exception survives only as text. A bad start in the third element,
                // for example, gives a message that begins "line:3, column:start". tLine counts
                // array elements from 1, not lines of text.
                throw new System.Exception(
                    string.Format("line:{0}, column:{1}\n{2}",
                    tLine, tColumn, e.ToString()));
            }

            this.recordList.Add(rec); // 一個ずつ追加.
        }
    }

}
