/*
 * Parses a JSON array of scheduled match rows and finds the row active at the current server time.
 * AcMasterDataArenaEnjoyMatchList.LoadFromJson turns each element into an
 * AcMasterDataArenaEnjoyMatchRecord and parses start and end as date strings.
 * AcMasterDataArenaEnjoyMatch holds the result as m_masterData through the same parse-or-load
 * hooks as the custom-rule table. CurrentArena picks the first row whose window contains the
 * current time, and the record's text methods turn its numeric ids into ARENA-group strings.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[Serializable]
public class AcMasterDataArenaEnjoyMatchRecord
{
    public int  id;
    public long start;
    public long end;
    /// <summary>
    /// CurrentArena applies every as a repeat interval in days (AddDays) and period as a window
    /// length in hours (AddHours). every = 0 means no repeat, and period is then unused.
    /// </summary>
    public int  every;
    public int  period;
    /// <summary>
    /// title, info and banner_url are integer text ids, not strings. Title, Info and BannerUrl look
    /// them up in the ARENA text group.
    /// </summary>
    public int  title;
    public int  info;
    public int  banner_url;
    public int  stage_list;
    public int  rule_list;

    public string   Title()         { return AcMasterDataText.GetText(TEXT_GROUP_INDEX.ARENA,title); }
    public string   Info()          { return AcMasterDataText.GetText(TEXT_GROUP_INDEX.ARENA, info); }
    /// <summary>
    /// Concatenates three parts in this order: StringBufferTemporary.Sbt.i, "BattleMenu/", and the
    /// ARENA text for banner_url.
    /// </summary>
    public string   BannerUrl()     { return StringBufferTemporary.Sbt.i + "BattleMenu/" + AcMasterDataText.GetText(TEXT_GROUP_INDEX.ARENA, banner_url); }

    public void Clear()
    {
    }

    public string Plot()
    {
        return (LcUtility.AppendStringList(new string[] { id.ToString(),
	start.ToString(),
	end.ToString(),
	every.ToString(),
	period.ToString(),
	title.ToString(),
	info.ToString(),
	banner_url.ToString(),
	stage_list.ToString(),
	rule_list.ToString()
 },
            " : "));
    }

}

public class AcMasterDataArenaEnjoyMatchList : ScriptableObject
{
    public List<AcMasterDataArenaEnjoyMatchRecord> recordList = new List<AcMasterDataArenaEnjoyMatchRecord>();

    public AcMasterDataArenaEnjoyMatchList()
    {
    }

    public void	Clear()
	{
	}
	
	public void	Dump()
	{
        foreach( AcMasterDataArenaEnjoyMatchRecord record in recordList ) {
        }		
	}
	
	public void	LoadFromJson( string aJsonTxt )
	{
		recordList.Clear();
		int lineNo = 0;
		IList jsonRecList = (IList)Json.Deserialize( aJsonTxt );
		foreach (IDictionary jsonRec in jsonRecList)
		{
			lineNo++;
			AcMasterDataArenaEnjoyMatchRecord record = new AcMasterDataArenaEnjoyMatchRecord();
			string columnTag = string.Empty;
			try
			{
columnTag = "id";
				if (jsonRec.Contains( "id" ))
				{
					record.id = (int)(long)jsonRec["id"];
				}
				else 
				{
					record.id = 0;
				}
columnTag = "start";
				if (jsonRec.Contains( "start" ))
				{
					// start and end hold DateTime.ToBinary of the parsed string, and a missing key
					// stores DateTime.MinValue.ToBinary(). Text that DateTime.Parse cannot read
					// throws FormatException, which the catch wraps.
					record.start = DateTime.Parse((string)jsonRec["start"]).ToBinary();
				}
				else 
				{
					record.start = DateTime.MinValue.ToBinary();
				}
columnTag = "end";
				if (jsonRec.Contains( "end" ))
				{
					record.end = DateTime.Parse((string)jsonRec["end"]).ToBinary();
				}
				else 
				{
					record.end = DateTime.MinValue.ToBinary();
				}
columnTag = "every";
				if (jsonRec.Contains( "every" ))
				{
					record.every = (int)(long)jsonRec["every"];
				}
				else 
				{
					record.every = 0;
				}
columnTag = "period";
				if (jsonRec.Contains( "period" ))
				{
					record.period = (int)(long)jsonRec["period"];
				}
				else 
				{
					record.period = 0;
				}
columnTag = "title";
				if (jsonRec.Contains( "title" ))
				{
					record.title = (int)(long)jsonRec["title"];
				}
				else 
				{
					record.title = 0;
				}
columnTag = "info";
				if (jsonRec.Contains( "info" ))
				{
					record.info = (int)(long)jsonRec["info"];
				}
				else 
				{
					record.info = 0;
				}
// JSON keys are camelCase while the fields use underscores: bannerUrl, stageList and ruleList fill
// banner_url, stage_list and rule_list.
columnTag = "bannerUrl";
				if (jsonRec.Contains( "bannerUrl" ))
				{
					record.banner_url = (int)(long)jsonRec["bannerUrl"];
				}
				else 
				{
					record.banner_url = 0;
				}
columnTag = "stageList";
				if (jsonRec.Contains( "stageList" ))
				{
					record.stage_list = (int)(long)jsonRec["stageList"];
				}
				else 
				{
					record.stage_list = 0;
				}
columnTag = "ruleList";
				if (jsonRec.Contains( "ruleList" ))
				{
					record.rule_list = (int)(long)jsonRec["ruleList"];
				}
				else 
				{
					record.rule_list = 0;
				}
			}
			catch (Exception ex)
			{
				throw new Exception (string.Format("line:{0}, column:{1}\n{2}", lineNo, columnTag, ex.ToString ()));
			}
			recordList.Add( record );
		}
	}
}

public	class AcMasterDataArenaEnjoyMatch : AcMasterDataBase< AcMasterDataArenaEnjoyMatch >
{
    AcMasterDataArenaEnjoyMatchList m_masterData;

    [SerializeField] public bool	isLoadOnStart = true;

	/// <summary>
	/// Returns the first row in table order that passes every check, or null. A row is skipped when
	/// its stored start is above t.Ticks or its stored end is below it, so both bounds are
	/// inclusive. Throws NullReferenceException before any data is set.
	/// </summary>
	public	AcMasterDataArenaEnjoyMatchRecord	CurrentArena()
	{
        DateTime t = Network.WebSocket.ServerDateTime.Now();
        foreach ( AcMasterDataArenaEnjoyMatchRecord rec in m_masterData.recordList )
        {
            if ( rec.start > t.Ticks)
            {
                continue;
            }
            if ( rec.end < t.Ticks)
            {
                continue;
            }
            DateTime startDate = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(rec.start);
            TimeSpan startDif = t - startDate;
            // Example with every = 7, period = 3 and a start at 10:00. A time 14 days 1 hour later
            // gives diffDay 14 and everyDay 2, so the window runs from 10:00 to 13:00 on day 14
            // and the row is returned. A time 15 days 1 hour later gives the same window and the
            // row is skipped.
            if ( rec.every != 0 )
            {
                int diffDay = (int)startDif.TotalDays;
                int everyDay = diffDay / rec.every;
                DateTime timeSt = startDate.AddDays( everyDay * rec.every );
                DateTime timeEd = timeSt.AddHours( rec.period );
                if ( timeSt.Ticks > t.Ticks)
                {
                    continue;
                }
                if ( timeEd.Ticks < t.Ticks)
                {
                    continue;
                }
            }
            return rec;
        }
        return null;
    }

    /// <summary>
    /// Returns the first row with a matching id, or null. Later rows with the same id are never
    /// returned.
    /// </summary>
    public AcMasterDataArenaEnjoyMatchRecord GetById(int id)
    {
        foreach (AcMasterDataArenaEnjoyMatchRecord rec in m_masterData.recordList)
        {
            if (rec.id == id)
            {
                return rec;
            }
        }
        return null;
    }

    protected override void _onStart()
	{
		if (isLoadOnStart) {
			StartLoadAsync();
		}
	}

	
	/// <summary>
	/// Uses the same threading as the custom-rule table: the list object is made on the calling
	/// thread, filled on the thread pool, and completion is observed on the main thread.
	/// </summary>
	protected override UniRx.IObservable< Unit >	_parseFromJson( string aJsonTxt )
	{
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataArenaEnjoyMatchList>();
		return( Observable.Create< Unit >(
			(UniRx.IObserver< Unit > obs) =>
			{
				try
				{
					m_masterData.LoadFromJson( aJsonTxt );
				}
				catch (Exception ex)
				{
					obs.OnError( ex );
				}
				obs.OnNext( Unit.Default );
				obs.OnCompleted();
				return Disposable.Empty;
			}
		)
		.SubscribeOn (Scheduler.ThreadPool)
		.ObserveOnMainThread());
	}
	
	public	void	Dump()
	{
		if (m_masterData != null) {
			m_masterData.Dump();
		}
	}

	protected override string		_getMasterDataName(){ return( "MasterData/cps_Param_Arena_Enjoy_Match" ); }

	protected override void	_clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool		_onDataLoaded( UnityEngine.Object aObj )
	{
		m_masterData = aObj as AcMasterDataArenaEnjoyMatchList;
		return( m_masterData != null );
	}
}
