/*
 * Parses a JSON array of ranked-match schedule rows and finds the one active at the current server
 * time. LoadFromJson fills one AcMasterDataArenaRankMatchRecord per element.
 * AcMasterDataArenaRankMatch keeps the result in m_masterData, set either by _parseFromJson or by
 * _onDataLoaded. CurrentArena applies the same start, end and repeating-window checks as the
 * enjoy-match table.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[Serializable]
public class AcMasterDataArenaRankMatchRecord
{
    public int  id;
    public long start;
    public long end;
    public int  every;
    public int  period;
    /// <summary>
    /// Unlike the enjoy-match table, this field holds the banner text itself rather than a text id,
    /// and Plot writes it unchanged.
    /// </summary>
    public string   banner_url;
    public int  list;
    public int  rank;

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
	banner_url,
	list.ToString(),
	rank.ToString()
 },
            " : "));
    }

}

public class AcMasterDataArenaRankMatchList : ScriptableObject
{
    public List<AcMasterDataArenaRankMatchRecord> recordList = new List<AcMasterDataArenaRankMatchRecord>();

    public AcMasterDataArenaRankMatchList()
    {
    }

    public void	Clear()
	{
	}
	
	public void	Dump()
	{
        foreach( AcMasterDataArenaRankMatchRecord record in recordList ) {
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
			AcMasterDataArenaRankMatchRecord record = new AcMasterDataArenaRankMatchRecord();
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
columnTag = "bannerUrl";
				if (jsonRec.Contains( "bannerUrl" ))
				{
					// A string cast does not throw on JSON null, so banner_url can end up null,
					// while a missing key gives string.Empty. A number in this column throws
					// InvalidCastException.
					record.banner_url = (string)jsonRec["bannerUrl"];
				}
				else 
				{
					record.banner_url = string.Empty;
				}
columnTag = "list";
				if (jsonRec.Contains( "list" ))
				{
					record.list = (int)(long)jsonRec["list"];
				}
				else 
				{
					record.list = 0;
				}
columnTag = "rank";
				if (jsonRec.Contains( "rank" ))
				{
					record.rank = (int)(long)jsonRec["rank"];
				}
				else 
				{
					record.rank = 0;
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

public	class AcMasterDataArenaRankMatch : AcMasterDataBase< AcMasterDataArenaRankMatch >
{
    AcMasterDataArenaRankMatchList m_masterData;

    [SerializeField] public bool	isLoadOnStart = true;

	/// <summary>
	/// Returns the first row in table order whose stored start and end bound t.Ticks inclusively
	/// and, when every is nonzero, whose current repeat window contains t. Returns null when no row
	/// qualifies.
	/// </summary>
	public	AcMasterDataArenaRankMatchRecord	CurrentArena()
	{
        DateTime t = Network.WebSocket.ServerDateTime.Now();
        foreach ( AcMasterDataArenaRankMatchRecord rec in m_masterData.recordList )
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
            if ( rec.every != 0 )
            {
                // every is in days and period in hours. With every = 1 and period = 2, each day's
                // window starts at the start's time of day and lasts two hours. The truncated day
                // count picks the latest cycle start that is not after now.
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

    protected override void _onStart()
	{
		if (isLoadOnStart) {
			StartLoadAsync();
		}
	}

	
	protected override UniRx.IObservable< Unit >	_parseFromJson( string aJsonTxt )
	{
		// CreateInstance runs on the calling thread. Only LoadFromJson moves to the thread pool,
		// and the signals come back on the main thread.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataArenaRankMatchList>();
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

	protected override string		_getMasterDataName(){ return( "MasterData/cps_Param_Arena_Rank_Match" ); }

	protected override void	_clear()
	{
		// After this, CurrentArena throws NullReferenceException until data is set again.
		m_masterData = null;
		base._clear();
	}

	protected override bool		_onDataLoaded( UnityEngine.Object aObj )
	{
		// Returns false when the loaded object is not this list type, leaving m_masterData null.
		m_masterData = aObj as AcMasterDataArenaRankMatchList;
		return( m_masterData != null );
	}
}
