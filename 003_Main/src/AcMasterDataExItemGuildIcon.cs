/*
 * Loads guild icon master data from a JSON array into records that each pair base, picture and
 * frame image names with a tint colour, and serves them through a singleton. The manager's
 * _parseFromJson creates an AcMasterDataExItemGuildIconList and, once the returned observable is
 * subscribed, fills it through LoadFromJson on a thread-pool thread, with notifications observed
 * on the main thread. _onDataLoaded instead takes a list asset that is already built. The static
 * lookups return null until the base class reports IsReady. GetAvailableRecordList caches the
 * records whose hide is zero or less, and Clear empties that cache so the next call filters again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UniRx;

using System.Linq;
using System;
using System.IO;

using ChoiceLogic;


/// <summary>
/// One icon entry, filled only by LoadFromJson. A JSON key that is absent leaves 0, an empty string
/// or Color.black in the field.
/// </summary>
[System.Serializable]
public class AcMasterDataExItemGuildIconRecord
{
	// 変数 ------------------------------------------------
	public int id;
	public string base_file;
	public Color base_color;
	public string pict_file;
	public Color pict_color;
	public string frame_file;
	public Color frame_color;
	/// <summary>
	/// A value of zero or less keeps the record in GetAvailableRecordList. A missing key gives 0,
	/// so the icon stays listed.
	/// </summary>
	public int hide;

	// 定数 ------------------------------------------------
	private const string GUILD_ICON_PATH = "Guild/Icon/";


	// メンバ関数 ------------------------------------------
	public AcMasterDataExItemGuildIconRecord()
	{
	}

	public void Clear()
	{
    }

    /// <summary>
    /// Built by plain concatenation of the StringBufferTemporary.Sbt.i prefix, the Guild/Icon/
    /// folder and the file name. For example, base_file "a01" gives prefix + "Guild/Icon/a01", and
    /// an empty name leaves only the folder path. PictFilePath and FrameFilePath follow the same
    /// pattern.
    /// </summary>
    public string BaseFilePath()
    {
        return StringBufferTemporary.Sbt.i + GUILD_ICON_PATH + base_file;
    }

    public string PictFilePath()
    {
        return StringBufferTemporary.Sbt.i + GUILD_ICON_PATH + pict_file;
    }

    public string FrameFilePath()
    {
        return StringBufferTemporary.Sbt.i + GUILD_ICON_PATH + frame_file;
    }

    /// <summary>
    /// Joins the fields in declared order with " : ", with the colours in Unity's RGBA(r, g, b, a)
    /// text form, giving a one-line view of the record.
    /// </summary>
    public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{
			/*00*/id.ToString(),
            /*01*/base_file,
            /*02*/base_color.ToString(),
            /*03*/pict_file,
            /*04*/pict_color.ToString(),
            /*05*/frame_file,
            /*06*/frame_color.ToString(),
            /*07*/hide.ToString(),
        },
		" : ");
	}
}
/*
ScriptableObject
*/
public class AcMasterDataExItemGuildIconList : ScriptableObject
{
	// 変数 ------------------------------------------------
	public List<AcMasterDataExItemGuildIconRecord> recordList = new List<AcMasterDataExItemGuildIconRecord>();


	// メンバ関数 ------------------------------------------
	public void Clear()
	{
	}

	/// <summary>
	/// Linear scan that returns the first record with a matching id, so with duplicate ids the
	/// earlier JSON entry wins. An empty list or no match gives null. Records whose JSON lacked an
	/// id all share id 0.
	/// </summary>
	public AcMasterDataExItemGuildIconRecord GetRecordById( int aId )
	{
		if( recordList == null  ||  recordList.Count <= 0 )
		{
			return null;
		}
		
		for( int i=0; i<recordList.Count; i++ )
		{
			if( recordList[i].id == aId )
			{
				return recordList[i];
			}
		}
		
		return null;
	}
	
	public void Dump()
	{
		foreach( var r in recordList )
		{
		}
	}
	
	/// <summary>
	/// Replaces the list content with one record per element of the top-level JSON array. A
	/// top-level value that is not an array fails the cast before any record is read. Integer
	/// fields are unboxed from long, so each must be a JSON integer. A failing field is rethrown
	/// with the 1-based element index and the key being read, and records parsed before it stay in
	/// recordList.
	/// </summary>
	public void LoadFromJson( string aJsonTxt )
	{
		recordList.Clear();
		int lineCount = 0;
		var data = (IList)MiniJSON.Json.Deserialize( aJsonTxt );
		foreach( IDictionary iDict in data )
		{
			lineCount++;
			
			var record = new AcMasterDataExItemGuildIconRecord();
			// Holds the key currently being read, so the catch below can report which field
			// failed.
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
				ope = "baseFile";
				if( iDict.Contains( "baseFile" ) )
				{
					record.base_file = (string)iDict["baseFile"];
				}
				else
				{
					record.base_file = string.Empty;
				}
				//--------------------------------------------------
				ope = "baseColor";
				if( iDict.Contains( "baseColor" ) )
				{
                    // ARGB packed into one integer, each byte scaled to 0..1, e.g. 0x80FF4020 gives
                    // a=128/255, r=1, g=64/255, b=32/255. pictColor and frameColor are unpacked the same way.
                    var txtColor = (long)iDict["baseColor"];
                    record.base_color = new Color();
                    record.base_color.a = ((txtColor & 0xff000000) >> 24) / 255f;
                    record.base_color.r = ((txtColor & 0x00ff0000) >> 16) / 255f;
                    record.base_color.g = ((txtColor & 0x0000ff00) >> 8) / 255f;
                    record.base_color.b = ((txtColor & 0x000000ff)) / 255f;
                }
				else
				{
					// Color.black has alpha 1, so a missing key gives opaque black, whereas a
					// packed value of 0 gives fully transparent black.
					record.base_color = Color.black;
                }
                //--------------------------------------------------
                ope = "pictFile";
				if( iDict.Contains( "pictFile" ) )
				{
					record.pict_file = (string)iDict["pictFile"];
				}
				else
				{
					record.pict_file = string.Empty;
				}
				//--------------------------------------------------
				ope = "pictColor";
				if( iDict.Contains( "pictColor" ) )
				{
                    var txtColor = (long)iDict["pictColor"];
                    record.pict_color = new Color();
                    record.pict_color.a = ((txtColor & 0xff000000) >> 24) / 255f;
                    record.pict_color.r = ((txtColor & 0x00ff0000) >> 16) / 255f;
                    record.pict_color.g = ((txtColor & 0x0000ff00) >> 8) / 255f;
                    record.pict_color.b = ((txtColor & 0x000000ff)) / 255f;
                }
				else
				{
					record.pict_color = Color.black;
                }
                //--------------------------------------------------
                ope = "frameFile";
				if( iDict.Contains( "frameFile" ) )
				{
					record.frame_file = (string)iDict["frameFile"];
				}
				else
				{
					record.frame_file = string.Empty;
				}
				//--------------------------------------------------
				ope = "frameColor";
				if( iDict.Contains( "frameColor" ) )
				{
                    var txtColor = (long)iDict["frameColor"];
                    record.frame_color = new Color();
                    record.frame_color.a = ((txtColor & 0xff000000) >> 24) / 255f;
                    record.frame_color.r = ((txtColor & 0x00ff0000) >> 16) / 255f;
                    record.frame_color.g = ((txtColor & 0x0000ff00) >> 8) / 255f;
                    record.frame_color.b = ((txtColor & 0x000000ff)) / 255f;
                }
				else
				{
					record.frame_color = Color.black;
                }
                //--------------------------------------------------
                ope = "hide";
				if( iDict.Contains( "hide" ) )
				{
					record.hide = (int)(long)iDict["hide"];
				}
				else
				{
					record.hide = 0;
				}
			}
			catch( Exception exc )
			{
				throw new Exception( string.Format( "line:{0}, column:{1}\n{2}", lineCount, ope, exc.ToString() ) );
			}
			// Added only after every field has parsed, so a record that throws never reaches the
			// list.
			recordList.Add( record );
		}
	}
}
/*
マスターデータ管理
*/
public class AcMasterDataExItemGuildIcon : AcMasterDataBase<AcMasterDataExItemGuildIcon>
{
	// 変数 ------------------------------------------------
	[SerializeField] public bool isLoadOnStart = true;

    /// <summary>
    /// Cache of the records with hide &lt;= 0, filled lazily by GetAvailableRecordList and emptied
    /// by Clear.
    /// </summary>
    List<AcMasterDataExItemGuildIconRecord> m_availableRecordList;
    AcMasterDataExItemGuildIconList m_masterData;


	// メンバ関数 ------------------------------------------
	public override void Clear()
	{
		base.Clear();
        // Stays null until the first GetAvailableRecordList call builds it.
        if( m_availableRecordList != null )
        {
            m_availableRecordList.Clear();
        }
    }
    
	/// <summary>
	/// Returns null until the base class reports IsReady, so callers get null both before loading
	/// completes and for unknown ids.
	/// </summary>
	public static AcMasterDataExItemGuildIconRecord GetRecordById( int aId )
    {
        if( !Singleton<AcMasterDataExItemGuildIcon>.Instance.IsReady() )
        {
            return null;
        }

        return Singleton<AcMasterDataExItemGuildIcon>.Instance.m_masterData.GetRecordById( aId );
    }

    public static List<AcMasterDataExItemGuildIconRecord> GetAvailableRecordList()
    {
        if(!Singleton<AcMasterDataExItemGuildIcon>.Instance.IsReady() )
        {
            return null;
        }
        // The filter is rebuilt whenever the cache is missing or empty. If every record is hidden,
        // it therefore reruns on each call and yields an empty list.
        if( LcUtility.IsNullOrEmptyList( Singleton<AcMasterDataExItemGuildIcon>.Instance.m_availableRecordList ) )
        {
            Singleton<AcMasterDataExItemGuildIcon>.Instance.m_availableRecordList = Singleton<AcMasterDataExItemGuildIcon>.Instance.m_masterData.recordList.Where( x=>x.hide <= 0).ToList();
        }
        // Returns the cached list itself, so changes a caller makes to it show up in later calls.
        return Singleton<AcMasterDataExItemGuildIcon>.Instance.m_availableRecordList;
    }

    // AcMasterDataBase
    protected override void _onStart()
    {
        // With isLoadOnStart off, the data stays unloaded until StartLoadAsync is called by other
        // code.
        if( isLoadOnStart )
        {
            StartLoadAsync();
        }
    }
    
    protected override UniRx.IObservable<UniRx.Unit> _parseFromJson( string aJsonTxt )
    {
        // The list object is created and assigned here, on the calling thread, before the
        // observable is subscribed. Only LoadFromJson inside the lambda runs on the thread pool.
        m_masterData = ScriptableObject.CreateInstance<AcMasterDataExItemGuildIconList>();
        // The sequence is cold, so parsing starts only on subscription. SubscribeOn moves the work
        // to the pool, and ObserveOnMainThread brings the notifications back to the main thread.
        return Observable.Create<UniRx.Unit>( obs =>
        {
            // いちいちクラスのメンバに代入しているのはスパゲッティにならない為。
            try
            {
                m_masterData.LoadFromJson( aJsonTxt );
            }
            catch ( Exception exc )
            {
                obs.OnError( exc );
            }
            obs.OnNext( UniRx.Unit.Default );
            obs.OnCompleted();

            return UniRx.Disposable.Empty;
        }).SubscribeOn( Scheduler.ThreadPool ).ObserveOnMainThread();
    }

    public void Dump()
	{
		if( m_masterData != null )
		{
			m_masterData.Dump();
		}
    }

    // AcMasterData
    protected override string _getMasterDataName()
    {
        // Returned to the base class as this master data's resource name.
        return "MasterData/cps_Param_ExItem_GuildIcon";
    }

    protected override void _clear()
    {
        // Drops the parsed list before the base class clears its own state.
        m_masterData = null;
        base._clear();
    }
    
    protected override bool _onDataLoaded( UnityEngine.Object aObj )
	{
        // An asset of any other type yields null and a false result.
        m_masterData = aObj as AcMasterDataExItemGuildIconList;
        return m_masterData != null;
    }
}
