/*
 * Defines the fix banner record and the list that parses such records from a JSON array.
 * AcMasterDataFixBanner filters them by PlaceID and by BetweenDate against server time, then sorts
 * them by priority. Start and end times are parsed from strings, kept as DateTime.ToBinary longs,
 * and restored by StartDate and EndDate. The integer ids for image and URL text are turned into
 * strings through AcMasterDataText and MainUtility when the properties are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Main;

[System.Serializable]
public class AcMasterDataFixBannerRecord
{
	// 変数 ------------------------------------------------
	public int id;
	public int place;
	public int area;
	public int language;
	/// <summary>
	/// Stored as DateTime.ToBinary output, which also encodes the DateTime kind, so read it through
	/// StartDate rather than as ticks.
	/// </summary>
	public long start;
	public long end;
	public int every;
	public int for_apple;
	public int image;
	public int link_type;
	public int url_link;
	/// <summary>
	/// Ascending sort key in GetVisibleRecords, so lower values come first.
	/// </summary>
	public float priority;

	// メンバ関数 ------------------------------------------
    public AcMasterDataFixBannerRecord()
	{
	}
	
	public void Clear()
	{
	}

    public MASTER_INFOMATION_ID PlaceID
    {
        get { return (MASTER_INFOMATION_ID)place; }
    }

    /// <summary>
    /// Concatenates the StringBufferTemporary.Sbt.i prefix, Banner/ and the INFOMATION text whose
    /// id is image.
    /// </summary>
    public string ImagePath
    {
        get
        {
            return StringBufferTemporary.Sbt.i + "Banner/"+ AcMasterDataText.GetText((TEXT_ID_INFOMATION)image);
        }
    }

    public string WebImagePath
    {
        get
        {
            // Zero means no image and gives an empty string without calling MainUtility.
            if (image == 0)
                return string.Empty;

            return MainUtility.GetInfomationBannerUrl( TEXT_GROUP_INDEX.INFOMATION, image );
        }
    }

    public MASTER_INFOMATION_ID LinkType
    {
        get { return ( MASTER_INFOMATION_ID )link_type; }
    }

    public string URL
    {
        // Zero means no link and gives an empty string.
        get { return ( url_link != 0 ) ? AcMasterDataText.GetText( ( TEXT_ID_INFOMATION )url_link ) : string.Empty; }
    }

    public DateTime StartDate
    { 
        get { return DateTime.FromBinary( start ); }
    }

    public DateTime EndDate
    {
        get { return DateTime.FromBinary( end ); }
    }

    /// <summary>
    /// Half-open range, true from StartDate inclusive to EndDate exclusive. For example, start
    /// 10:00 and end 12:00 accept 10:00 and 11:59 but not 12:00. A record without an end key has an
    /// EndDate of DateTime.MinValue, so it never matches. DateTime.CompareTo compares ticks and
    /// ignores Kind, and the ref argument is only read.
    /// </summary>
    public bool BetweenDate( ref DateTime dateTime )
    {
        return dateTime.CompareTo( StartDate ) >= 0 && dateTime.CompareTo( EndDate ) < 0; 
    }
	
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{
			/*00*/id.ToString(),
			/*01*/place.ToString(),
			/*02*/area.ToString(),
			/*03*/language.ToString(),
			/*04*/start.ToString(),
			/*05*/end.ToString(),
			/*06*/every.ToString(),
			/*07*/for_apple.ToString(),
			/*08*/image.ToString(),
			/*09*/link_type.ToString(),
			/*10*/url_link.ToString(),
			/*11*/priority.ToString()},
		" : ");
	}
}
/*
ScriptableObject
*/
public class AcMasterDataFixBannerList : ScriptableObject
{
	// 変数 ------------------------------------------------
	public List<AcMasterDataFixBannerRecord> recordList = new List<AcMasterDataFixBannerRecord>();

	
	// メンバ関数 ------------------------------------------
	public void Clear()
	{
	}
	
	public void Dump()
	{
		foreach( var r in recordList )
		{
		}
	}
	
	/// <summary>
	/// Clears the list and adds one record per array element. Integer keys are unboxed from long
	/// and priority from double, so priority must arrive as a JSON double. A failing field is
	/// rethrown with the 1-based element index and the key.
	/// </summary>
	public void LoadFromJson( string aJsonTxt )
	{
		recordList.Clear();
		int lineCount = 0;
		var data = (IList)MiniJSON.Json.Deserialize( aJsonTxt );
		foreach( IDictionary iDict in data )
		{
			lineCount++;
			
			var record = new AcMasterDataFixBannerRecord();
			var ope = string.Empty;
			try
			{
				//--------------------------------------------------
				ope = "id";
				if( iDict.Contains( "id" ) )
				{
					record.id = (int)(long)iDict["id"];
				}
				else
				{
					record.id = 0;
				}
				//--------------------------------------------------
				ope = "place";
				if( iDict.Contains( "place" ) )
				{
					record.place = (int)(long)iDict["place"];
				}
				else
				{
					record.place = 0;
				}
				//--------------------------------------------------
				ope = "area";
				if( iDict.Contains( "area" ) )
				{
					record.area = (int)(long)iDict["area"];
				}
				else
				{
					record.area = 0;
				}
				//--------------------------------------------------
				ope = "language";
				if( iDict.Contains( "language" ) )
				{
					record.language = (int)(long)iDict["language"];
				}
				else
				{
					record.language = 0;
				}
				//--------------------------------------------------
				ope = "start";
				if( iDict.Contains( "start" ) )
				{
					// DateTime.Parse uses the current culture. A string without an offset gives an
					// Unspecified kind, which ToBinary keeps.
					record.start = DateTime.Parse((string)iDict["start"]).ToBinary();
				}
				else
				{
					// A missing start gives DateTime.MinValue, so the banner is open from the
					// earliest possible time.
					record.start = DateTime.MinValue.ToBinary();
				}
				//--------------------------------------------------
				ope = "end";
				if( iDict.Contains( "end" ) )
				{
					record.end = DateTime.Parse((string)iDict["end"]).ToBinary();
				}
				else
				{
					// A missing end also gives MinValue, which closes the range entirely in
					// BetweenDate.
					record.end = DateTime.MinValue.ToBinary();
				}
				//--------------------------------------------------
				ope = "every";
				if( iDict.Contains( "every" ) )
				{
					record.every = (int)(long)iDict["every"];
				}
				else
				{
					record.every = 0;
				}
				//--------------------------------------------------
				ope = "forApple";
				if( iDict.Contains( "forApple" ) )
				{
					record.for_apple = (int)(long)iDict["forApple"];
				}
				else
				{
					record.for_apple = 0;
				}
				//--------------------------------------------------
				ope = "image";
				if( iDict.Contains( "image" ) )
				{
					record.image = (int)(long)iDict["image"];
				}
				else
				{
					record.image = 0;
				}
				//--------------------------------------------------
				ope = "linkType";
				if( iDict.Contains( "linkType" ) )
				{
					record.link_type = (int)(long)iDict["linkType"];
				}
				else
				{
					record.link_type = 0;
				}
				//--------------------------------------------------
				ope = "urlLink";
				if( iDict.Contains( "urlLink" ) )
				{
					record.url_link = (int)(long)iDict["urlLink"];
				}
				else
				{
					record.url_link = 0;
				}
				//--------------------------------------------------
				ope = "priority";
				if( iDict.Contains( "priority" ) )
				{
					record.priority = (float)(double)iDict["priority"];
				}
				else
				{
					record.priority = 0f;
				}
			}
			catch( Exception exc )
			{
				throw new Exception( string.Format( "line:{0}, column:{1}\n{2}", lineCount, ope, exc.ToString() ) );
			}
			// Added only when every field has parsed. Earlier records stay if a later element
			// throws.
			recordList.Add( record );
		}
	}
}
