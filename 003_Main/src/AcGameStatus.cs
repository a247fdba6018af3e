/*
 * Holds app-wide session state in one singleton: server connection settings, the logged-in user,
 * the pending single, trial, tutorial and replay setups, and three sets of custom battle rules.
 * Awake fixes the frame rate, records the starting screen size and lowers the render resolution.
 * SetResolution and ChangeResolution later rescale the resolution from that recorded size. Each
 * rule set has two layers: a raw float array that callers edit, and a CustomRule wrapper that
 * takes those values only when the matching Apply method copies them over. Replay browsing fills
 * replayInfoList, and UpdateNextBattleInfo then moves replayGame through the playable entries in
 * turn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UniRx;

/// <summary>
/// アプリ全体で保持するデータ郡
/// </summary>
public class AcGameStatus : Singleton<AcGameStatus>
{
    /// <summary>
    /// Target size that Awake measures against the real screen to choose a render scale;
    /// SetResolution overwrites it with a quality-scaled size.
    /// </summary>
    [SerializeField]
    private int ScreenHeight = 960;
    [SerializeField]
    private int ScreenWidth = 640;
    [SerializeField]
    private string Version = "0.0.0";
    [SerializeField]
    public string HostName = "127.0.0.1";
    [SerializeField]
    public int GameServerPort = 10011;
    [SerializeField]
    public int WebSocketPort = 1443;
    /// <summary>
    /// Composite format string with two placeholders.
    /// </summary>
    [SerializeField]
    public string WebSocketAddress = "ws://{0}:{1}/Laputa";

    [SerializeField]
    public string WebViewUrl = "";
    [SerializeField]
    public int ServerRevision = 0;
    [SerializeField]
    public string Revision = "";

    /// <summary>
    /// Copied into NavMesh.avoidancePredictionTime during Awake.
    /// </summary>
    [SerializeField]
    private float NavAgentAvoidancePredictionTime = 0.5f;

    private EBattleMode m_battleMode = EBattleMode.Multi;
    private EMenuDestination m_menuDestination = EMenuDestination.Top;

    public string userSno;
    public int userId;
    public string userName;

    [System.NonSerialized]
    public structure.User user = null;
    [System.NonSerialized]
    public List<int> tutorials = new List<int>();
    /// <summary>
    /// Raw home custom-rule values, eleven entries created in Awake; edits here reach customRule
    /// only through ApplyCustomRule, and ResetHomeCustomRule zeroes them in place.
    /// </summary>
    [System.NonSerialized]
    public float[] customRuleValue = null;
    [System.NonSerialized]
    public CustomRule customRule = null;
    /// <summary>
    /// Same two-layer scheme as customRuleValue, applied by ApplyEventRule; compeRuleValue pairs
    /// with ApplyCompeRule in the same way.
    /// </summary>
    [System.NonSerialized]
    public float[] eventRuleValue = null;
    [System.NonSerialized]
    public CustomRule eventRule = null;
    [System.NonSerialized]
    public float[] compeRuleValue = null;
    [System.NonSerialized]
    public CustomRule compeRule = null;
    [System.NonSerialized]
    public RankBattleResult rankBattleResult = null;
    [System.NonSerialized]
    public SingleGame singleGame = null;
    [System.NonSerialized]
    public TrialGame trialGame = null;
    [System.NonSerialized]
    public TutorialGame tutorialGame = null;
    [System.NonSerialized]
    public ReplayGame replayGame = null;
    [System.NonSerialized]
    public List<structure.BattleReplayInfo> replayInfoList = new List<structure.BattleReplayInfo>();
    [System.NonSerialized]
    public BattleRoom battleRoom = null;
    public bool updateMainDeckHero = false;

    private bool m_isRequestRematch = false;

    [HideInInspector]
    public Tuple<int, int> boarIdChallengNo = null;	// 最後に挑戦したボードIDと挑戦インデックス ※再戦時に使用

    [System.NonSerialized]
    public common.CompetitionRoom compeRoom = null;

	//Unity上で設定した解像度を保持
	[HideInInspector]
	public int StartScreenHeight;
	[HideInInspector]
	public int StartScreenWidth;

	/// <summary>
	/// Ratio of the current render size to the screen size at startup, recomputed from the
	/// truncated pixel size whenever the resolution changes.
	/// </summary>
	[HideInInspector]
	public float HeightRate = 1.0f;
	[HideInInspector]
	public float WidthRate = 1.0f;

    /// <summary>
    /// Cache of Version split into integers, filled on the first GetVersion call.
    /// </summary>
    private List<int> versionInt = null;

    public AcGameStatus()
    {
    }

    public EBattleMode battleMode
    {
        get { return m_battleMode; }
        set { m_battleMode = value; }
    }

    public EMenuDestination menuDestination
    {
        get { return m_menuDestination; }
        set { m_menuDestination = value; }
    }

    /// <summary>
    /// リプレイ情報を追加
    /// </summary>
    public void AddReplayBattleInfo( List<structure.BattleReplayInfo> list )
    {
        // Appends without checking for duplicates, so callers use ClearReplayBattleInfo to start a
        // fresh list.
        replayInfoList.AddRange( list );
    }

    /// <summary>
    /// リプレイ情報を削除
    /// </summary>
    public void ClearReplayBattleInfo()
    {
        replayInfoList.Clear();
    }

    /// <summary>
    /// 指定したbattleIdをもとに、次のリプレイ情報に更新
    /// </summary>
    public bool UpdateNextBattleInfo( string aBattleId )
    {
        // チェック
        if ( string.IsNullOrEmpty( aBattleId ) ) { return false; }
        // On an empty id or an empty list, replayGame is left as it was and the method returns
        // false.
        if ( replayInfoList.Count <= 0 )        { return false; }

        // 再生できるリプレイ情報を検索
        var playRepInfoList = new List<structure.BattleReplayInfo>();
        // Skips entries that _canPlayReplay rejects, so the cycle below only visits playable
        // replays.
        for ( int i = 0; i < replayInfoList.Count; i++ ) {
            if ( _canPlayReplay(replayInfoList[i]) ) {
                playRepInfoList.Add(replayInfoList[i]);
            }
        }

        // チェック
        if ( playRepInfoList.Count <= 0 ) { return false; }

        // 次のリプレイ情報を選択
        int index = 0;
        // Example: with playable ids A, B, C and aBattleId C, index becomes (2+1)%3 = 0, so the
        // replay wraps back to A. If no id matches, index stays 0. If an id appears twice, the
        // last match wins.
        for ( int i = 0; i < playRepInfoList.Count; ++i ) {
            if ( playRepInfoList[i].battleId == aBattleId ) {
                index = ( i + 1 ) % playRepInfoList.Count;
            }
        }

        // リプレイ情報を更新
        Singleton<AcGameStatus>.Instance.replayGame = new AcGameStatus.ReplayGame( playRepInfoList[index] );
        return true;
    }

    /// <summary>
    /// 再生できるリプレイ情報か判定
    /// </summary>
    bool _canPlayReplay( structure.BattleReplayInfo info )
    {
        // バトルルール情報を取得
        if ( info.isCustom )
        {
            // Used when the master data has no BT_TIME_PARAM row.
            float defaultTime = 180.0f;
            var timeParam = AcMasterDataAll.GetById( "BT_TIME_PARAM" );
            if ( timeParam != null ) {
                defaultTime = timeParam.param2;
            }

            const int battleTimeIndex = 2; // ゲーム時間が設定されているインデックス番号
            // Only rule index 2 is checked. Example: with a default of 180, a value of 120 rejects
            // the replay, while 0 or 180 keeps it. Lists shorter than three entries always pass.
            if ( ( info.ruleValues.Count > battleTimeIndex ) &&
                ( info.ruleValues[battleTimeIndex] != 0 ) &&
                ( info.ruleValues[battleTimeIndex] != defaultTime ) )
            {
                return false; // ゲーム時間がルール通りではないので再生不可
            }
        }
        return true;
    }

    public static void SetServerAddress( string aAddress )
    {
        // Does nothing while IsValid is false.
        if ( !IsValid ) { return; }
        Singleton<AcGameStatus>.Instance.HostName = aAddress;
    }

    public string ServerAddress
    {
        get
        {
            string result = string.Empty;
            try
            {
                // Dns.GetHostAddresses blocks until resolution finishes. Only the first address is
                // returned, and no results or any exception yields an empty string.
                System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(HostName);
                if (addresses != null && 0 < addresses.Length)
                {
                    return addresses[0].ToString();
                }
            }
            catch (System.Exception)
            {
            }
            return result;
        }
    }

    public List<int> GetVersion() {
        // Parsed once and cached. int.Parse throws if any dot-separated part is not a plain
        // integer.
        if( versionInt == null ) {
            versionInt = new List<int>(3);
            Version.Split( '.' ).ForEachIdx( (v, i ) => {versionInt.Add(int.Parse(v));} );
        }
        return versionInt;
    }

    private bool _useHsp = false;
    public bool UseHsp{ get { return _useHsp; } set { _useHsp = value; } }

    //--------------------------------------------------
    // 継承メソッド
    //--------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // Runs on every instance, including a duplicate that stops at the next check.
        HostName = "game.example";
        Application.targetFrameRate = 30;

        // Only the live singleton goes on to measure the screen and build the rule sets.
        if ( Singleton<AcGameStatus>.Instance != this ) { return; }

		StartScreenHeight = Screen.height;
		StartScreenWidth = Screen.width;

		// Example: a 720x1280 screen with a 640x960 target gives a height rate of 960/1280 = 0.75
		// and a width rate of 640/720 ≈ 0.89. The smaller rate, 0.75, is used.
		float hTemp = HeightRate = (float)ScreenHeight / Screen.height;
		WidthRate = (float)ScreenWidth / Screen.width;

		if ( WidthRate < hTemp )
		{
			hTemp = WidthRate;
		}

		float ratio = hTemp;
		// Capped so the render size never goes above 75% of the native screen, even when the
		// target is larger than the screen.
		if ( ratio > 0.75f )
		{
			ratio = 0.75f;
		}

		int aWidth = (int)(Screen.width * ratio);
		int aHeight = (int)(Screen.height * ratio);

		// Rates are recomputed from the truncated ints. In the example above the resolution
		// becomes 540x960 and both rates become 0.75.
		WidthRate = (float)aWidth / Screen.width;
		HeightRate = (float)aHeight / Screen.height;

        Screen.SetResolution( aWidth, aHeight, true );
        NavMesh.avoidancePredictionTime = NavAgentAvoidancePredictionTime;
        Version = Application.version;

        m_isRequestRematch = false;

        // Eleven slots because CustomRule properties read indices 0 to 8 and 10.
        customRuleValue = new float[11];
        for ( int i = 0; i < 11; ++i ) { customRuleValue[i] = 0.0f; }
        customRule = new CustomRule( customRuleValue );

        eventRuleValue = new float[11];
        for ( int i = 0; i < 11; ++i ) { eventRuleValue[i] = 0.0f; }
        eventRule = new CustomRule( eventRuleValue );

        compeRuleValue = new float[11];
        for ( int i = 0; i < 11; ++i ) { compeRuleValue[i] = 0.0f; }
        compeRule = new CustomRule( compeRuleValue );
    }

    public void SetIsRequestRematch( bool aIsRequestRematch )
    {
        m_isRequestRematch = aIsRequestRematch;
    }

    public bool IsRequestRematch()
    {
        return m_isRequestRematch;
    }

    //オプション設定に合わせて画面の解像度を変更する
    public static void SetResolution()
    {
        if ( !IsValid ) { return; }
        // Lv5 and Lv4 map to 75% of the starting size, Lv3 and Lv2 to 50%, Lv1 to 25%, and any
        // other level to the full size.
        switch ((EQualityLevel)AcConfigParam.QualityLevel)
        {
            //描画負荷によって解像度を変更
            case EQualityLevel.Lv5:
            case EQualityLevel.Lv4:
                Singleton<AcGameStatus>.Instance.ScreenHeight = (int)(Singleton<AcGameStatus>.Instance.StartScreenHeight * 0.75f);
                Singleton<AcGameStatus>.Instance.ScreenWidth = (int)(Singleton<AcGameStatus>.Instance.StartScreenWidth * 0.75f);
                break;
            case EQualityLevel.Lv3:
            case EQualityLevel.Lv2:
                Singleton<AcGameStatus>.Instance.ScreenHeight = (int)(Singleton<AcGameStatus>.Instance.StartScreenHeight * 0.5f);
                Singleton<AcGameStatus>.Instance.ScreenWidth = (int)(Singleton<AcGameStatus>.Instance.StartScreenWidth * 0.5f);
                break;
            case EQualityLevel.Lv1:
                Singleton<AcGameStatus>.Instance.ScreenHeight = (int)(Singleton<AcGameStatus>.Instance.StartScreenHeight * 0.25f);
                Singleton<AcGameStatus>.Instance.ScreenWidth = (int)(Singleton<AcGameStatus>.Instance.StartScreenWidth * 0.25f);
                break;

            default:
                Singleton<AcGameStatus>.Instance.ScreenHeight = Singleton<AcGameStatus>.Instance.StartScreenHeight;
                Singleton<AcGameStatus>.Instance.ScreenWidth = Singleton<AcGameStatus>.Instance.StartScreenWidth;
                break;
        }

        // Example: from 1080x1920 at Lv2 the rates are 0.5, giving 540x960. The default case gives
        // rates of 1.0, which the cap below lowers to 0.75, the same 810x1440 that Lv4 and Lv5
        // produce.
        float hTemp = Singleton<AcGameStatus>.Instance.HeightRate = (float)Singleton<AcGameStatus>.Instance.ScreenHeight / Singleton<AcGameStatus>.Instance.StartScreenHeight;
        Singleton<AcGameStatus>.Instance.WidthRate = (float)Singleton<AcGameStatus>.Instance.ScreenWidth / Singleton<AcGameStatus>.Instance.StartScreenWidth;

        if (Singleton<AcGameStatus>.Instance.WidthRate < hTemp)
        {
            hTemp = Singleton<AcGameStatus>.Instance.WidthRate;
        }

        float ratio = hTemp;
        if (ratio > 0.75f) {
            ratio = 0.75f;
        }

        int aWidth = (int)(Singleton<AcGameStatus>.Instance.StartScreenWidth * ratio);
        int aHeight = (int)(Singleton<AcGameStatus>.Instance.StartScreenHeight * ratio);

        Singleton<AcGameStatus>.Instance.WidthRate = (float)aWidth / Singleton<AcGameStatus>.Instance.StartScreenWidth;
        Singleton<AcGameStatus>.Instance.HeightRate = (float)aHeight / Singleton<AcGameStatus>.Instance.StartScreenHeight;

        Screen.SetResolution( aWidth, aHeight, true );
    }

	//指定の解像度へ変更する
	public static void ChangeResolution( int aWidth, int aHeight )
	{
        // Unlike SetResolution, this applies the given size directly, without the 0.75 cap or an
        // IsValid check.
        Singleton<AcGameStatus>.Instance.ScreenHeight = aHeight;
        Singleton<AcGameStatus>.Instance.ScreenWidth = aWidth;

		Singleton<AcGameStatus>.Instance.HeightRate = (float)aHeight / Singleton<AcGameStatus>.Instance.StartScreenHeight;
		Singleton<AcGameStatus>.Instance.WidthRate = (float)aWidth / Singleton<AcGameStatus>.Instance.StartScreenWidth;

        Screen.SetResolution( Singleton<AcGameStatus>.Instance.ScreenWidth , Singleton<AcGameStatus>.Instance.ScreenHeight , true );
	}

	public static void ChangeResolution( float ratio )
	{
        // Example: ratio 0.5 with a 1080x1920 start gives 540x960, truncated toward zero.
        ChangeResolution( (int)( Singleton<AcGameStatus>.Instance.StartScreenWidth * ratio ) ,  (int)( Singleton<AcGameStatus>.Instance.StartScreenHeight * ratio ) );
	}

    public static void ApplyCustomRule()
    {
        if ( !IsValid ) { return; }
        // Copies the current raw values into the wrapper. Later edits to the array are not seen
        // until this runs again.
        Singleton<AcGameStatus>.Instance.customRule.Set( Singleton<AcGameStatus>.Instance.customRuleValue );
    }

    public static void ApplyEventRule()
    {
        if ( !IsValid ) { return; }
        Singleton<AcGameStatus>.Instance.eventRule.Set( Singleton<AcGameStatus>.Instance.eventRuleValue );
    }

    public static void ApplyCompeRule()
    {
        if ( !IsValid ) { return; }
        Singleton<AcGameStatus>.Instance.compeRule.Set( Singleton<AcGameStatus>.Instance.compeRuleValue );
    }

    public static void ResetBattleCustomRule()
    {
        if ( !IsValid ) { return; }
        // Zeroes only the three CustomRule wrappers; the raw arrays keep their values until a
        // ResetHome or ResetCompe method runs.
        Singleton<AcGameStatus>.Instance.customRule.Reset();
        Singleton<AcGameStatus>.Instance.eventRule.Reset();
        Singleton<AcGameStatus>.Instance.compeRule.Reset();
    }

    public static void ResetHomeCustomRule()
    {
        if ( !IsValid ) { return; }
		// Zeroes the raw array in place, so the CustomRule object keeps its own values until
		// ApplyCustomRule runs.
		float[] array = Singleton<AcGameStatus>.Instance.customRuleValue;
		if(array != null)
		{
			// 0クリア
			int count = array.Length;
			for ( int i = 0; i < count; ++i ) { array[i] = 0.0f; }
		}
    }

    public static void ResetHomeEventRule()
    {
        if ( !IsValid ) { return; }
        {
            // Same in-place zeroing as ResetHomeCustomRule, without its null check on the array.
            int count = Singleton<AcGameStatus>.Instance.eventRuleValue.Length;
            for ( int i = 0; i < count; ++i ) { Singleton<AcGameStatus>.Instance.eventRuleValue[i] = 0.0f; }
        }
    }

    public static void ResetCompeEventRule()
    {
        if ( !IsValid ) { return; }
        {
            int count = Singleton<AcGameStatus>.Instance.compeRuleValue.Length;
            for ( int i = 0; i < count; ++i ) { Singleton<AcGameStatus>.Instance.compeRuleValue[i] = 0.0f; }
        }
    }

    public static void ResetBattleMode()
    {
        if ( !IsValid ) { return; }
        // Only clears replayGame; battleMode keeps its value.
        Singleton<AcGameStatus>.Instance.replayGame = null;
    }

    //--------------------------------------------------
    // 内部クラス
    //--------------------------------------------------

    public class CustomRule
    {
        /// <summary>
        /// One entry per rule slot. Set fills these, so the wrapper holds copies rather than a view
        /// of the float array.
        /// </summary>
        private AcPairFloatString[] _value;

        public CustomRule( float[] _v )
        {
            Set( _v );
        }

        // プロパティ

        public int cardLevelMin
        {
            // The int properties truncate the stored float toward zero.
            get { return (int)_value[0].Value; }
            set { _value[0].Value = value; }
        }

        public int cardLevelMax
        {
            get { return (int)_value[1].Value; }
            set { _value[1].Value = value; }
        }

        public int battleTime
        {
            get { return (int)_value[2].Value; }
            set { _value[2].Value = value; }
        }

        public float gameSpeed
        {
            get { return _value[3].Value; }
            set { _value[3].Value = value; }
        }

        public float attributeDamage
        {
            get { return _value[4].Value; }
            set { _value[4].Value = value; }
        }

        public float heroSkillPower
        {
            get { return _value[5].Value; }
            set { _value[5].Value = value; }
        }

        public float heroAttack
        {
            get { return _value[6].Value; }
            set { _value[6].Value = value; }
        }

        public float heroDefence
        {
            get { return _value[7].Value; }
            set { _value[7].Value = value; }
        }

        public float heroLife
        {
            get { return _value[8].Value; }
            set { _value[8].Value = value; }
        }

        public bool isInvalidMedalEffect
        {
            get
            {
                // True for any nonzero value in slot 10. Slot 9 has no property here.
                return !( _value[10].Value == 0.0f );
            }
        }

        // メソッド

        public void Set( float[] _v )
        {
            // A new array is built on the first call or whenever the length changes. After that
            // the two lengths match, so the copy loop stays in range.
            if ( ( _value == null ) || ( _value.Length != _v.Length ) )
            {
                // 初回のみvalueをインスタンス化する
                _value = new AcPairFloatString[_v.Length];
                // All entries built in one call share one random id.
                int InstanceId = new System.Random().Next();
                for ( int i = 0; i < _value.Length; ++i ) { _value[i] = new AcPairFloatString( InstanceId, 0.0f ); }
            }

            // 配列の中身だけを上書きする
            for ( int i = 0; i < _value.Length; ++i ) { _value[i].Value = _v[i]; }
        }

        public void Reset()
        {
            // Keeps the array and its length; only the values go to zero.
            for ( int i = 0; i < _value.Length; ++i ) { _value[i].Value = 0.0f; }
        }
    }

    public class BattleRoom
    {
        /// <summary>
        /// The constructor stores the given lists by reference.
        /// </summary>
        public string battleId;
        public int stageId;
        public int bgmId;
        public int hostId;
        public List<structure.Player> team1;
        public List<structure.Player> team2;
        public List<structure.Profile> audiences;
        public common.BattleType battleType;
        public int eventId;

        public BattleRoom( string battleId, int stageId, int bgmId, int hostId, List<structure.Player> team1, List<structure.Player> team2, List<structure.Profile> audiences, common.BattleType battleType, int eventId)
        {
            this.battleId = battleId;
            this.stageId = stageId;
            this.bgmId = bgmId;
            this.hostId = hostId;
            this.team1 = team1;
            this.team2 = team2;
            this.audiences = audiences;
            this.battleType = battleType;
            this.eventId = eventId;
        }
    }

    public class RankBattleResult
    {
        public bool isMostRankUp;
        public bool isMostSeasonRankUp;
        public bool isRankUp;
        public bool isRankDown;
        public RankBattleResult( bool isMostRankUp, bool isMostSeasonRankUp, bool isRankUp, bool isRankDown )
        {
            this.isMostRankUp = isMostRankUp;
            this.isMostSeasonRankUp = isMostSeasonRankUp;
            this.isRankUp = isRankUp;
            this.isRankDown = isRankDown;
        }
    }

    public class SingleGame
    {
        public int heroId;
        public int costumeId;
        public int challengNo;
        public structure.BattleDeckInfo deckInfo;
        public IList<structure.FriendDeckInfo> friendList;

        public SingleGame( int heroId, int costumeId, int challengNo, structure.BattleDeckInfo deckInfo, IList<structure.FriendDeckInfo> friendList )
        {
            this.heroId = heroId;
            this.costumeId = costumeId;
            this.challengNo = challengNo;
            this.deckInfo = deckInfo;
            this.friendList = friendList;
        }
    }

    public class TrialGame
    {
        public int heroId;
        public int costumeId;
        public structure.BattleDeckInfo deckInfo;
        /// <summary>
        /// Not set by the constructor, so callers assign it afterwards; tutorialId in TutorialGame
        /// works the same way.
        /// </summary>
        public string sourceSceneName;

        public TrialGame( int heroId, int costumeId, structure.BattleDeckInfo deckInfo )
        {
            this.heroId = heroId;
            this.costumeId = costumeId;
            this.deckInfo = deckInfo;
        }
    }

    public class TutorialGame
    {
        public int heroId;
        public int costumeId;
        public structure.BattleDeckInfo deckInfo;
        public string sourceSceneName;

        public int tutorialId;

        public TutorialGame( int heroId, int costumeId, structure.BattleDeckInfo deckInfo )
        {
            this.heroId = heroId;
            this.costumeId = costumeId;
            this.deckInfo = deckInfo;
        }
    }

    public class ReplayGame
    {
        public structure.BattleReplayInfo replayInfo;

        public ReplayGame( structure.BattleReplayInfo replayInfo )
        {
            this.replayInfo = replayInfo;
        }
    }

    //--------------------------------------------------
    // 列挙型
    //--------------------------------------------------

    public enum EBattleMode
    {
        /// <summary>
        /// Numbering starts at 1, so a default or zero value is not one of the named modes.
        /// </summary>
        Single = 1,
        Multi,
        Trial,
        Replay,
        Tutorial,
        Spectate
    }

    public enum EMenuDestination
    {
        Top = 0,
        Challenge
    }
}
