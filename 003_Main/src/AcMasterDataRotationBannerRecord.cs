/*
 * One banner row. Its image and link fields are ints that are looked up in the text master data,
 * and its start and end are binary-encoded DateTimes. BetweenDate compares a given time against
 * the decoded window, and the string properties build image paths and URLs from the IDs.
 */
using System;

[System.SerializableAttribute]
public class AcMasterDataRotationBannerRecord
{
	/// <summary>
	/// Filled on the first read of StartDate or EndDate. Changes made to start or end after that
	/// read are not seen.
	/// </summary>
	private DateTime? _start;
	private DateTime? _end;
	/// <summary>バナーID</summary>
	public int id;
	/// <summary>地域</summary>
	public int area;
	/// <summary>言語</summary>
	public int language;
	/// <summary>表示開始日時</summary>
	public long start;
	/// <summary>表示終了日時</summary>
	public long end;
	/// <summary>繰り返し単位</summary>
	public int every;
	/// <summary>アップルストア遷移先</summary>
	public int for_apple;
	/// <summary>バナー画像管理番号</summary>
	public int image;
	/// <summary>リンク先タイプ</summary>
	public int link_type;
	/// <summary>リンク先</summary>
	public int url_link;
	/// <summary>表示優先順</summary>
	public float priority;

	public AcMasterDataRotationBannerRecord()
	{
	}

	public void Clear()
	{

	}


	public DateTime StartDate
	{
		get
		{
			if( _start == null ){ _start = DateTime.FromBinary(start); }
			return _start == null ? DateTime.MinValue : (DateTime)_start;
		}
	}
	public DateTime EndDate
	{
		get
		{
			if( _end == null ){ _end = DateTime.FromBinary(end); }
			return _end == null ? DateTime.MinValue : (DateTime)_end;
		}
	}

	public string ImagePath
	{
		get { return StringBufferTemporary.Sbt.i + "Banner/" + AcMasterDataText.GetText((TEXT_ID_INFOMATION)image); }
	}

	public string WebImagePath
	{
		get
		{
			// Image ID 0 means there is no web image, so the path is empty.
			if(image == 0)
			{
				return string.Empty;
			}
			return Main.MainUtility.GetInfomationBannerUrl(TEXT_GROUP_INDEX.INFOMATION, image);
		}
	}

	public MASTER_INFOMATION_ID LinkType
	{
		get { return (MASTER_INFOMATION_ID)link_type; }
	}

	public string URL
	{
		get
		{
			// url_link 0 means there is no link, so the result is an empty string.
			return url_link != 0 ? AcMasterDataText.GetText((TEXT_ID_INFOMATION)url_link) : string.Empty;
		}
	}

	public bool BetweenDate(ref System.DateTime dateTime)
	{
		// The window is half-open: the result is true when StartDate <= dateTime < EndDate. With
		// start 10:00 and end 12:00, 10:00 shows and 12:00 does not. A row with neither date gets
		// MinValue for both and never shows.
		return !(dateTime.CompareTo(StartDate) < 0 || dateTime.CompareTo(EndDate) >= 0);
	}

	/// outputs one record following CSV format
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{id.ToString(),area.ToString(),language.ToString(),start.ToString(),end.ToString(),every.ToString(),for_apple.ToString(),image.ToString(),link_type.ToString(),url_link.ToString(),priority.ToString()}, " : ");
	}
}
