/*
 * Loads localized text tables one group at a time and serves strings by group and key. Each
 * TEXT_GROUP_INDEX has a slot in m_masterDataList that stays null until the group is loaded.
 * RequestLoad, ReloadAll and ParseTextFromJson each wait until m_loadingTextGroupId is MAX, claim
 * it with the group they load, and set it back to MAX when done. _getMasterDataName, _onDataLoaded
 * and _parseFromJson read that field to know which file and slot they serve, so only one group
 * loads at a time. AcMasterDataTextList parses a JSON array of objects into key/text records.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

[System.Serializable]
public class AcMasterDataTextRecord
{
	//Text
	public int    key;			//key
	public string text;			//text
	
	public AcMasterDataTextRecord()
	{
	}
	
	public void Clear()
	{
	}

	public string Plot()
	{
		return LcUtility.AppendStringList(
			new string[]{
			key.ToString(),
			text
			}
			, " : "
			);
	}
}

public class AcMasterDataTextList : ScriptableObject 
{
	public List<AcMasterDataTextRecord> recordList = new List<AcMasterDataTextRecord>();
	
	public void Clear()
	{
	}

	public int GetCount()
	{
		return recordList.Count;
	}

	/// <summary>
	/// Replaces the records with those parsed from a JSON array of objects. A missing key becomes 0
	/// and missing text becomes empty, and any failure is rethrown with the 1-based row number and
	/// the column being read.
	/// </summary>
	public void LoadFromJson(string aJsonTxt)
	{
		recordList.Clear();

		int lineNum = 0;

		IList csvItemList = MiniJSON.Json.Deserialize(aJsonTxt) as IList;

		foreach( IDictionary csvLine in csvItemList ){
			lineNum++;

			AcMasterDataTextRecord record = new AcMasterDataTextRecord();
			string columnName = string.Empty;

			try{
				#line 1
				columnName = "key";
				if( csvLine.Contains( "key" ) ){
				// MiniJSON returns integral numbers as long, so the value is unboxed as long
				// before narrowing to int.
				record.key = (int)(long)csvLine["key"];
				}else{
				record.key = 0;
				}
				#line 1
				columnName = "text";
				if( csvLine.Contains( "text" ) ){
				// Every carriage return becomes a line feed, so a CRLF pair turns into two line
				// feeds.
				record.text = ((string)csvLine["text"]).Replace("\r", "\n");
				}else{
				record.text = string.Empty;
				}
			}
			catch( System.Exception e ){
				throw new System.Exception( string.Format("line:{0}, column:{1}\n{2}", lineNum, columnName, e.ToString() ) );
			}
			recordList.Add(record);
		} //foreach( csvLine in csvItemList )
	} //LoadFromJson()

	public void Dump()
	{
	}

} // AcMasterDataTextList

public class AcMasterDataText : AcMasterDataBase<AcMasterDataText>
{
	//////////////////////////////////////////////////////////////////////
	// TextGroup名と、ロードスクリプト呼び出し位置のテキストファイル名を定義し
	// 実際にロードするテキストファイル名をここで定義
	//////////////////////////////////////////////////////////////////////
	private static string[] s_GroupName = new string[(int)TEXT_GROUP_INDEX.MAX]{
		"Infomation" //TEXT_GROUP_INDEX.INFOMATION		//テキストデータのプリフィックス
		,"Battle"    //TEXT_GROUP_INDEX.BATTLE			//テキストデータのプリフィックス
		,"Common"	 //TEXT_GROUP_INDEX.COMMON			//テキストデータのプリフィックス
		, "Battle_Tips" //TEXT_GROUP_INDEX.BATTLE_TIPS
		, "Main"	 //TEXT_GROUP_INDEX.MAIN			//テキストデータのプリフィックス
, "Card"	 //TEXT_GROUP_INDEX.CARD			//テキストデータのプリフィックス
, "RandomName"	 //TEXT_GROUP_INDEX.RANDOM_NAME		//テキストデータのプリフィックス
, "Gacha"	 //TEXT_GROUP_INDEX.GACHA				//テキストデータのプリフィックス
		,"Tutorial" //TEXT_GROUP_INDEX.TUTORIAL			//テキストデータのプリフィックス
		,"Hero"		 //TEXT_GROUP_INDEX.HERO			//テキストデータのプリフィックス
, "Network"	 //TEXT_GROUP_INDEX.NETWORK			//テキストデータのプリフィックス
, "Challenge"	 //TEXT_GROUP_INDEX.CHALLENGE			//テキストデータのプリフィックス
, "Purchase"	 //TEXT_GROUP_INDEX.PURCHASE			//テキストデータのプリフィックス
, "Arena"			//TEXT_GROUP_INDEX.ARENA			//テキストデータのプリフィックス
, "Reward"		//TEXT_GROUP_INDEX.REWARD			//テキストデータのプリフィックス
, "Mission"		//TEXT_GROUP_INDEX.MISSION			//テキストデータのプリフィックス
		, "GachaText"	//TEXT_GROUP_INDEX.GACHA_TEXT		//テキストデータのプリフィックス
		, "Single"	//TEXT_GROUP_INDEX.SINGLE		//テキストデータのプリフィックス
		, "ExItem" //TEXT_GROUP_INDEX.EX_ITEM	//テキストデータのプリフィックス
		, "ArenaText" //TEXT_GROUP_INDEX.ARENA_TEXT
	};

	//JsonText準備が完了したので、そのままパースする場合のGroup分け
	private List<TEXT_GROUP_INDEX> m_loadFromJsonText = new List<TEXT_GROUP_INDEX>() {
													TEXT_GROUP_INDEX.INFOMATION
	};
	/// <summary>
	/// One slot per group, padded with nulls in Awake; null means the group is not loaded.
	/// </summary>
	private List<AcMasterDataTextList> m_masterDataList = new List<AcMasterDataTextList>(20);
	//ロード中のテキストのインデックス
	private TEXT_GROUP_INDEX m_loadingTextGroupId = TEXT_GROUP_INDEX.MAX; 	//テキストファイルを指定する関数より参照している。

	public static string GetText(TEXT_GROUP_INDEX aGroupId, int aTextId)
	{
		if( ! Singleton<AcMasterDataText>.IsValid ){
			return "AcTextMaster is not created.";
		}

		// Indexes by group without a range check, then scans the records for the first matching
		// key. An unknown key yields an empty string, while a missing singleton or an unloaded
		// group yields a readable message instead.
		var masterDataText = Singleton<AcMasterDataText>.Instance.m_masterDataList[ (int)aGroupId ];
		if( masterDataText == null ){
			return "Text is not loaded.[ "+ aGroupId.ToString() + " ]";
		}
		var recordList = masterDataText.recordList;

		for (int i = 0, count = recordList.Count; i < count; ++i)
		{
			if (recordList[i].key == aTextId)
			{
				return recordList[i].text;
			}
		}
		return string.Empty; //empty
	} //GetText()

	public static string GetText( TEXT_ID_INFOMATION aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.INFOMATION, (int)aTextId );
	}
	public static string GetText( TEXT_ID_COMMON aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.COMMON, (int)aTextId );
	}
	public static string GetText( TEXT_ID_BATTLE aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.BATTLE, (int)aTextId );
	}
	public static string GetText( TEXT_ID_BATTLE_TIPS aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.BATTLE_TIPS, (int)aTextId );
	}
	public static string GetText( TEXT_ID_MAIN aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.MAIN, (int)aTextId );
	}
	public static string GetText( TEXT_ID_TUTORIAL aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.TUTORIAL, (int)aTextId );
	}
	public static string GetText( TEXT_ID_HERO aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.HERO, (int)aTextId );
	}
	public static string GetText( TEXT_ID_CARD aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.CARD, (int)aTextId );
	}
	public static string GetText( TEXT_ID_NETWORK aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.NETWORK, (int)aTextId );
	}
	public static string GetText( TEXT_GROUP_INDEX aGroupId, TEXT_ID_NETWORK aTextId )
	{
		return GetText( aGroupId, (int)aTextId );
	}
	public static string GetText( TEXT_ID_CHALLENGE aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.CHALLENGE, (int)aTextId );
	}
	public static string GetText( TEXT_ID_PURCHASE aTextId )
	{
		return GetText( TEXT_GROUP_INDEX.PURCHASE, (int)aTextId );
	}


	public static List<string> GetAllText(TEXT_GROUP_INDEX aGroupId)
	{
		var masterDataText = Singleton<AcMasterDataText>.Instance.m_masterDataList[ (int)aGroupId ];
		if( masterDataText == null ){
			return new List<string>();
		}
		var recordList = masterDataText.recordList;

		return recordList.Select(s => s.text).ToList();
	} //GetAllText()

	//ロードリクエスト
	public static void RequestLoad(TEXT_GROUP_INDEX aGroupId)
	{
		// Out-of-range groups, a missing singleton and already loaded groups are ignored. A second
		// request made while the first is still loading also starts StateLoad, which then exits
		// after its recheck.
		if( aGroupId >= TEXT_GROUP_INDEX.MAX ) return;
		if( ! Singleton<AcMasterDataText>.IsValid ) return;

		if( Singleton<AcMasterDataText>.Instance.m_masterDataList[ (int)aGroupId ] != null ) return;	//すでにロード済み

		Singleton<AcMasterDataText>.Instance.StartCoroutine("StateLoad",aGroupId );
	} //RequestLoad()

	/// <summary>
	/// Emits once and completes at once for an out-of-range group or a missing singleton. Otherwise
	/// it waits for any load in progress, claims m_loadingTextGroupId, runs ParseFromJson, and
	/// releases the field on both success and error. The returned subscription cannot cancel this
	/// work.
	/// </summary>
	public IObservable<Unit> ParseTextFromJson(TEXT_GROUP_INDEX aGroupId, string aJsonTxt)
	{
		return Observable.Create<Unit>( obs =>
		{
			if( aGroupId >= TEXT_GROUP_INDEX.MAX ) {
				obs.OnNext(Unit.Default); obs.OnCompleted();
			}else if( ! Singleton<AcMasterDataText>.IsValid ){
				obs.OnNext(Unit.Default); obs.OnCompleted();
			}else{
				Observable.FromCoroutine<Unit>(coroObs => _waitLoadTextAsObservable(coroObs))
					.Subscribe(_ =>
					{
						m_loadingTextGroupId = aGroupId;
						m_masterDataLoadState = EMasterDataLoadState.LOADING;
						ParseFromJson(aJsonTxt)
						.Subscribe( __ => 
						{
							m_loadingTextGroupId = TEXT_GROUP_INDEX.MAX;
							obs.OnNext(Unit.Default);
							obs.OnCompleted();
						}, ex =>
						{
							m_loadingTextGroupId = TEXT_GROUP_INDEX.MAX;
							obs.OnError(ex);
						} );

					});
			}
			
			return Disposable.Empty;
		} );
		
	}	//ParseTextFromJson()

	//解放リクエスト
	public static void RequestRelease(TEXT_GROUP_INDEX aGroupId)
	{
		if( ! Singleton<AcMasterDataText>.IsValid ) return;

		// Clears the shared slot, so every user of this group sees it as unloaded until the next
		// load.
		Singleton<AcMasterDataText>.Instance.m_masterDataList[ (int)aGroupId ] = null;
	} //RequestRelease()

	//ロード済リクエスト
	public static bool IsTextReady(TEXT_GROUP_INDEX aGroupId)
	{
		if( ! Singleton<AcMasterDataText>.IsValid ) return false;

		return Singleton<AcMasterDataText>.Instance.m_masterDataList[ (int)aGroupId ] != null;	//すでにロード済み
	} //IsTextReady()


	//指定グループの文章の数
	public static int GetTextCount(TEXT_GROUP_INDEX aGroupIndex)
	{
    	if (!Singleton<AcMasterDataText>.IsValid) return 0;
    
    	return Singleton<AcMasterDataText>.Instance.m_masterDataList[(int)aGroupIndex].GetCount();

	}

	//グループ番号&テキスト番号から特定の文章を取得
	public static string GetTextByIndex(TEXT_GROUP_INDEX aGroupId, int aTextIndex)
	{
		if( ! Singleton<AcMasterDataText>.IsValid ){
			return "AcTextMaster is not created.";
		}

		var masterDataText = Singleton<AcMasterDataText>.Instance.m_masterDataList[ (int)aGroupId ];
		if( masterDataText == null ){
			return "Text is not loaded.[ "+ aGroupId.ToString() + " ]";
		}
		var recordList = masterDataText.recordList;
		// An index at or past the end gives an empty string rather than throwing.
		if ( recordList.Count <= aTextIndex ) {
			return string.Empty;
		}

		return recordList[aTextIndex].text;

	}

    //データ ロード開始
    public static void ReloadAll()
    {
		if( ! Singleton<AcMasterDataText>.IsValid ) return;

		Singleton<AcMasterDataText>.Instance.StartCoroutine("StateReload" );
	} //ReloadAll()

	protected override void Awake()
	{
		base.Awake();
		// Pads the list with one null per group, so indexing by any group below MAX stays in
		// range.
		for ( var i = 0; i < (int)TEXT_GROUP_INDEX.MAX; ++i)
		{
			m_masterDataList.Add(null);
		}
	} //Awake()

    protected override void _onStart()
    {
		// Reloads every loaded group whenever the asset bundle manifest is reloaded; AddTo ties
		// the subscription to this component's lifetime.
		LcAssetBundleLoaderEx.Instance.OnManifestReloaded
			.Subscribe(_ =>
			{
				ReloadAll();
			} ).AddTo(this);

    } //_onStart()

	private IEnumerator StateLoad(TEXT_GROUP_INDEX aGroupId)
	{
		while( m_loadingTextGroupId != TEXT_GROUP_INDEX.MAX ) yield return null;
		// Checked again after waiting, because another coroutine may have loaded the same group in
		// the meantime.
		if( m_masterDataList[ (int)aGroupId ] != null ) yield break;

	    m_loadingTextGroupId = aGroupId;
		m_masterDataLoadState = EMasterDataLoadState.LOADING;

		// ロードを開始状態に設定する
		StartCoroutine("_loadMasterData" );
		// IsReady is polled each frame. _onDataLoaded fills the slot named by
		// m_loadingTextGroupId, so the field is released only after the load finishes.
		while( ! IsReady() )
		{
			yield return null;
		}
		m_loadingTextGroupId = TEXT_GROUP_INDEX.MAX;
	} //StateLoad()

	private IEnumerator StateReload()
	{
		while( m_loadingTextGroupId != TEXT_GROUP_INDEX.MAX ) yield return null;

		for (var index = TEXT_GROUP_INDEX.INFOMATION; index < TEXT_GROUP_INDEX.MAX; ++index)
		{
			if ( m_masterDataList[ (int)index ] == null ) continue;
			// Groups listed in m_loadFromJsonText (INFOMATION) and unloaded groups are skipped.
			// The rest reload one after another, each claiming m_loadingTextGroupId so the asset
			// name matches the group.
			if ( m_loadFromJsonText.Contains(index) ) continue;

			m_loadingTextGroupId = index;
			m_masterDataLoadState = EMasterDataLoadState.LOADING;

			// ロードを開始状態に設定する
			StartCoroutine("_loadMasterData" );
			while( ! IsReady() )
			{
				yield return null;
			}

		}
		m_loadingTextGroupId = TEXT_GROUP_INDEX.MAX;
		yield break; //end
	} //StateReload()

	private IEnumerator _waitLoadTextAsObservable(IObserver<Unit> aObserver)
	{
		while( m_loadingTextGroupId != TEXT_GROUP_INDEX.MAX ) yield return null;
		aObserver.OnNext(Unit.Default);
		aObserver.OnCompleted();
	} //_waitLoadTextAsObservable

	//JsonからParseしてリストに格納
	protected override IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
	    // Created before the work moves to the thread pool, since Unity objects must be created on
	    // the main thread; only the parse runs on the pool, and results and errors are observed
	    // back on the main thread.
	    AcMasterDataTextList textList = ScriptableObject.CreateInstance<AcMasterDataTextList>();
	    return Observable.Create<Unit>( obs =>
	    {
	        try
	        {
	            textList.LoadFromJson( aJsonTxt );
	        }
	        catch(System.Exception e)
	        {
	            obs.OnError(e);
	            return Disposable.Empty;
	        }
	            
	        // Stored into whichever slot m_loadingTextGroupId names when parsing ends, which is
	        // why callers hold that field until completion.
	        m_masterDataList[(int)m_loadingTextGroupId] = textList;

	        obs.OnNext(Unit.Default);
	        obs.OnCompleted();

	        return Disposable.Empty;
	    })
	    .SubscribeOn(Scheduler.ThreadPool)
	    .ObserveOnMainThread();
	} //_parseFromJson()

	public void Dump()
	{
		if( m_masterDataList != null ){
			foreach( var masterData in m_masterDataList )
			{
				if( masterData != null ){
					masterData.Dump();
				}
			}
		}
	}

	//マスター名
	protected override string _getMasterDataName()
	{
		// For BATTLE this gives MasterData/cps_Text_Battle_ followed by the current language's
		// postfix. m_loadingTextGroupId must name a real group here, because MAX would index past
		// s_GroupName.
		return "MasterData/cps_Text_" + s_GroupName[(int)m_loadingTextGroupId] + "_" + AcLanguageDefine.s_LanguagePostfix[(int)AcLanguageDefine.languageId];
	} //_getMasterDataName()

	//Clear
	protected override void _clear()
	{
		for(int i = m_masterDataList.Count, j = 0 ; j < i ; j++){
			m_masterDataList[ j ] = null;
		}
		base._clear();
	} //_clear()

	//Dataロード完了。
	protected override bool _onDataLoaded(Object aObj)
	{
		var masterData = aObj as AcMasterDataTextList;

		// 格納
		m_masterDataList[ (int)m_loadingTextGroupId ] = masterData;

		// 取得データ有効確認
		if (masterData == null)
		{
			//NOT_LOADED
			return false;
		}

		return true;
	} //_onDataLoaded()

}
