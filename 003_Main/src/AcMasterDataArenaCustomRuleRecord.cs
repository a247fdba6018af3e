/*
 * Holds one arena custom-rule row of master data: an id, a type, a float param and fifty numbered
 * integer option fields, plus a separate private list of options. The numbered fields and the list
 * are not linked. AddOption and GetOptions work only on the list, while Plot reads only the
 * fields. So values added through AddOption never reach the Plot text, and setting option01 to
 * option50 never fills the list. Plot turns the fields into one text line for CSV output.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System.Xml.Serialization;


[System.Serializable]
public class AcMasterDataArenaCustomRuleRecord
{
	public int		id;
	public int		type;
	/// <summary>
	/// The only non-integer column. Plot writes it with float.ToString() and no format argument, so
	/// the decimal separator follows the current culture; for example, 1.5 may come out as "1,5".
	/// </summary>
	public float	param;
	/// <summary>
	/// option01 to option50 are fixed columns that Plot writes in numeric order after param. A row
	/// therefore always yields 53 values whether or not an option is used, and unset options appear
	/// as 0.
	/// </summary>
	public int		option01;
	public int		option02;
	public int		option03;
	public int		option04;
	public int		option05;
	public int		option06;
	public int		option07;
	public int		option08;
	public int		option09;
	public int		option10;
	public int		option11;
	public int		option12;
	public int		option13;
	public int		option14;
	public int		option15;
	public int		option16;
	public int		option17;
	public int		option18;
	public int		option19;
	public int		option20;
	public int		option21;
	public int		option22;
	public int		option23;
	public int		option24;
	public int		option25;
	public int		option26;
	public int		option27;
	public int		option28;
	public int		option29;
	public int		option30;
	public int		option31;
	public int		option32;
	public int		option33;
	public int		option34;
	public int		option35;
	public int		option36;
	public int		option37;
	public int		option38;
	public int		option39;
	public int		option40;
	public int		option41;
	public int		option42;
	public int		option43;
	public int		option44;
	public int		option45;
	public int		option46;
	public int		option47;
	public int		option48;
	public int		option49;
	public int		option50;

	/// <summary>
	/// Filled only through AddOption, in call order. Its initializer creates it whenever the object
	/// is constructed, so AddOption on a newly constructed record does not meet a null list.
	/// </summary>
	private List<int> options = new List<int>();	// オプションをリストに纏めた保存先
	
	public AcMasterDataArenaCustomRuleRecord()
	{
	}


	// オプションをリストに格納する処理
	public void AddOption(int option)
	{
		// Appends without any duplicate or range check, so adding 3 twice leaves [3, 3].
		options.Add(option);
	}

	// オプションをリストから取得する処理
	public List<int> GetOptions()
	{
		// Returns the live list, not a copy, so a caller that adds or removes items changes this
		// record's options too.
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
// パラメーターのアクセスは id で行なっているので、必ずユニークなものにしてください.
