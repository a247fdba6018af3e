/*
 * Defines one competition reward row and the ScriptableObject list that builds rows from a JSON
 * array. The predicate methods read the type, condition, hide and fix_selection codes, and
 * AcMasterDataCompeReward uses them to build its prize lists. The index getters map 0 to 4 onto
 * the five reward and cost pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MiniJSON;

[Serializable]
public class AcMasterDataCompeRewardRecord
{
    public int    id;
    public int    order;
    public int    type;
    public int    condition;
    public int    name;
    public int    param01;
    public int    param02;
    public int    param03;
    public int    fix_selection;
    public int    hide;
    public int    reward01;
    public int    cost01;
    public int    reward02;
    public int    cost02;
    public int    reward03;
    public int    cost03;
    public int    reward04;
    public int    cost04;
    public int    reward05;
    public int    cost05;

    public void Clear()
    {
    }

    /// <summary>
    /// name holds a text id that is resolved in the MAIN text group.
    /// </summary>
    public string  Name()        { return AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN,   this.name ); }
    /// <summary>
    /// Type codes are 10 basic, 20 top, 30 personal and 40 special. Any other value, including the
    /// 0 given to a row without a type key, matches none of the four prize lists.
    /// </summary>
    public bool    IsBasicPrize()   { return this.type == 10; }
    public bool    IsTopPrize()     { return this.type == 20; }
    public bool    IsPersonalPrize(){ return this.type == 30; }
    public bool    IsSpecialPrize() { return this.type == 40; }
    public bool    IsConditionJoin(){ return this.condition == 20; }
    /// <summary>
    /// A hide value of 0 or below means shown, so a row without a hide key is available and any
    /// positive value hides it.
    /// </summary>
    public bool    IsAvailable()    { return this.hide <= 0; }
    /// <summary>
    /// Only positive values count as fixed; 0 and negatives, including a missing key, do not.
    /// </summary>
    public bool    IsFixSelection() { return fix_selection > 0; }

    /// <summary>
    /// aIndex is 0-based: 0 reads reward01 and 4 reads reward05. Any other index, e.g. 5 or -1,
    /// returns 0, the same value a missing rewardNN key produces, so the two cases cannot be told
    /// apart.
    /// </summary>
    public int GetRewardIdByIndex( int aIndex )
    {
        int reward_id = 0;
        switch( aIndex )
        {
            case 0: reward_id = this.reward01; break;
            case 1: reward_id = this.reward02; break;
            case 2: reward_id = this.reward03; break;
            case 3: reward_id = this.reward04; break;
            case 4: reward_id = this.reward05; break;
        }
        return reward_id;
    }

    /// <summary>
    /// Uses the same 0-based mapping onto cost01 to cost05 and returns 0 for an out-of-range index.
    /// Using one index in both getters gives one reward and its cost.
    /// </summary>
    public int GetCostByIndex( int aIndex )
    {
        int cost = 0;
        switch( aIndex )
        {
            case 0: cost = this.cost01; break;
            case 1: cost = this.cost02; break;
            case 2: cost = this.cost03; break;
            case 3: cost = this.cost04; break;
            case 4: cost = this.cost05; break;
        }
        return cost;
    }

    public string Plot()
    {
        // Passes all twenty fields in declaration order to LcUtility.AppendStringList, with " : "
        // as the separator argument.
        return LcUtility.AppendStringList(
            new []{
            this.id.ToString(),
            this.order.ToString(),
            this.type.ToString(),
            this.condition.ToString(),
            this.name.ToString(),
            this.param01.ToString(),
            this.param02.ToString(),
            this.param03.ToString(),
            this.fix_selection.ToString(),
            this.hide.ToString(),
            this.reward01.ToString(),
            this.cost01.ToString(),
            this.reward02.ToString(),
            this.cost02.ToString(),
            this.reward03.ToString(),
            this.cost03.ToString(),
            this.reward04.ToString(),
            this.cost04.ToString(),
            this.reward05.ToString(),
            this.cost05.ToString(),
            }, 
            " : ");
    }
}

public class AcMasterDataCompeRewardList: ScriptableObject
{
    public List<AcMasterDataCompeRewardRecord> recordList = new List<AcMasterDataCompeRewardRecord>();

    public void Clear()
    {
    }

    public void Dump()
    {
        foreach ( AcMasterDataCompeRewardRecord obj in recordList )
        {
        }
    }

    public void LoadFromJson(string aJsonTxt)
    {
        // Cleared first, so a reload replaces the records; a failure leaves only the records read
        // before it.
        recordList.Clear();
        int lineNum = 0;
        // Every column here is unboxed as long, so only whole numbers are accepted. A value like
        // 10.0 arrives as double and throws, and it is rethrown with the record position and the
        // key.
        IList records = (IList)Json.Deserialize( aJsonTxt );
        foreach ( IDictionary record in records )
        {
            lineNum++;
            AcMasterDataCompeRewardRecord loadRecord = new AcMasterDataCompeRewardRecord();
            string loadIdx = string.Empty;
            try
            {
                loadIdx = "id";          if(record.Contains("id")){loadRecord.id = (int)((long)record["id"]);}else{loadRecord.id = 0;}
                loadIdx = "order";       if(record.Contains("order")){loadRecord.order = (int)((long)record["order"]);}else{loadRecord.order = 0;}
                loadIdx = "type";        if(record.Contains("type")){loadRecord.type = (int)((long)record["type"]);}else{loadRecord.type = 0;}
                loadIdx = "condition";   if(record.Contains("condition")){loadRecord.condition = (int)((long)record["condition"]);}else{loadRecord.condition = 0;}
                loadIdx = "name";        if(record.Contains("name")){loadRecord.name = (int)((long)record["name"]);}else{loadRecord.name = 0;}
                loadIdx = "param01";     if(record.Contains("param01")){loadRecord.param01 = (int)((long)record["param01"]);}else{loadRecord.param01 = 0;}
                loadIdx = "param02";     if(record.Contains("param02")){loadRecord.param02 = (int)((long)record["param02"]);}else{loadRecord.param02 = 0;}
                loadIdx = "param03";     if(record.Contains("param03")){loadRecord.param03 = (int)((long)record["param03"]);}else{loadRecord.param03 = 0;}
                // The JSON key fixSelection maps to the field fix_selection; every other key
                // matches its field name exactly.
                loadIdx = "fixSelection";     if(record.Contains("fixSelection")){loadRecord.fix_selection = (int)((long)record["fixSelection"]);}else{loadRecord.fix_selection = 0;}
                loadIdx = "hide";        if(record.Contains("hide")){loadRecord.hide = (int)((long)record["hide"]);}else{loadRecord.hide = 0;}
                loadIdx = "reward01";    if(record.Contains("reward01")){loadRecord.reward01 = (int)((long)record["reward01"]);}else{loadRecord.reward01 = 0;}
                loadIdx = "cost01";      if(record.Contains("cost01")){loadRecord.cost01 = (int)((long)record["cost01"]);}else{loadRecord.cost01 = 0;}
                loadIdx = "reward02";    if(record.Contains("reward02")){loadRecord.reward02 = (int)((long)record["reward02"]);}else{loadRecord.reward02 = 0;}
                loadIdx = "cost02";      if(record.Contains("cost02")){loadRecord.cost02 = (int)((long)record["cost02"]);}else{loadRecord.cost02 = 0;}
                loadIdx = "reward03";    if(record.Contains("reward03")){loadRecord.reward03 = (int)((long)record["reward03"]);}else{loadRecord.reward03 = 0;}
                loadIdx = "cost03";      if(record.Contains("cost03")){loadRecord.cost03 = (int)((long)record["cost03"]);}else{loadRecord.cost03 = 0;}
                loadIdx = "reward04";    if(record.Contains("reward04")){loadRecord.reward04 = (int)((long)record["reward04"]);}else{loadRecord.reward04 = 0;}
                loadIdx = "cost04";      if(record.Contains("cost04")){loadRecord.cost04 = (int)((long)record["cost04"]);}else{loadRecord.cost04 = 0;}
                loadIdx = "reward05";    if(record.Contains("reward05")){loadRecord.reward05 = (int)((long)record["reward05"]);}else{loadRecord.reward05 = 0;}
                loadIdx = "cost05";      if(record.Contains("cost05")){loadRecord.cost05 = (int)((long)record["cost05"]);}else{loadRecord.cost05 = 0;}
            }
            catch(Exception loadEx)
            {
                // lineNum counts records from 1, so a bad cost02 in the fourth element reports
                // "line:4, column:cost02".
                throw new Exception(String.Format( "line:{0}, column:{1}\n{2}",lineNum, loadIdx, loadEx.ToString() ) );
            }
            // Only rows whose keys were all read are added.
            recordList.Add(loadRecord);
        }
    }
}
