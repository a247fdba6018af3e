/*
 * Defines one reward row and the ScriptableObject list that holds all rows. The list fills itself
 * from a JSON array in LoadFromJson and finds rows by id. The record turns its raw fields into
 * display data: Name fills a text template, Icon picks an image path by type, and Value, Num and
 * NumInt work out the amount shown. Icon and Name read other master tables and text sets through
 * static and Singleton access, so their results depend on what those hold.
 */
using System.Collections;
using System.Collections.Generic;      // List.
using UnityEngine;                     // ScriptableObject.
using MiniJSON;                        // JSON.

///////////////////////////////////////////////////////////
// 報酬データ(1レコード).
///////////////////////////////////////////////////////////

/// <summary>
/// 報酬
/// </summary>
[System.Serializable]
public class AcMasterDataRewardRecord {

    // リストと合わせましょう.

    // ID
    public int id;

    // 名前テキストID.
    public int name_id;

    // 名前テキスト(HACK!)データベースができるまではこちらで.
    public string name;

    // 情報テキストID.
    public int info_id;

    // 情報テキスト(HACK!)データベースができるまではこちらで.
    public string info;

    // 種別
    public int type;

    // カードID（直接カード）
    public int card_id;

    // ヒーローID（直接ヒーロー）
    public int hero_id;

    // ヒーローID（直接ヒーローバリエーション）
    public int hero_variation_id;

    // 時間報酬ID
    public int tmr_id;

    // チケットID.
    public int ticket_id;

    // 報酬数
    public int value;

    // テキスト置換
    public string replace_text;

    /// <summary>
    /// デフォルト報酬。
    /// </summary>
    public AcMasterDataRewardRecord()
    {
    }

    /// <summary>
    /// データのクリア.
    /// </summary>
    public void Clear()
    {
        // なし.
    }

    public string Name()
    {
        // The template comes from the REWARD text group keyed by name_id, not from the name field;
        // "#value" is replaced by the formatted value and "#name" by replace_text.
        string tResult = AcTextSetter.GetText(TEXT_GROUP_INDEX.REWARD, name_id);
        tResult = tResult.Replace("#value", StringBufferTemporary.Sbt.ToString(this.value, -1));
        tResult = tResult.Replace("#name", replace_text);
        return tResult;
    }

    /// <summary>
    /// Only types 50, 70 and 120 look anything up; every other type goes straight to a path built
    /// from "Icon/ui_reward_type_" and the type number.
    /// </summary>
    public string Icon()
    {
        // 50=データカード。
        if (type == 50)
        {
            // データカードはマスターデータから画像取得.
            var tTmrData = Singleton<AcMasterDataChip>.Instance.GetRecordById(tmr_id);
            if (tTmrData != null)
            {
                return tTmrData.Image();
            }

            // マスターにないものは直接指定.
            switch ((MASTER_REWARD_ID)tmr_id)
            {
                case MASTER_REWARD_ID.DATA_BRONZE: return "Icon/ui_menu_datacard00";
                case MASTER_REWARD_ID.DATA_SILVER: return "Icon/ui_menu_datacard01";
                case MASTER_REWARD_ID.DATA_GOLD: return "Icon/ui_menu_datacard02";
                case MASTER_REWARD_ID.DATA_PLATINUM: return "Icon/ui_menu_datacard03";
                case MASTER_REWARD_ID.DATA_EX1: return "Icon/ui_menu_datacard04";
                case MASTER_REWARD_ID.DATA_EX2: return "Icon/ui_menu_datacard05";
            }

            // A type-50 reward whose tmr_id is neither in the chip master nor one of the cases
            // above ends here.
            return (string)(StringBufferTemporary.Sbt.i + "Icon/ui_reward_type_" + StringBufferTemporary.Sbt.ToStringBuilder(type, 4));
        }

        if (type == 70 || type == 120)
        {
            // Types 70 and 120 take their image from the ticket master record keyed by ticket_id,
            // else from the type-based path.
            var tTicketData = Singleton<AcMasterDataTicket>.Instance.GetRecordById(ticket_id);
            if (tTicketData != null)
            {
                return tTicketData.Image();
            }

            return (string)(StringBufferTemporary.Sbt.i + "Icon/ui_reward_type_" + StringBufferTemporary.Sbt.ToStringBuilder(type, 4));
        }

        return (string)(StringBufferTemporary.Sbt.i + "Icon/ui_reward_type_" + StringBufferTemporary.Sbt.ToStringBuilder(type, 4));
    }

    public string Value()
    {
        // The hero, message and icon types, and any type not listed below, leave the result empty.
        string tResult = string.Empty;
        switch ((MASTER_REWARD_ID)type)
        {
            case MASTER_REWARD_ID.TYPE_MONEY:
            case MASTER_REWARD_ID.TYPE_EXP:
            case MASTER_REWARD_ID.TYPE_CARD:
            case MASTER_REWARD_ID.TYPE_HERO_MEDAL:
            case MASTER_REWARD_ID.TYPE_FREE_MEDAL:
                tResult = this.value.ToString();
                break;

            case MASTER_REWARD_ID.TYPE_HERO_TICKET:
            case MASTER_REWARD_ID.TYPE_CARD_TICKET:
                tResult = this.value.ToString();
                break;

            case MASTER_REWARD_ID.TYPE_HERO:                    // ヒーローの場合、データベースから.
            case MASTER_REWARD_ID.TYPE_MESSAGE:                 // メッセージ
            case MASTER_REWARD_ID.TYPE_ICON:                    // アイコン
                break;

            case MASTER_REWARD_ID.TYPE_PRIME:                   // プライム配信.
                // Prime rewards append the common day text to the count, e.g. a value of 7 shows 7
                // followed by that text.
                tResult = this.value.ToString() + AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_DAY);
                break;

            case MASTER_REWARD_ID.TYPE_TMR:                     // 時間報酬
                // Time rewards show a fixed short label in place of the number.
                tResult = AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_REWARD_TYPE_TMR_SHORT);
                break;
        }
        return tResult;
    }

    public string Num()
    {
        string tValue = this.Value();
        int tNum;
        // Value() is kept only when it parses as an int. An empty result or a label, as for hero
        // or time rewards, becomes "1". A prime value followed by day text also fails to parse
        // unless that text is empty.
        if (int.TryParse(tValue, out tNum) == false)
        {
            // 空の場合は、1加算しておく.
            tValue = "1";
            return tValue;
        }

        return tValue;
    }

    public int NumInt()
    {
        string tValue = this.Value();
        int tNum;
        // Same rule as Num, but returns the number: a money reward of 500 gives 500, and a hero
        // reward gives 1.
        if (int.TryParse(tValue, out tNum) == false)
        {
            // 空の場合は、1加算しておく.
            tNum = 1;
            return tNum;
        }

        return tNum;
    }

    public MASTER_REWARD_ID TimeRewardType
    {
        get
        {
            // A plain cast, so an id with no named enum member is still returned as that number.
            return (MASTER_REWARD_ID)this.tmr_id;
        }
    }

    public MASTER_REWARD_ID Type
    {
        get
        {
            return (MASTER_REWARD_ID)this.type;
        }
    }

    public string Plot()
    {
        // Joins all thirteen fields in declaration order with " : " for debug output.
        string [] tStrList =
        {
            this.id.ToString(),
            this.name_id.ToString(),
            this.name,
            this.info_id.ToString(),
            this.info,
            this.type.ToString(),
            this.card_id.ToString(),
            this.hero_id.ToString(),
            this.hero_variation_id.ToString(),
            this.tmr_id.ToString(),
            this.ticket_id.ToString(),
            this.value.ToString(),
            this.replace_text,
        };

        return LcUtility.AppendStringList(tStrList, " : ");
    }
}




/// <summary>
/// 報酬のリスト
/// </summary>
public class AcMasterDataRewardList : ScriptableObject
{

    // 返却用.
    public List<AcMasterDataRewardRecord> recordList = new List<AcMasterDataRewardRecord>();

    /// <summary>
    /// jsonで指定したデータリストの保持.
    /// </summary>
    public AcMasterDataRewardList()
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
    /// Linear search that returns the first record with id aId, or null when the list is empty or
    /// nothing matches. Rows that had no id key in the JSON have id 0.
    /// </summary>
    public AcMasterDataRewardRecord GetRecordById(int aId)
    {
        if (this.recordList == null || this.recordList.Count <= 0)
        {
            return null;
        }

        for (int i = 0; i < this.recordList.Count; i++)
        {
            if (this.recordList[i].id == aId)
            {
                return this.recordList[i];
            }
        }

        return null;
    }

    public void Dump()
    {
        foreach (AcMasterDataRewardRecord rec in this.recordList)
        {
        }
    }

    public void LoadFromJson(string aJsonTxt)
    {
        // クリア.
        this.recordList.Clear();

        // パース(データは配列で来る).
        int tLine = 0;
        // The JSON must be an array of objects. Any other shape throws on this line, outside the
        // per-record try, so no line or column is added to the error.
        foreach (IDictionary data in (IList)Json.Deserialize(aJsonTxt))
        {
            // 行数.
            ++tLine;

            AcMasterDataRewardRecord rec = new AcMasterDataRewardRecord();
            string tColumn = string.Empty;
            try
            {
                // 項目数チェックはパースされたデータ数が合わないためにチェックしない.

                // id.
                tColumn = "id";
                if (data.Contains("id"))
                {
                    // MiniJSON gives whole numbers as long, so the value is unboxed as long and
                    // then narrowed. A fractional, string or null value throws, and a value beyond
                    // int range wraps without error, e.g. 4294967297 becomes 1.
                    rec.id = (int)((long)data["id"]);
                }
                else
                {
                    rec.id = 0;
                }

                // name id.
                tColumn = "nameId";
                if (data.Contains("nameId"))
                {
                    rec.name_id = (int)((long)data["nameId"]);
                }
                else
                {
                    rec.name_id = 0;
                }

                // 名前.
                tColumn = "name";
                if (data.Contains("name"))
                {
                    // String fields are cast directly, so a JSON null stores null rather than
                    // string.Empty, and a number throws and is reported under this column.
                    rec.name = (string)data["name"];
                }
                else
                {
                    rec.name = string.Empty;
                }

                // info id.
                tColumn = "infoId";
                if (data.Contains("infoId"))
                {
                    rec.info_id = (int)((long)data["infoId"]);
                }
                else
                {
                    rec.info_id = 0;
                }

                // 情報.
                tColumn = "info";
                if (data.Contains("info"))
                {
                    rec.info = (string)data["info"];
                }
                else
                {
                    rec.info = string.Empty;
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

                // カードID.
                tColumn = "cardId";
                if (data.Contains("cardId"))
                {
                    rec.card_id = (int)((long)data["cardId"]);
                }
                else
                {
                    rec.card_id = 0;
                }

                // ヒーローID.
                tColumn = "heroId";
                if (data.Contains("heroId"))
                {
                    rec.hero_id = (int)((long)data["heroId"]);
                }
                else
                {
                    rec.hero_id = 0;
                }

                // ヒーローバリエーションID.
                tColumn = "heroVariationId";
                if (data.Contains("heroVariationId"))
                {
                    rec.hero_variation_id = (int)((long)data["heroVariationId"]);
                }
                else
                {
                    rec.hero_variation_id = 0;
                }


                // 時間報酬ID.
                tColumn = "tmrId";
                if (data.Contains("tmrId"))
                {
                    rec.tmr_id = (int)((long)data["tmrId"]);
                }
                else
                {
                    rec.tmr_id = 0;
                }

                // チケットID.
                tColumn = "ticketId";
                if (data.Contains("ticketId"))
                {
                    rec.ticket_id = (int)((long)data["ticketId"]);
                }
                else
                {
                    rec.ticket_id = 0;
                }

                // 値.
                tColumn = "value";
                if (data.Contains("value"))
                {
                    rec.value = (int)((long)data["value"]);
                }
                else
                {
                    rec.value = 0;
                }

                tColumn = "replaceText";
                if (data.Contains("replaceText"))
                {
                    rec.replace_text = (string)data["replaceText"];
                }
                else
                {
                    rec.replace_text = string.Empty;
                }
            }
            catch (System.Exception e)
            {
                // The cause is kept only as text. A bad type in the fifth element, for example,
                // gives a message that starts "line:5, column:type"; tLine counts elements from 1.
                throw new System.Exception(
                    string.Format("line:{0}, column:{1}\n{2}",
                    tLine, tColumn, e.ToString()));
            }

            this.recordList.Add(rec); // 一個ずつ追加.
        }
    }

}
