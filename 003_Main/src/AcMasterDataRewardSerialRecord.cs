/*
 * Defines one row of the serial reward table, with a type, a target, a time window and seven daily
 * reward ids, and the ScriptableObject list that builds such rows from a JSON array. LoadFromJson
 * empties the list, then copies each element's camelCase keys into the snake_case fields in
 * declaration order. Missing numbers become 0, and missing times become 0, the binary form of
 * DateTime.MinValue. A failure within a row is rethrown with that row's position and the key being
 * read.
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
public class AcMasterDataRewardSerialRecord {

    // リストと合わせましょう.

    // ID
    public int id;

    // 種別(イベント配信 or シリアル付与)
    public int type;

    // 日付が無い(イベント対象外)時のデフォルトの報酬[uint].
    public int param1;

    // 配信対象.
    public int to_whom;

    // 開始時刻.
    public long start;

    // 終了時刻.
    public long end;

    // 2週目の開始時刻(この日から新しい報酬配信開始) 24時間加算することで周期を終了させられる.
    public int period;

    // バナー画像番号.[uint]
    public int banner;

    // テキスト番号(現在の日にちを表示) [1, 2, 3のみ選択可能][uint]
    public int text;

    // #MASTER1は${1,2}の形式でテキスト側に書いてください.#MASTER2 は${特攻GETの件数}.#MASTER3 は${daily,weekly}.
    // #MASTER_REWARD4-0 #MASTER_REWARD6は${daily,weekly}.

    // 報酬ID(9日連続で後半2日分はdaily報酬に置き換えられます).
    public int reward_id_day1;
    public int reward_id_day2;
    public int reward_id_day3;
    public int reward_id_day4;
    public int reward_id_day5;
    public int reward_id_day6;
    public int reward_id_day7;

    /// <summary>
    /// デフォルト。
    /// </summary>
    public AcMasterDataRewardSerialRecord()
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
    /// Joins all sixteen fields with " : " for debug output; start and end appear as raw ToBinary
    /// longs.
    /// </summary>
    public string Plot()
    {
        string [] tStrList =
        {
            this.id.ToString(),
            this.type.ToString(),
            this.param1.ToString(),
            this.to_whom.ToString(),
            this.start.ToString(),
            this.end.ToString(),

            this.period.ToString(),
            this.banner.ToString(),
            this.text.ToString(),

            this.reward_id_day1.ToString(),
            this.reward_id_day2.ToString(),
            this.reward_id_day3.ToString(),
            this.reward_id_day4.ToString(),
            this.reward_id_day5.ToString(),
            this.reward_id_day6.ToString(),
            this.reward_id_day7.ToString(),
        };

        return LcUtility.AppendStringList(tStrList, " : ");
    }
}




/// <summary>
/// ログイン配信のリスト
/// </summary>
public class AcMasterDataRewardSerialList : ScriptableObject
{

    // 返却用.
    public List<AcMasterDataRewardSerialRecord> recordList = new List<AcMasterDataRewardSerialRecord>();

    /// <summary>
    /// jsonで指定したデータリストの保持.
    /// </summary>
    public AcMasterDataRewardSerialList()
    {
    }

    public void Clear()
    {
        // なし.
    }

    public void Dump()
    {
        foreach (AcMasterDataRewardSerialRecord rec in this.recordList)
        {
        }
    }

    public void LoadFromJson(string aJsonTxt)
    {
        // クリア.
        this.recordList.Clear();

        // パース(データは配列で来る).
        int tLine = 0;
        // Expects a top-level array of objects. Another shape fails on this line, outside the
        // per-row try, so its error gets no line or column.
        foreach (IDictionary data in (IList)Json.Deserialize(aJsonTxt))
        {
            // 行数.
            ++tLine;

            AcMasterDataRewardSerialRecord rec = new AcMasterDataRewardSerialRecord();
            // Tracks the key in progress so the catch block can name it.
            string tColumn = string.Empty;
            try
            {
                // 項目数チェックはパースされたデータ数が合わないためにチェックしない.

                // id.
                tColumn = "id";
                if (data.Contains("id"))
                {
                    // Numbers arrive from MiniJSON as long and are narrowed to int. A fractional,
                    // string or null value throws, and a value beyond int range wraps without
                    // error, e.g. 4294967297 becomes 1.
                    rec.id = (int)((long)data["id"]);
                }
                else
                {
                    rec.id = 0;
                }

                // 種別.
                tColumn = "type";
                if (data.Contains("type"))
                {
                    rec.type = (int)((long)data["type"]);
                }
                else
                {
                    rec.type = 0;
                }

                // 日付が無い(イベント対象外)時のデフォルトの報酬[uint].
                tColumn = "param1";
                if (data.Contains("param1"))
                {
                    rec.param1 = (int)((long)data["param1"]);
                }
                else
                {
                    rec.param1 = 0;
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

                // 開始時刻.
                tColumn = "start";
                if (data.Contains("start"))
                {
                    // DateTime.Parse reads the string under the current culture. ToBinary stores
                    // ticks and Kind in one long, which DateTime.FromBinary restores.
                    rec.start = DateTime.Parse((string)data["start"]).ToBinary();
                } else {
                    // DateTime.MinValue.ToBinary() is 0, so a missing start stores 0.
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

                // 2週目の開始時刻(この日から新しい報酬配信開始) 24時間加算することで周期を終了させられる.
                tColumn = "period";
                if (data.Contains("period"))
                {
                    // period is read as a whole number straight from JSON, not parsed from a date
                    // string like start and end, and defaults to 0.
                    rec.period = (int)((long)data["period"]);
                }
                else
                {
                    rec.period = 0;
                }

                // バナー画像番号.[uint]
                tColumn = "banner";
                if (data.Contains("banner"))
                {
                    rec.banner = (int)((long)data["banner"]);
                }
                else
                {
                    rec.banner = 0;
                }

                // テキスト番号(現在の日にちを表示) [1, 2, 3のみ選択可能][uint]
                tColumn = "text";
                if (data.Contains("text"))
                {
                    // The value is stored as read; the 1 to 3 range given in the field comment is
                    // not checked here, and a missing key gives 0.
                    rec.text = (int)((long)data["text"]);
                }
                else
                {
                    rec.text = 0;
                }

                // 報酬ID.
                tColumn = "rewardIdDay1";
                // The seven keys rewardIdDay1 to rewardIdDay7 are read one by one, and each
                // missing key leaves 0 in that day's slot.
                if (data.Contains("rewardIdDay1"))
                {
                    rec.reward_id_day1 = (int)((long)data["rewardIdDay1"]);
                }
                else
                {
                    rec.reward_id_day1 = 0;
                }

                // 報酬ID.
                tColumn = "rewardIdDay2";
                if (data.Contains("rewardIdDay2"))
                {
                    rec.reward_id_day2 = (int)((long)data["rewardIdDay2"]);
                }
                else
                {
                    rec.reward_id_day2 = 0;
                }

                // 報酬ID.
                tColumn = "rewardIdDay3";
                if (data.Contains("rewardIdDay3"))
                {
                    rec.reward_id_day3 = (int)((long)data["rewardIdDay3"]);
                }
                else
                {
                    rec.reward_id_day3 = 0;
                }

                // 報酬ID.
                tColumn = "rewardIdDay4";
                if (data.Contains("rewardIdDay4"))
                {
                    rec.reward_id_day4 = (int)((long)data["rewardIdDay4"]);
                }
                else
                {
                    rec.reward_id_day4 = 0;
                }

                // 報酬ID.
                tColumn = "rewardIdDay5";
                if (data.Contains("rewardIdDay5"))
                {
                    rec.reward_id_day5 = (int)((long)data["rewardIdDay5"]);
                }
                else
                {
                    rec.reward_id_day5 = 0;
                }

                // 報酬ID.
                tColumn = "rewardIdDay6";
                if (data.Contains("rewardIdDay6"))
                {
                    rec.reward_id_day6 = (int)((long)data["rewardIdDay6"]);
                }
                else
                {
                    rec.reward_id_day6 = 0;
                }

                // 報酬ID.
                tColumn = "rewardIdDay7";
                if (data.Contains("rewardIdDay7"))
                {
                    rec.reward_id_day7 = (int)((long)data["rewardIdDay7"]);
                }
                else
                {
                    rec.reward_id_day7 = 0;
                }
            }
            catch (System.Exception e)
            {
                // The original exception is kept only as text. E.g. a string in rewardIdDay4 of
                // the first element reports "line:1, column:rewardIdDay4".
                throw new System.Exception(
                    string.Format("line:{0}, column:{1}\n{2}",
                    tLine, tColumn, e.ToString()));
            }

            // Rows are appended in array order, so a lookup by id returns the earliest duplicate.
            this.recordList.Add(rec); // 一個ずつ追加.
        }
    }

}
