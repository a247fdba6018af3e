/*
 * Parses a JSON array of rule rows into records and serves them grouped by their id.
 * AcMasterDataArenaCustomRuleList.LoadFromJson builds one AcMasterDataArenaCustomRuleRecord per
 * array element, gives any missing column zero, and names the failing element and column when a
 * value cannot be read. AcMasterDataArenaCustomRule sets m_masterData in one of two ways:
 * _parseFromJson runs that parse on the thread pool and delivers completion on the main thread,
 * and _onDataLoaded takes an already-built list object. When _onCompleteLoad reports success, each
 * row's nonzero option columns are copied into its options list. Callers fetch rows with
 * GetRuleListById and read those lists through GetOptions.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[Serializable]
public partial class AcMasterDataArenaCustomRuleRecord
{
    /// <summary>
    /// Rows are not unique by id. GetRuleListById returns every row whose id matches, so several
    /// rows may carry the same value and all of them are kept.
    /// </summary>
    public int id;
    public int type;
    /// <summary>
    /// This is the only float column. LoadFromJson reads it as a JSON double and narrows it, so 0.1
    /// in the JSON is stored as the nearest float.
    /// </summary>
    public float param;
    /// <summary>
    /// option01 to option50 are integer columns read from JSON keys of the same names. A zero value
    /// counts as empty, and AcMasterDataArenaCustomRule._onCompleteLoad leaves it out of the
    /// options list.
    /// </summary>
    public int option01;
    public int option02;
    public int option03;
    public int option04;
    public int option05;
    public int option06;
    public int option07;
    public int option08;
    public int option09;
    public int option10;
    public int option11;
    public int option12;
    public int option13;
    public int option14;
    public int option15;
    public int option16;
    public int option17;
    public int option18;
    public int option19;
    public int option20;
    public int option21;
    public int option22;
    public int option23;
    public int option24;
    public int option25;
    public int option26;
    public int option27;
    public int option28;
    public int option29;
    public int option30;
    public int option31;
    public int option32;
    public int option33;
    public int option34;
    public int option35;
    public int option36;
    public int option37;
    public int option38;
    public int option39;
    public int option40;
    public int option41;
    public int option42;
    public int option43;
    public int option44;
    public int option45;
    public int option46;
    public int option47;
    public int option48;
    public int option49;
    public int option50;

    /// <summary>
    /// Holds the nonzero option columns in column order and is filled at runtime by AddOption. It
    /// is private and not marked [SerializeField], so Unity does not write it into serialized data
    /// with the other fields.
    /// </summary>
    private List<int> options = new List<int>();    // オプションをリストに纏めた保存先
    
    public AcMasterDataArenaCustomRuleRecord()
    {
    }


    // オプションをリストに格納する処理
    public void AddOption(int option)
    {
        // Appends without checking for zero or duplicates; the zero filter lives in the caller.
        // Repeated calls on the same record keep growing the list.
        options.Add(option);
    }

    // オプションをリストから取得する処理
    public List<int> GetOptions()
    {
        // Returns the internal list itself rather than a copy, so changes a caller makes show up
        // in the record and in later calls.
        return options;
    }

    /// <summary>
    /// データのクリア
    /// </summary>
    public void Clear()
    {
    }

    // CSV に書き出し用.
    public string Plot()
    {
        // Passes 53 strings to LcUtility.AppendStringList with the separator " : ", in declaration
        // order: id, type, param, then option01 to option50. The options list is not included.
        // param uses float.ToString with the current culture, so 0.5 can print as "0,5" where a
        // decimal comma is used.
        return LcUtility.AppendStringList(new string[] {
                                          id.ToString(),
                                          type.ToString(),
                                          param.ToString(),
                                          option01.ToString(),
                                          option02.ToString(),
                                          option03.ToString(),
                                          option04.ToString(),
                                          option05.ToString(),
                                          option06.ToString(),
                                          option07.ToString(),
                                          option08.ToString(),
                                          option09.ToString(),
                                          option10.ToString(),
                                          option11.ToString(),
                                          option12.ToString(),
                                          option13.ToString(),
                                          option14.ToString(),
                                          option15.ToString(),
                                          option16.ToString(),
                                          option17.ToString(),
                                          option18.ToString(),
                                          option19.ToString(),
                                          option20.ToString(),
                                          option21.ToString(),
                                          option22.ToString(),
                                          option23.ToString(),
                                          option24.ToString(),
                                          option25.ToString(),
                                          option26.ToString(),
                                          option27.ToString(),
                                          option28.ToString(),
                                          option29.ToString(),
                                          option30.ToString(),
                                          option31.ToString(),
                                          option32.ToString(),
                                          option33.ToString(),
                                          option34.ToString(),
                                          option35.ToString(),
                                          option36.ToString(),
                                          option37.ToString(),
                                          option38.ToString(),
                                          option39.ToString(),
                                          option40.ToString(),
                                          option41.ToString(),
                                          option42.ToString(),
                                          option43.ToString(),
                                          option44.ToString(),
                                          option45.ToString(),
                                          option46.ToString(),
                                          option47.ToString(),
                                          option48.ToString(),
                                          option49.ToString(),
                                          option50.ToString() },
                                          " : ");
    }
}

/// <summary>
/// ScriptableObject container for the parsed rows. LoadFromJson fills recordList, and
/// AcMasterDataArenaCustomRule holds one instance of it as m_masterData.
/// </summary>
public class AcMasterDataArenaCustomRuleList : ScriptableObject
{
    /// <summary>
    /// Rows are kept in JSON array order, including every row that shares an id.
    /// </summary>
    public List<AcMasterDataArenaCustomRuleRecord> recordList = new List<AcMasterDataArenaCustomRuleRecord>();

    public AcMasterDataArenaCustomRuleList()
    {
    }

    public void	Clear()
	{
	}
	
	public void	Dump()
	{
        foreach( AcMasterDataArenaCustomRuleRecord record in recordList ) {
        }		
	}
	
	public void	LoadFromJson( string aJsonTxt )
	{
		// Emptying the list first makes a second call replace the rows rather than append to them.
		// Rows already added stay in the list if a later element throws.
		recordList.Clear();
		// Counts array elements starting at 1, not text lines, so the third object in the array is
		// reported as line:3.
		int lineNo = 0;
		// MiniJSON returns a list for a top-level JSON array, each object as a dictionary, whole
		// numbers as long and numbers with a fraction as double. The cast requires the text to be
		// an array.
		IList jsonRecList = (IList)Json.Deserialize( aJsonTxt );
		// Each element must be a JSON object. This cast and the deserialize above run outside the
		// try, so their failures carry no line or column.
		foreach (IDictionary jsonRec in jsonRecList)
		{
			lineNo++;
			AcMasterDataArenaCustomRuleRecord record = new AcMasterDataArenaCustomRuleRecord();
			// Tracks the column being read so the catch below can name it.
			string columnTag = string.Empty;
			try
			{
// Every integer column follows one pattern. An absent key gives 0, and a present value is unboxed
// as long and then narrowed to int. A JSON null throws NullReferenceException on unboxing, and a
// fractional number such as 2.5 throws InvalidCastException; the catch wraps both. Narrowing keeps
// only the low 32 bits of an out-of-range value in an unchecked context.
columnTag = "id";
				if (jsonRec.Contains( "id" ))
				{
					record.id = (int)(long)jsonRec["id"];
				}
				else 
				{
					record.id = 0;
				}
columnTag = "type";
				if (jsonRec.Contains( "type" ))
				{
					record.type = (int)(long)jsonRec["type"];
				}
				else 
				{
					record.type = 0;
				}
// param is unboxed as double, so the JSON must write it with a decimal point. A whole number such
// as 2 arrives as long and throws InvalidCastException, whereas 2.0 gives 2f.
columnTag = "param";
				if (jsonRec.Contains( "param" ))
				{
					record.param = (float)(double)jsonRec["param"];
				}
				else 
				{
					record.param = 0;
				}
// option02 to option50 below repeat this pattern, each with its own key, and differ only in the
// field assigned.
columnTag = "option01";
				if (jsonRec.Contains( "option01" ))
				{
					record.option01 = (int)(long)jsonRec["option01"];
				}
				else 
				{
					record.option01 = 0;
				}
columnTag = "option02";
				if (jsonRec.Contains( "option02" ))
				{
					record.option02 = (int)(long)jsonRec["option02"];
				}
				else 
				{
					record.option02 = 0;
				}
columnTag = "option03";
				if (jsonRec.Contains( "option03" ))
				{
					record.option03 = (int)(long)jsonRec["option03"];
				}
				else 
				{
					record.option03 = 0;
				}
columnTag = "option04";
				if (jsonRec.Contains( "option04" ))
				{
					record.option04 = (int)(long)jsonRec["option04"];
				}
				else 
				{
					record.option04 = 0;
				}
columnTag = "option05";
				if (jsonRec.Contains( "option05" ))
				{
					record.option05 = (int)(long)jsonRec["option05"];
				}
				else 
				{
					record.option05 = 0;
				}
columnTag = "option06";
				if (jsonRec.Contains( "option06" ))
				{
					record.option06 = (int)(long)jsonRec["option06"];
				}
				else 
				{
					record.option06 = 0;
				}
columnTag = "option07";
				if (jsonRec.Contains( "option07" ))
				{
					record.option07 = (int)(long)jsonRec["option07"];
				}
				else 
				{
					record.option07 = 0;
				}
columnTag = "option08";
				if (jsonRec.Contains( "option08" ))
				{
					record.option08 = (int)(long)jsonRec["option08"];
				}
				else 
				{
					record.option08 = 0;
				}
columnTag = "option09";
				if (jsonRec.Contains( "option09" ))
				{
					record.option09 = (int)(long)jsonRec["option09"];
				}
				else 
				{
					record.option09 = 0;
				}
columnTag = "option10";
				if (jsonRec.Contains( "option10" ))
				{
					record.option10 = (int)(long)jsonRec["option10"];
				}
				else 
				{
					record.option10 = 0;
				}
columnTag = "option11";
				if (jsonRec.Contains( "option11" ))
				{
					record.option11 = (int)(long)jsonRec["option11"];
				}
				else 
				{
					record.option11 = 0;
				}
columnTag = "option12";
				if (jsonRec.Contains( "option12" ))
				{
					record.option12 = (int)(long)jsonRec["option12"];
				}
				else 
				{
					record.option12 = 0;
				}
columnTag = "option13";
				if (jsonRec.Contains( "option13" ))
				{
					record.option13 = (int)(long)jsonRec["option13"];
				}
				else 
				{
					record.option13 = 0;
				}
columnTag = "option14";
				if (jsonRec.Contains( "option14" ))
				{
					record.option14 = (int)(long)jsonRec["option14"];
				}
				else 
				{
					record.option14 = 0;
				}
columnTag = "option15";
				if (jsonRec.Contains( "option15" ))
				{
					record.option15 = (int)(long)jsonRec["option15"];
				}
				else 
				{
					record.option15 = 0;
				}
columnTag = "option16";
				if (jsonRec.Contains( "option16" ))
				{
					record.option16 = (int)(long)jsonRec["option16"];
				}
				else 
				{
					record.option16 = 0;
				}
columnTag = "option17";
				if (jsonRec.Contains( "option17" ))
				{
					record.option17 = (int)(long)jsonRec["option17"];
				}
				else 
				{
					record.option17 = 0;
				}
columnTag = "option18";
				if (jsonRec.Contains( "option18" ))
				{
					record.option18 = (int)(long)jsonRec["option18"];
				}
				else 
				{
					record.option18 = 0;
				}
columnTag = "option19";
				if (jsonRec.Contains( "option19" ))
				{
					record.option19 = (int)(long)jsonRec["option19"];
				}
				else 
				{
					record.option19 = 0;
				}
columnTag = "option20";
				if (jsonRec.Contains( "option20" ))
				{
					record.option20 = (int)(long)jsonRec["option20"];
				}
				else 
				{
					record.option20 = 0;
				}
columnTag = "option21";
				if (jsonRec.Contains( "option21" ))
				{
					record.option21 = (int)(long)jsonRec["option21"];
				}
				else 
				{
					record.option21 = 0;
				}
columnTag = "option22";
				if (jsonRec.Contains( "option22" ))
				{
					record.option22 = (int)(long)jsonRec["option22"];
				}
				else 
				{
					record.option22 = 0;
				}
columnTag = "option23";
				if (jsonRec.Contains( "option23" ))
				{
					record.option23 = (int)(long)jsonRec["option23"];
				}
				else 
				{
					record.option23 = 0;
				}
columnTag = "option24";
				if (jsonRec.Contains( "option24" ))
				{
					record.option24 = (int)(long)jsonRec["option24"];
				}
				else 
				{
					record.option24 = 0;
				}
columnTag = "option25";
				if (jsonRec.Contains( "option25" ))
				{
					record.option25 = (int)(long)jsonRec["option25"];
				}
				else 
				{
					record.option25 = 0;
				}
columnTag = "option26";
				if (jsonRec.Contains( "option26" ))
				{
					record.option26 = (int)(long)jsonRec["option26"];
				}
				else 
				{
					record.option26 = 0;
				}
columnTag = "option27";
				if (jsonRec.Contains( "option27" ))
				{
					record.option27 = (int)(long)jsonRec["option27"];
				}
				else 
				{
					record.option27 = 0;
				}
columnTag = "option28";
				if (jsonRec.Contains( "option28" ))
				{
					record.option28 = (int)(long)jsonRec["option28"];
				}
				else 
				{
					record.option28 = 0;
				}
columnTag = "option29";
				if (jsonRec.Contains( "option29" ))
				{
					record.option29 = (int)(long)jsonRec["option29"];
				}
				else 
				{
					record.option29 = 0;
				}
columnTag = "option30";
				if (jsonRec.Contains( "option30" ))
				{
					record.option30 = (int)(long)jsonRec["option30"];
				}
				else 
				{
					record.option30 = 0;
				}
columnTag = "option31";
				if (jsonRec.Contains( "option31" ))
				{
					record.option31 = (int)(long)jsonRec["option31"];
				}
				else 
				{
					record.option31 = 0;
				}
columnTag = "option32";
				if (jsonRec.Contains( "option32" ))
				{
					record.option32 = (int)(long)jsonRec["option32"];
				}
				else 
				{
					record.option32 = 0;
				}
columnTag = "option33";
				if (jsonRec.Contains( "option33" ))
				{
					record.option33 = (int)(long)jsonRec["option33"];
				}
				else 
				{
					record.option33 = 0;
				}
columnTag = "option34";
				if (jsonRec.Contains( "option34" ))
				{
					record.option34 = (int)(long)jsonRec["option34"];
				}
				else 
				{
					record.option34 = 0;
				}
columnTag = "option35";
				if (jsonRec.Contains( "option35" ))
				{
					record.option35 = (int)(long)jsonRec["option35"];
				}
				else 
				{
					record.option35 = 0;
				}
columnTag = "option36";
				if (jsonRec.Contains( "option36" ))
				{
					record.option36 = (int)(long)jsonRec["option36"];
				}
				else 
				{
					record.option36 = 0;
				}
columnTag = "option37";
				if (jsonRec.Contains( "option37" ))
				{
					record.option37 = (int)(long)jsonRec["option37"];
				}
				else 
				{
					record.option37 = 0;
				}
columnTag = "option38";
				if (jsonRec.Contains( "option38" ))
				{
					record.option38 = (int)(long)jsonRec["option38"];
				}
				else 
				{
					record.option38 = 0;
				}
columnTag = "option39";
				if (jsonRec.Contains( "option39" ))
				{
					record.option39 = (int)(long)jsonRec["option39"];
				}
				else 
				{
					record.option39 = 0;
				}
columnTag = "option40";
				if (jsonRec.Contains( "option40" ))
				{
					record.option40 = (int)(long)jsonRec["option40"];
				}
				else 
				{
					record.option40 = 0;
				}
columnTag = "option41";
				if (jsonRec.Contains( "option41" ))
				{
					record.option41 = (int)(long)jsonRec["option41"];
				}
				else 
				{
					record.option41 = 0;
				}
columnTag = "option42";
				if (jsonRec.Contains( "option42" ))
				{
					record.option42 = (int)(long)jsonRec["option42"];
				}
				else 
				{
					record.option42 = 0;
				}
columnTag = "option43";
				if (jsonRec.Contains( "option43" ))
				{
					record.option43 = (int)(long)jsonRec["option43"];
				}
				else 
				{
					record.option43 = 0;
				}
columnTag = "option44";
				if (jsonRec.Contains( "option44" ))
				{
					record.option44 = (int)(long)jsonRec["option44"];
				}
				else 
				{
					record.option44 = 0;
				}
columnTag = "option45";
				if (jsonRec.Contains( "option45" ))
				{
					record.option45 = (int)(long)jsonRec["option45"];
				}
				else 
				{
					record.option45 = 0;
				}
columnTag = "option46";
				if (jsonRec.Contains( "option46" ))
				{
					record.option46 = (int)(long)jsonRec["option46"];
				}
				else 
				{
					record.option46 = 0;
				}
columnTag = "option47";
				if (jsonRec.Contains( "option47" ))
				{
					record.option47 = (int)(long)jsonRec["option47"];
				}
				else 
				{
					record.option47 = 0;
				}
columnTag = "option48";
				if (jsonRec.Contains( "option48" ))
				{
					record.option48 = (int)(long)jsonRec["option48"];
				}
				else 
				{
					record.option48 = 0;
				}
columnTag = "option49";
				if (jsonRec.Contains( "option49" ))
				{
					record.option49 = (int)(long)jsonRec["option49"];
				}
				else 
				{
					record.option49 = 0;
				}
columnTag = "option50";
				if (jsonRec.Contains( "option50" ))
				{
					record.option50 = (int)(long)jsonRec["option50"];
				}
				else 
				{
					record.option50 = 0;
				}
			}
			catch (Exception ex)
			{
				// Replaces the exception with a plain Exception whose message gives the element
				// number, the column and then the original exception text, such as "line:4,
				// column:option12" followed by a newline. The typed exception is not kept as
				// InnerException, so callers can only inspect the message.
				throw new Exception (string.Format("line:{0}, column:{1}\n{2}", lineNo, columnTag, ex.ToString ()));
			}
			// Reached only when every column read succeeded, so a row is never added half-filled.
			recordList.Add( record );
		}
	}
}

/// <summary>
/// Serves the parsed rows through AcMasterDataBase. m_masterData must be non-null before
/// GetRuleListById runs, or before _onCompleteLoad runs with success, because neither checks it.
/// </summary>
public	class AcMasterDataArenaCustomRule : AcMasterDataBase< AcMasterDataArenaCustomRule >
{
    /// <summary>
    /// Set by _parseFromJson (a fresh list) or by _onDataLoaded (a loaded object) and reset to null
    /// by _clear. Dump is the only member here that tolerates null.
    /// </summary>
    AcMasterDataArenaCustomRuleList m_masterData;

    /// <summary>
    /// Unity-serialized switch. When true, _onStart calls StartLoadAsync; when false, no load is
    /// started from here.
    /// </summary>
    [SerializeField] public bool	isLoadOnStart = true;

	/// <summary>
	/// A linear scan collects every row whose id equals ruleListId, in table order. Each call
	/// returns a new list, which is empty when nothing matches, but the records in it are the
	/// shared table objects.
	/// </summary>
	public	List<AcMasterDataArenaCustomRuleRecord>	GetRuleListById(int ruleListId)
	{
        List<AcMasterDataArenaCustomRuleRecord>	list = new List<AcMasterDataArenaCustomRuleRecord>();
        foreach (AcMasterDataArenaCustomRuleRecord rec in m_masterData.recordList) {
            if (rec.id == ruleListId) {
                list.Add(rec);
            }
        }
        return list;
    }

    protected override void _onStart()
	{
		if (isLoadOnStart) {
			StartLoadAsync();
		}
	}

    /// <summary>
    /// On success, appends each row's nonzero option01 to option50 values to its options list in
    /// column order, so gaps collapse: option01 = 5, option02 = 0 and option03 = 7 give [5, 7].
    /// Only zero is skipped, so negative values are kept. Nothing happens on failure. AddOption
    /// only appends, so each value appears once only if this runs once per loaded table.
    /// </summary>
    protected override void _onCompleteLoad(bool aIsSuccess)
    {
        if (aIsSuccess)
        {
            foreach (AcMasterDataArenaCustomRuleRecord rec in m_masterData.recordList)
            {
                // LoadFromJson writes zero for a missing column, so absent options and options set
                // to 0 are both left out.
                if (rec.option01 != 0){ rec.AddOption(rec.option01); }
                if (rec.option02 != 0) { rec.AddOption(rec.option02); }
                if (rec.option03 != 0) { rec.AddOption(rec.option03); }
                if (rec.option04 != 0) { rec.AddOption(rec.option04); }
                if (rec.option05 != 0) { rec.AddOption(rec.option05); }
                if (rec.option06 != 0) { rec.AddOption(rec.option06); }
                if (rec.option07 != 0) { rec.AddOption(rec.option07); }
                if (rec.option08 != 0) { rec.AddOption(rec.option08); }
                if (rec.option09 != 0) { rec.AddOption(rec.option09); }
                if (rec.option10 != 0) { rec.AddOption(rec.option10); }
                if (rec.option11 != 0) { rec.AddOption(rec.option11); }
                if (rec.option12 != 0) { rec.AddOption(rec.option12); }
                if (rec.option13 != 0) { rec.AddOption(rec.option13); }
                if (rec.option14 != 0) { rec.AddOption(rec.option14); }
                if (rec.option15 != 0) { rec.AddOption(rec.option15); }
                if (rec.option16 != 0) { rec.AddOption(rec.option16); }
                if (rec.option17 != 0) { rec.AddOption(rec.option17); }
                if (rec.option18 != 0) { rec.AddOption(rec.option18); }
                if (rec.option19 != 0) { rec.AddOption(rec.option19); }
                if (rec.option20 != 0) { rec.AddOption(rec.option20); }
                if (rec.option21 != 0) { rec.AddOption(rec.option21); }
                if (rec.option22 != 0) { rec.AddOption(rec.option22); }
                if (rec.option23 != 0) { rec.AddOption(rec.option23); }
                if (rec.option24 != 0) { rec.AddOption(rec.option24); }
                if (rec.option25 != 0) { rec.AddOption(rec.option25); }
                if (rec.option26 != 0) { rec.AddOption(rec.option26); }
                if (rec.option27 != 0) { rec.AddOption(rec.option27); }
                if (rec.option28 != 0) { rec.AddOption(rec.option28); }
                if (rec.option29 != 0) { rec.AddOption(rec.option29); }
                if (rec.option30 != 0) { rec.AddOption(rec.option30); }
                if (rec.option31 != 0) { rec.AddOption(rec.option31); }
                if (rec.option32 != 0) { rec.AddOption(rec.option32); }
                if (rec.option33 != 0) { rec.AddOption(rec.option33); }
                if (rec.option34 != 0) { rec.AddOption(rec.option34); }
                if (rec.option35 != 0) { rec.AddOption(rec.option35); }
                if (rec.option36 != 0) { rec.AddOption(rec.option36); }
                if (rec.option37 != 0) { rec.AddOption(rec.option37); }
                if (rec.option38 != 0) { rec.AddOption(rec.option38); }
                if (rec.option39 != 0) { rec.AddOption(rec.option39); }
                if (rec.option40 != 0) { rec.AddOption(rec.option40); }
                if (rec.option41 != 0) { rec.AddOption(rec.option41); }
                if (rec.option42 != 0) { rec.AddOption(rec.option42); }
                if (rec.option43 != 0) { rec.AddOption(rec.option43); }
                if (rec.option44 != 0) { rec.AddOption(rec.option44); }
                if (rec.option45 != 0) { rec.AddOption(rec.option45); }
                if (rec.option46 != 0) { rec.AddOption(rec.option46); }
                if (rec.option47 != 0) { rec.AddOption(rec.option47); }
                if (rec.option48 != 0) { rec.AddOption(rec.option48); }
                if (rec.option49 != 0) { rec.AddOption(rec.option49); }
                if (rec.option50 != 0) { rec.AddOption(rec.option50); }
            }
        }
    }
	
	/// <summary>
	/// Creates a fresh list object, then returns an observable that parses aJsonTxt into it on a
	/// thread-pool thread and signals on the main thread. Nothing is parsed until the observable is
	/// subscribed.
	/// </summary>
	protected override UniRx.IObservable< Unit >	_parseFromJson( string aJsonTxt )
	{
		// CreateInstance is a Unity API, so it runs here on the calling thread rather than inside
		// the thread-pool lambda. m_masterData is already replaced at this point and stays empty
		// until the subscription runs.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataArenaCustomRuleList>();
		return( Observable.Create< Unit >(
			(UniRx.IObserver< Unit > obs) =>
			{
				try
				{
					m_masterData.LoadFromJson( aJsonTxt );
				}
				catch (Exception ex)
				{
					// Sends a parse failure, which carries the line and column message from
					// LoadFromJson, to the subscriber instead of throwing on the worker thread.
					obs.OnError( ex );
				}
				// A single Unit marks that parsing has finished; the value carries no data.
				obs.OnNext( Unit.Default );
				obs.OnCompleted();
				// The work finishes synchronously inside subscribe, so there is nothing left to
				// cancel.
				return Disposable.Empty;
			}
		)
		.SubscribeOn (Scheduler.ThreadPool)
		.ObserveOnMainThread());
	}
	
	/// <summary>
	/// Forwards to the list's Dump only when data exists, so it can be called before loading or
	/// after _clear.
	/// </summary>
	public	void	Dump()
	{
		if (m_masterData != null) {
			m_masterData.Dump();
		}
	}

	protected override string		_getMasterDataName(){ return( "MasterData/cps_Param_Arena_Custom_Rule" ); }

	/// <summary>
	/// Drops the reference to the rows before the base class clears its own state. After this,
	/// GetRuleListById throws NullReferenceException until data is set again.
	/// </summary>
	protected override void	_clear()
	{
		m_masterData = null;
		base._clear();
	}

	/// <summary>
	/// Accepts a loaded object instead of JSON. The as cast gives null for any other type, so a
	/// wrong or missing object returns false and leaves m_masterData null.
	/// </summary>
	protected override bool		_onDataLoaded( UnityEngine.Object aObj )
	{
		m_masterData = aObj as AcMasterDataArenaCustomRuleList;
		return( m_masterData != null );
	}
}
