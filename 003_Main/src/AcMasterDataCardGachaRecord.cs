/*
 * Describes one gacha master row and the ScriptableObject list built from JSON. The record turns
 * its balloon templates into display text by substituting parameters and a rounded-up remaining
 * time. It decides from server time, start date and rotation whether the gacha is on sale.
 * AcMasterDataCardGachaList.LoadFromJson maps camelCase JSON keys onto the snake_case fields, with
 * defaults for missing keys, and is what AcMasterDataCardGacha calls on its worker thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MiniJSON;
using UniRx;
using WebSocketSharp;
/// <summary>
/// マスタ用データ1レコード.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataCardGachaRecord
{
    /// <summary>ガチャの番号 </summary>
	public int	id;
    /// <summary>TEXTシート：ガチャの名称</summary>
	public int	name_id;
    /// <summary>CPS用：ガチャの名称</summary>
	public string	name;
    /// <summary>ガチャのタイプ</summary>
	public int	display;
    /// <summary>ガチャの金額タイプ</summary>
	public int	currency;
    /// <summary>ガチャ開催開始日時</summary>
	public long	start_date;
    /// <summary>ガチャ開催ローテ間隔</summary>
	public int	rotation;
    /// <summary>ボーナスタイプ</summary>
	public int	type;
    /// <summary>ボーナスパラメーター</summary>
	public int	type_param1;
    /// <summary>チケット時の引数</summary>
	public int	ticket_reward_num;
    /// <summary>チケット時の引数</summary>
	public int	ticket_reward_id;
    /// <summary>チケット時の引数2</summary>
	public int	ticket_reward_num2;
    /// <summary>チケット時の引数2</summary>
	public int	ticket_reward_id2;
    /// <summary>ガチャ吹き出し1番目のID</summary>
	public int	balloon_1_id;
	/// <summary>
	/// Set from the balloon1 JSON key; string.Empty when the key is absent.
	/// </summary>
	public string	balloon_1;
    /// <summary>ガチャ吹き出し2番目</summary>
	public int	balloon_2_id;
	/// <summary>
	/// Set from the balloon2 JSON key; string.Empty when the key is absent.
	/// </summary>
	public string	balloon_2;

    
    public AcMasterDataCardGachaRecord()
    {
        
    }

    
    public void Clear()
    {
        
    }

    public string Balloon1(TimeSpan timeSpan, int cnt) {
        // Placeholders are replaced in order: #Param1 with type_param1, #Time with the NokoriJikan
        // text, #Cnt with cnt, and <br> with a newline; with cnt 2, "#Cnt left<br>#Time" becomes
        // "2 left" on one line and the time on the next.
        return AcMasterDataCardGachaRecord_Extensions.balloon_1(this).Replace("#Param1", type_param1.ToString())
            .Replace("#Time", NokoriJikan(timeSpan)).Replace("#Cnt", cnt.ToString())
            .Replace("<br>", "\n");
    }

    public string Balloon2(TimeSpan timeSpan, int cnt) {
        // Same substitution as Balloon1, applied to the second template.
        return AcMasterDataCardGachaRecord_Extensions.balloon_2(this).Replace("#Param1", type_param1.ToString())
            .Replace("#Time", NokoriJikan(timeSpan)).Replace("#Cnt", cnt.ToString())
            .Replace("<br>", "\n");
    }

    public string NokoriJikan(TimeSpan timeSpan) {
        // Rounds up by one unit of the largest non-zero part: 2 days 5 hours shows 3 days, 4 hours
        // 10 minutes shows 5 hours, 30 seconds shows 1 minute, and an exact 1 day also shows 2.
        if(timeSpan.Days > 0) {
            return (string)(StringBufferTemporary.Sbt.i + (timeSpan.Days + 1) + AcTextSetter.GetDayText());
        } else if(timeSpan.Hours > 0) {
            return (string)(StringBufferTemporary.Sbt.i + (timeSpan.Hours + 1) + AcTextSetter.GetHourText());
        } else {
            return (string)(StringBufferTemporary.Sbt.i + (timeSpan.Minutes + 1) + AcTextSetter.GetMinuteText());
        }
    }

    public bool IsOnSale() {
        // Both times come from ServerDateTime: now from the server clock, and the start from
        // start_date through FromUnixTimeTicks.
        var time = Network.WebSocket.ServerDateTime.Now();
        var startTime = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(start_date);

        // Before the start time the gacha is not on sale.
        if (time.CompareTo(startTime) < 0) return false;
        var tiemSpan = (time - startTime);

        // rotation 0 means on sale every day after the start; otherwise only on whole-day offsets
        // divisible by rotation. With rotation 3, days 0, 3 and 6 are on sale and days 1, 2, 4 and
        // 5 are not, and because (int) truncates TotalDays, day 3 begins exactly 72 hours after
        // the start.
        if (rotation != 0 && (int)tiemSpan.TotalDays % rotation != 0) return false;

        return true;
    }

    public string Plot()
    {
        // Passes all seventeen fields in declaration order to LcUtility.AppendStringList with " :
        // " as separator.
        return LcUtility.AppendStringList(new string[] {
        id.ToString(),
        name_id.ToString(),
        name,
        display.ToString(),
        currency.ToString(),
        start_date.ToString(),
        rotation.ToString(),
        type.ToString(),
        type_param1.ToString(),
        ticket_reward_num.ToString(),
        ticket_reward_id.ToString(),
        ticket_reward_num2.ToString(),
        ticket_reward_id2.ToString(),
        balloon_1_id.ToString(),
        balloon_1,
        balloon_2_id.ToString(),
        balloon_2
        }, " : ");
    }
}

/// <summary>
/// マスタ用データスクリプタブルオブジェクト(Materフォルダに作る事).
/// </summary>
public class AcMasterDataCardGachaList : ScriptableObject
{
    /// <summary>レコードデータ </summary>
    public List<AcMasterDataCardGachaRecord> recordList = new List<AcMasterDataCardGachaRecord>();
    
    /// <summary>クリア処理 </summary>
    public void Clear()
    {

    }


    /// <summary>
    /// ダンプ出力.
    /// </summary>
    public void Dump()
    {
        foreach (var rec in recordList)
        {

        }
    }

    /// <summary>
    /// JSON生データからの読み込み.
    /// </summary>
    /// <param name="aJsonTxt">生JSONテキスト</param>
    public void LoadFromJson(string aJsonTxt)
    {
        // Clears first, so each load replaces the list.
        recordList.Clear();
        int line = 0;
        IList jsonList = (IList)Json.Deserialize(aJsonTxt);

        foreach (IDictionary jsonData in jsonList)
        {
            ++line;
            var rec = new AcMasterDataCardGachaRecord();

            string column = string.Empty;

            try
            {
                

                column = "id";
                // Integers are unboxed as long; a key present with a null or non-integer value
                // throws, and the catch below rewraps the error with line and column.
                if (jsonData.Contains("id")) { rec.id = (int)(long)jsonData["id"]; } else { rec.id = 0; }

                column = "nameId";
                // JSON keys are camelCase while fields are snake_case: nameId fills name_id.
                if (jsonData.Contains("nameId")) { rec.name_id = (int)(long)jsonData["nameId"]; } else { rec.name_id = 0; }

                column = "name";
                // A missing string becomes string.Empty, while a key present with a null value
                // stays null.
                if (jsonData.Contains("name")) { rec.name = (string)jsonData["name"]; } else { rec.name = string.Empty; }

                column = "display";
                if (jsonData.Contains("display")) { rec.display = (int)(long)jsonData["display"]; } else { rec.display = 0; }

                column = "currency";
                if (jsonData.Contains("currency")) { rec.currency = (int)(long)jsonData["currency"]; } else { rec.currency = 0; }

                column = "startDate";
                // startDate is parsed with DateTime.Parse under the current culture and stored as
                // DateTime.ToBinary(); a missing key stores DateTime.MinValue in the same
                // encoding.
                if (jsonData.Contains("startDate")) { rec.start_date = DateTime.Parse((string)jsonData["startDate"]).ToBinary(); } else { rec.start_date = DateTime.MinValue.ToBinary(); }

                column = "rotation";
                if (jsonData.Contains("rotation")) { rec.rotation = (int)(long)jsonData["rotation"]; } else { rec.rotation = 0; }

                column = "type";
                if (jsonData.Contains("type")) { rec.type = (int)(long)jsonData["type"]; } else { rec.type = 0; }

                column = "typeParam1";
                if (jsonData.Contains("typeParam1")) { rec.type_param1 = (int)(long)jsonData["typeParam1"]; } else { rec.type_param1 = 0; }

                column = "ticketRewardNum";
                if (jsonData.Contains("ticketRewardNum")) { rec.ticket_reward_num = (int)(long)jsonData["ticketRewardNum"]; } else { rec.ticket_reward_num = 0; }

                column = "ticketRewardId";
                if (jsonData.Contains("ticketRewardId")) { rec.ticket_reward_id = (int)(long)jsonData["ticketRewardId"]; } else { rec.ticket_reward_id = 0; }

                column = "ticketRewardNum2";
                if (jsonData.Contains("ticketRewardNum2")) { rec.ticket_reward_num2 = (int)(long)jsonData["ticketRewardNum2"]; } else { rec.ticket_reward_num2 = 0; }

                column = "ticketRewardId2";
                if (jsonData.Contains("ticketRewardId2")) { rec.ticket_reward_id2 = (int)(long)jsonData["ticketRewardId2"]; } else { rec.ticket_reward_id2 = 0; }

                column = "balloon1Id";
                if (jsonData.Contains("balloon1Id")) { rec.balloon_1_id = (int)(long)jsonData["balloon1Id"]; } else { rec.balloon_1_id = 0; }

                column = "balloon1";
                if (jsonData.Contains("balloon1")) { rec.balloon_1 = (string)jsonData["balloon1"]; } else { rec.balloon_1 = string.Empty; }

                column = "balloon2Id";
                if (jsonData.Contains("balloon2Id")) { rec.balloon_2_id = (int)(long)jsonData["balloon2Id"]; } else { rec.balloon_2_id = 0; }

                column = "balloon2";
                if (jsonData.Contains("balloon2")) { rec.balloon_2 = (string)jsonData["balloon2"]; } else { rec.balloon_2 = string.Empty; }

                
            }
            catch (System.Exception ex)
            {
                // Wraps any field error with the 1-based record number and the JSON key being
                // read; records added before the failure remain in recordList.
                throw new System.Exception(string.Format("line:{0}, column:{1}\n{2}", line, column, ex.ToString()));
            }

            recordList.Add(rec);
        }
    }
}
