/*
 * Keeps the hero parameter table in a singleton and answers lookups on it. Data arrives in one of
 * two ways: as an AcMasterDataHeroList asset through _onDataLoaded, or as JSON text that
 * _parseFromJson passes to the list's LoadFromJson on a thread-pool thread, with notifications
 * returned on the main thread. After a successful load, _onCompleteLoad indexes each record by id
 * into m_recordDic, which GetById and Count use. GetByBgmId, GetRecordList and
 * GetRecordByShortName read the list directly. The path getters find a record by id and ask it for
 * a file path, and return null when data is not ready or the id is unknown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

/** パラメータ:主人公 */
public class AcMasterDataHero : AcMasterDataBase<AcMasterDataHero>
{
	/// <summary>
	/// Loaded hero list, assigned either from an asset in _onDataLoaded or from JSON in
	/// _parseFromJson; _clear sets it back to null.
	/// </summary>
	private AcMasterDataHeroList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = true;

	// ID検索用辞書
	private Dictionary<int, AcMasterDataHeroRecord> m_recordDic = new Dictionary<int, AcMasterDataHeroRecord>();

	// =========================================================================
	// accessor
	// =========================================================================

	/** レコード数 */
	public static int Count
	{
		get
		{
			// Returns 0 both when no instance exists and before loading finishes, so an empty
			// table and an unloaded one look the same to callers.
			if(!Singleton<AcMasterDataHero>.IsValid || !Singleton<AcMasterDataHero>.Instance.IsReady())	{ return 0; }
			return Singleton<AcMasterDataHero>.Instance.m_recordDic.Count;
		}
	}

	/** レコードリスト取得 */
	public static List<AcMasterDataHeroRecord> GetRecordList()
	{
		if(!Singleton<AcMasterDataHero>.IsValid || !Singleton<AcMasterDataHero>.Instance.IsReady())	{ return new List<AcMasterDataHeroRecord>(); }
		// Builds a new list holding only records whose VariationList has at least one entry, so
		// its length can be smaller than Count.
		return Singleton<AcMasterDataHero>.Instance.m_masterData.recordList.Where(i => i.VariationList.Any()).ToList();
	}

	/** レコード取得 */
	public static AcMasterDataHeroRecord GetById(int aId)
	{
		// Checks only that the instance exists, not IsReady; before loading the dictionary is
		// empty and the result is null.
		if(!Singleton<AcMasterDataHero>.IsValid)	{ return null; }
		AcMasterDataHeroRecord ret = null;
		Singleton<AcMasterDataHero>.Instance.m_recordDic.TryGetValue(aId, out ret);
		return ret;
	}

	/** BGM IDを元に主人公を特定 */
	public static AcMasterDataHeroRecord GetByBgmId(int aId)
	{
		if(!Singleton<AcMasterDataHero>.IsValid)	{ return null; }
		if(!Singleton<AcMasterDataHero>.Instance.IsReady())	{ return null; }
		int r,l;
		// Linear scan in list order; the first record whose bgm_id matches is returned, so a later
		// record sharing that BGM id is never reached.
		for(r = Singleton<AcMasterDataHero>.Instance.m_masterData.recordList.Count, l = 0;l < r;++l)
		{
			if(Singleton<AcMasterDataHero>.Instance.m_masterData.recordList[l].bgm_id == aId)
			{
				return Singleton<AcMasterDataHero>.Instance.m_masterData.recordList[l];
			}
		}
		return null;
	}

	/** ゲーム内のHEROアイコンのファイルパス */
	public string GetGameIconFileById(int aId = 0)
	{
		// The path getters below share this pattern: null when not ready or when the id has no
		// record, otherwise the path the record builds.
		if(!IsReady())	{ return null; }
		AcMasterDataHeroRecord rec = GetById(aId);
		if(rec == null)	{ return null; }
		return rec.UiGameHero();
	}

	/** デッキ用HEROアイコンのファイルパス */
	public string GetDeckIconFileById(int aId, int aVariationNo)
	{
		if(!IsReady())	{ return null; }
		AcMasterDataHeroRecord rec = GetById(aId);
		if(rec == null)	{ return null; }
		return rec.UiGameDeck(aVariationNo);
	}

	/** メニューリスト画像のファイルパス */
	public string GetMenuListImageFileById(int aId)
	{
		if(!IsReady())	{ return null; }
		AcMasterDataHeroRecord rec = GetById(aId);
		if(rec == null)	{ return null; }
		return rec.UiManMenu();
	}

	/** タイプのファイルパス */
	public string GetTypeFileByHeroType(int aHeroID)
	{
		if(!IsReady())	{ return null; }
		AcMasterDataHeroRecord rec = GetById(aHeroID);
		if(rec == null)	{ return null; }
		return rec.UiIcon();
	}

	/** プレハブ用データファイル */
	public string GetPrefabFile(int aId = 0, int aVariationNo = 0)
	{
		if(!IsReady())	{ return null; }
		AcMasterDataHeroRecord rec = GetById(aId);
		if(rec == null)	{ return null; }
		return rec.HeroHome(aVariationNo);
	}

	/** ボイス用sheetName */
	public string GetVoiceFile(int aId = 0)
	{
		if(!IsReady())	{ return null; }
		AcMasterDataHeroRecord rec = GetById(aId);
		if(rec == null)	{ return null; }
		// Appends "_home" to the record's file value, so a file of "abc" gives "abc_home".
		return StringBufferTemporary.Sbt.i + rec.file + "_home";
	}

	/** クリア */
	public override void Clear()
	{
		// The dictionary must be emptied here because _onCompleteLoad adds without clearing;
		// loading again into a filled dictionary would make Add throw on the repeated ids.
		m_recordDic.Clear();
		base.Clear();
	}

	/** レコード取得 */
	static public AcMasterDataHeroRecord GetRecordByShortName(string aShortName)
	{
		if(!Singleton<AcMasterDataHero>.IsValid)	{ return null; }	// 有効Singletonなし
		if(!Singleton<AcMasterDataHero>.Instance.IsReady())	{ return null; }	// Ready前

		return Singleton<AcMasterDataHero>.Instance.m_masterData.GetRecordByShortName(aShortName);
	}

	// =========================================================================
	// MonoBehaviour
	// =========================================================================

	/** オブジェクト生成時 */
	override protected void _onStart()
	{
		if(isLoadOnStart)
		{
			StartLoadAsync();
		}
	}

	/** ロード完了時 */
	override protected void _onCompleteLoad(bool aIsSuccess)
	{
		if(aIsSuccess)
		{
			int r,l;
			for(r = m_masterData.recordList.Count, l = 0;l < r;++l)
			{
				var rec = m_masterData.recordList[l];
				// Dictionary.Add throws on a duplicate key, so every id in the table must be
				// unique or the completion step fails.
				m_recordDic.Add(rec.id, rec);
			}
		}
	}

	/** JSONからのパース実装 */
	override protected IObservable<Unit> _parseFromJson(string aJsonTxt)
	{
		// The list is created before the work is scheduled, so this runs on the calling thread;
		// only LoadFromJson runs on the thread pool, and ObserveOnMainThread brings the
		// notifications back.
		m_masterData = ScriptableObject.CreateInstance<AcMasterDataHeroList>();
		return Observable.Create<Unit>(
			(IObserver<Unit> obs) => {
				try
				{
					m_masterData.LoadFromJson(aJsonTxt);
				}
				catch(System.Exception e)
				{
					obs.OnError(e);
				}
				obs.OnNext(Unit.Default);
				obs.OnCompleted();
				return Disposable.Empty;
			}
		).SubscribeOn(Scheduler.ThreadPool).ObserveOnMainThread();
	}

	// =========================================================================
	// Debug
	// =========================================================================

	/** デバッグ出力する */
	public void Dump()
	{
		if(m_masterData != null)
		{
			m_masterData.Dump();
		}
	}

	/** マスタデータ名を取得 */
	override protected string _getMasterDataName()
	{
		return "MasterData/cps_Param_Hero";
	}

	/** クリア */
	override protected void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	/** ロードできたコール */
	override protected bool _onDataLoaded(Object aObj)
	{
		// Returns false when the asset is not an AcMasterDataHeroList, which leaves m_masterData
		// null.
		m_masterData = aObj as AcMasterDataHeroList;
		return m_masterData != null;
	}
}
