/*
 * Drives a guild's timeline tab. ReloadTweet loads master data, checks that the user belongs to
 * the requested guild, picks the joined guild or else the main guild, and refreshes that guild's
 * info if needed. It then fills the header (icon, name, online count, notice) and fetches tweet
 * pages through _reqGetTweet. The same scroll-to-bottom paging and lastUpdate sentinel as the
 * general timeline are used. m_targetGuildId is shared state: requests, the tweet window and saved
 * check times all use it. _reloadTimeLineView resets it to 0 and hands control back to the
 * TimeLineView whenever no guild can be shown or a request fails.
 */
using Network.WebSocket;
using System;
using System.Linq;
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Main.Community;
using Main.CacheData;
using Main.Community.UserGuild;

namespace Main.Sns.Follow
{
    //タイムライン画面
    public class GuildTimeLinePanel : MonoBehaviour, IEndDragHandler, SNSPanelView
    {
        #region UIコンポーネント
        // 家
        [SerializeField]
        private TimeLineView m_timeLineView;

        // 直接ギルドTLに関係するUI
        [SerializeField]
        private GameObject m_goGuildInfoRoot;           // 通常であれば本パネルは非表示
        /// <summary>
        /// Hidden at the start of each reload and shown again only once a target guild is resolved.
        /// </summary>
        [SerializeField]
        private GameObject m_goVariableMenu;            // 変動するTLメニューあり
        /// <summary>
        /// Set from the guild's iconId in _setGuildInfo.
        /// </summary>
        [SerializeField]
        private GuildIconComponent m_guildIcon;         // ギルドアイコン
        /// <summary>
        /// Filled from Guild.Name() in _setGuildInfo.
        /// </summary>
        [SerializeField]
        private Text m_txtGuildName;                    // ギルド名
        /// <summary>
        /// Filled by _setGuildDetail, with the local user always counted as online.
        /// </summary>
        [SerializeField]
        private Text m_txtOnlineMember;                 // 現在のオンラインメンバー
        /// <summary>
        /// Filled from MemberNum() in _setGuildDetail.
        /// </summary>
        [SerializeField]
        private Text m_txtMemberLimit;                  // 最大メンバー
        /// <summary>
        /// Visible only outside TimeLineViewMode. Its click handler is added only once guild
        /// details are available.
        /// </summary>
        [SerializeField]
        private Button m_btnGuildInfo;                  // ギルド情報ボタン
        // メインギルドはメッセージの下部
        [SerializeField]
        private GameObject m_goMainTag;                 // メインギルドですタグ
        /// <summary>
        /// Filled from Notice() and then scrolled by m_flowingNotice.
        /// </summary>
        [SerializeField]
        private Text m_txtNotice;                       // お知らせ文言
        [SerializeField]
        private FlowingTxt m_flowingNotice;             // お知らせ流れ開始

        // ギルドに未加入
        [SerializeField]
        private GameObject m_goNotJoin;
        /// <summary>
        /// Serialized for the not-joined state; in the shown code m_goNotJoin is only hidden.
        /// </summary>
        [SerializeField]
        private Text m_txtNotJoin;

        // ギルドTL上のお知らせ
        [SerializeField]
        private GameObject m_goNoTweet;                 // ギルドTLにツイートがない
        /// <summary>
        /// Set from master text when a fetch leaves the list empty.
        /// </summary>
        [SerializeField]
        private Text m_txtNoTweet;

        // タイムラインリスト（共通のものを中継利用）
        [SerializeField]
        private SNSPullToRefresh m_pullToRefresh;
        /// <summary>
        /// Shared list widget, reused here for guild tweets.
        /// </summary>
        [SerializeField]
        private FollowList m_followList;

        // 検索ボタン
        [SerializeField]
        private Button m_btnSearch;

        // 分類表示TAG
        [SerializeField]
        private Dropdown m_Dorpdown;

        // ツイート
        [SerializeField]
        private Button m_TweetButton;
        #endregion

        #region Preivate
        /// <summary>
        /// DateTime.MinValue means nothing is loaded; set to server time after each successful
        /// fetch.
        /// </summary>
        private DateTime m_lastUpdate = DateTime.MinValue;
        /// <summary>
        /// Raised by OnEndDrag and exposed by OnEndDragForRefresh for subscribers to drag ends.
        /// </summary>
        private UnityEvent m_onEndDragForRefresh = new UnityEvent();
        /// <summary>
        /// Guild whose timeline is shown. It may change during ReloadTweet to the main guild, and 0
        /// means none.
        /// </summary>
        private int m_targetGuildId;
        /// <summary>
        /// Declared but not read or written in the shown code.
        /// </summary>
        private List<UniRx.Tuple<int, int, string>> m_filterInfoList;
        #endregion
        #region GUILD_TIME_LINE
        /// <summary>
        /// Blocks further page requests while a past-tweet page is loading. On error it is cleared
        /// only after the error dialog closes.
        /// </summary>
        private bool m_isRequestingPastTweet = false;
        /// <summary>
        /// Set once the server has no older guild tweets; cleared by any request with offset 0.
        /// </summary>
        private bool m_isNoTweetOfPast = false;
        #endregion

        #region Handler

        /// <summary>
        /// Forwards drag end to m_onEndDragForRefresh subscribers.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            this.m_onEndDragForRefresh.Invoke();
        }
        #endregion

        #region Method
        public ScrollRect GetScrollRect() { return m_followList.ScrollRect; }
        public DateTime LastUpdate() { return this.m_lastUpdate; }
        public UnityEvent OnEndDragForRefresh() { return this.m_onEndDragForRefresh; }
        /// <summary>
        /// Resetting m_lastUpdate forces the next SetVisible(false) to fetch again.
        /// </summary>
        public void ClearItems() {
            m_followList.DataSource.Clear();
            m_lastUpdate = DateTime.MinValue;
        }

        /// <summary>
        /// aGuildId is stored before the reload check, so even a skipped reload changes the guild
        /// that later tweets and requests use.
        /// </summary>
        public UniRx.IObservable<Unit> ReloadTweet( int aGuildId, bool aReload )
        {
            m_targetGuildId = aGuildId;

            // 更新ボタンが押されたら
            if ( aReload || this.m_lastUpdate == DateTime.MinValue ) {
                // targetGuild is captured and shared across the SelectMany stages below, so the
                // second stage sees the guild chosen, and possibly refetched, in the first.
                return Observable.Create<Unit>(obs => {
                    m_goVariableMenu.SetActive(false);
                    structure.Guild targetGuild = null;
                    Observable.WhenAll(
                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                        ObservableMasterData.Load<AcMasterDataReward>(),
                        ObservableMasterData.Load<AcMasterDataCard>(),
                        ObservableMasterData.Load<AcMasterDataHero>(),
                        ObservableMasterData.Load<AcMasterDataExItemTweetTag>(),
                        ObservableMasterData.Load<AcMasterDataNgword>())
                    .SelectMany(_=>
                    {
                        // The user's guild list must contain the requested id; otherwise the error
                        // path runs, which completes and resets the view.
                        if (!ObservableUserData.User.guildList.Any(x => x.guildId == m_targetGuildId)) {
                            return Observable.Throw<Unit>(new Exception("not joined target guild"));
                        }

                        // Only a joined membership counts. Any other join status falls back to
                        // the main guild, and with no main guild targetGuild stays null.
                        targetGuild = ObservableUserData.User.guildList.FirstOrDefault(x => x.guildId == m_targetGuildId && x.joinStatus == structure.Guild.JoinStatus.JOINED);

                        // The fallback can still leave targetGuild null when no main guild exists.
                        if (targetGuild == null) {
                            // 加入済みでない場合はメインギルドのタイムラインを表示する
                            targetGuild = ObservableUserData.User.guildList.FirstOrDefault(x => x.isMainGuild);
                        }

                        // Replaces targetGuild with freshly fetched info when the cached entry
                        // needs a reload.
                        if (ObservableUserData.IsNeedToReloadGuildInfo(targetGuild)) {
                            return ObservableUserData.GetGuildInfo(targetGuild)
                                .SelectMany(aGuild => {
                                    targetGuild = aGuild;
                                    return Observable.Return(Unit.Default); });
                        } else {
                            return Observable.Return(Unit.Default);
                        }
                    })
                    .SelectMany(_=>
                    {
                        // With no guild to show, the view is reset and the observable completes
                        // without a request.
                        if (targetGuild == null) {
                            _reloadTimeLineView();
                            return Observable.Return(Unit.Default);
                        } else {
                            m_goGuildInfoRoot.SetActive(true);
                            m_goVariableMenu.SetActive(true);
                            m_pullToRefresh.enabled = true;
                            m_TweetButton.interactable = true;
                            m_goNotJoin.SetActive(false);
                            m_btnSearch.gameObject.SetActive(false);             // 特定ギルドではないため表示しない
                            _setGuildInfo(targetGuild);
                            // The id is overwritten with the resolved guild, which can be the main
                            // guild rather than aGuildId.
                            m_targetGuildId = targetGuild.guildId;
                            return _reqGetTweet(m_targetGuildId, 0);
                        }
                    })
                    .Subscribe( _ => {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }, e => {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                        _reloadTimeLineView();
                    });
                    return Disposable.Empty;
                });
            }

            // それ以外は処理をしない
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Reuses the stored guild id; the caller cannot choose a guild here.
        /// </summary>
        public void SetVisible(bool reload) {
            this.ReloadTweet(m_targetGuildId, reload).Subscribe();
        }

        /// <summary>
        /// Ignored until the first page has loaded. Otherwise the tweet is appended and the
        /// per-guild last-check time is saved.
        /// </summary>
        public void AddNewTweet(structure.GuildTweetInfo tweet, bool isReply) {
            // 最終日時がセットされていない場合は新規ツイート取得待ち
            if (m_lastUpdate == DateTime.MinValue) { return; }

            // ツイートなしのお知らせを隠す
            if (m_goNoTweet.activeSelf) { m_goNoTweet.SetActive(false); }

            m_followList.AddNewTweet(tweet, isReply);

            // 最終チェック日時を保存する
            int timeNow = ServerDateTime.Now().ToUnixTime();
            AcSave.SaveHomeLastCheckDateGuildTimeLine(m_targetGuildId, timeNow);
        }

        // popで戻って来た時：加入・脱退・加入申請結果
        public void BeforeDisplay() {
            // Hides the info button; _setGuildInfo shows it again when it next runs.
            m_btnGuildInfo.gameObject.SetActive(false);
        }

        // pushで次へ行く時に処理：最新ギルド情報（加入結果含む）取得 ※ギルドTLを通常通り再読み込みするとどんどんPushされて挙動が重くなるため
        public void BeforeDisplayOnBack() {
            // Uses the cached guild list without a server reload; if the guild is no longer
            // listed, _setGuildInfo returns and the header is left unchanged.
            structure.Guild targetGuild = ObservableUserData.User.guildList.FirstOrDefault(x => x.guildId == m_targetGuildId);
            _setGuildInfo(targetGuild);
        }
        #endregion

        #region GUILD_TIME_LINE
        /// <summary>
        /// Guild header, not-joined, no-tweet and search views start hidden until a reload decides
        /// what to show.
        /// </summary>
        void Awake() {
            m_goGuildInfoRoot.SetActive(false);
            m_goNotJoin.SetActive(false);
            m_goNoTweet.SetActive(false);
            m_btnSearch.gameObject.SetActive(false);             // 特定ギルドではないため表示しない
        }

        void Start() {
            m_btnSearch.OnClickAsObservable().Subscribe(_ => {
                // Opens guild search with argument true.
                Singleton<GuildMenuManager>.Instance.ShowSearch(true);
            });

            m_TweetButton.OnClickAsObservable().Subscribe(_=> {
                Singleton<Windows.WindowsManager>.Instance.Get<Windows.TweetInput>().PrentTweetId = 0;
                // The current guild id is handed to the input window before it opens. If the
                // callback reports failure, the guild timeline is reset.
                Singleton<Windows.WindowsManager>.Instance.Get<Windows.TweetInput>().GuildId = m_targetGuildId;
                Singleton<Windows.WindowsManager>.Instance.Show<Windows.TweetInput, ETimeLineType, bool>(ETimeLineType.Guild, 
                    (bool aIsSuccess) => {
                    if ( aIsSuccess == false) {
                        _reloadTimeLineView();
                    }
                });
            });

            if (this.m_followList.ScrollRect != null) {
                this.m_followList.ScrollRect.onValueChanged.AddListener(x =>
                {
                    //過去ツイ取得中だったら何もしない
                    if (this.m_isRequestingPastTweet || this.m_isNoTweetOfPast) { return; }

                    var scroll_pos = this.m_followList.ScrollRect.verticalNormalizedPosition;
                    // Paging starts when the list is non-empty and scrolled to the bottom
                    // (normalized position 0).
                    if (this.m_followList.DataSource.Count > 0 && scroll_pos <= 0) {
                        var last = this.m_followList.DataSource.LastOrDefault();
                        if (last != null) {
                            // Offset is the last item's tweetId, which for guild items is the
                            // tweet's seq.
                            this.m_isRequestingPastTweet = true;
                            //過去ツイ追加処理
                            this._reqGetTweet(m_targetGuildId, last.tweetId).Subscribe(_ =>
                            {
                                this.m_isRequestingPastTweet = false;
                            });
                        }
                    }
                });
            }
        }

        /// <summary>
        /// A null guild leaves the header unchanged.
        /// </summary>
        private void _setGuildInfo(structure.Guild aTargetGuild)
        {
            if (aTargetGuild == null) {
                return;
            }

            // アイコン・ギルド名
            m_guildIcon.SetData(new GuildIconItem(aTargetGuild.iconId,false,null));
            m_txtGuildName.text = aTargetGuild.Name();

            // 最新ギルド加入状況の取得に伴う各ボタン表示非表示
            m_btnGuildInfo.onClick.RemoveAllListeners();
            // Old click handlers are removed first, so until details arrive the button shows with
            // no action.
            m_btnGuildInfo.gameObject.SetActive(!Singleton<MainControl>.Instance.Args().TimeLineViewMode);

            // ギルド情報取得とリフレッシュ
            if (aTargetGuild.IsSetInfo()) {
                _setGuildDetail(aTargetGuild);
            } else {
                ObservableUserData.GetGuildInfo(aTargetGuild)
                .Subscribe(aGuildId =>
                {
                    _setGuildDetail(aGuildId);
                }, e => {
                    _reloadTimeLineView();
                });
            }
        }

        private void _setGuildDetail(structure.Guild aTargetGuild)
        {
            // オンライン人数
            var online = aTargetGuild.members.Count(x => x.userId != ObservableUserData.User.userId && x.IsOnline()) + 1;  // 自分を加算
            m_txtOnlineMember.text = online.ToString();

            // 最大メンバー
            m_txtMemberLimit.text = aTargetGuild.MemberNum().ToString();

            // ギルド情報ボタン：送り先はLv1
            m_btnGuildInfo.onClick.RemoveAllListeners();
            // The handler is replaced each time, so a click opens the last guild set here.
            m_btnGuildInfo.onClick.AddListener(() =>
            {
                Singleton<GuildMenuManager>.Instance.ShowTop(true, aTargetGuild, null);
            });

            // メインギルドタグ・ギルドお知らせ
            m_goMainTag.SetActive(aTargetGuild.isMainGuild);
            m_txtNotice.text = aTargetGuild.Notice();
            // The notice text is set before Play so the scroll uses the new text.
            m_flowingNotice.Play();
        }

        /// <summary>
        /// A guild id of 0 or less emits at once without a request; this covers the state after
        /// _reloadTimeLineView.
        /// </summary>
        private UniRx.IObservable<Unit> _reqGetTweet(int aGuildId, long aOffset)
        {
            if (aGuildId <= 0) {
                return Observable.Return(Unit.Default);
            }

            return Observable.Create<Unit>(obs => {
                // Offset 0 or below is a fresh load and re-enables paging.
                bool isFirstRequest = aOffset <= 0;

                if (isFirstRequest) { this.m_isNoTweetOfPast = false; }

                message.ReqGetGuildTweet param = new message.ReqGetGuildTweet();
                param.guildId = aGuildId;
                param.offsetId = aOffset;

                ObservableSocket.Request(param)
                .Subscribe( r =>
                {
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                    m_followList.LoadPanelData(r.tweetInfo, r.arenaRoom, r.customRoom, isFirstRequest);
                    m_lastUpdate = ServerDateTime.Now();

                    // Uses the same HOME_TIMELINE_PARAM limits as the general timeline: fewer than
                    // param1 tweets in a page, or param2 items in the list, ends paging.
                    var guild_tl_param = AcMasterDataAll.GetById("HOME_TIMELINE_PARAM");
                    if (r.tweetInfo.Count < guild_tl_param.param1 ||
                        m_followList.DataSource.Count >= guild_tl_param.param2)
                    {
                        this.m_isNoTweetOfPast = true;
                    }

                    // 最終チェック日時を保存する
                    int timeNow = ServerDateTime.Now().ToUnixTime();
                    // The check time is stored per guild id, unlike the single value used by the
                    // general timeline.
                    AcSave.SaveHomeLastCheckDateGuildTimeLine(m_targetGuildId, timeNow);

                    // タブのインジケータ更新
                    m_timeLineView.UpdateGuildTab(m_targetGuildId, r);

                    // リストに何もない場合は、その旨をお知らせする
                    if (m_followList.DataSource.Count == 0) {
                        m_goNoTweet.SetActive(true); // ギルドTLにツイートがないと通知
                        m_txtNoTweet.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1271533162);
                    } else {
                        m_goNoTweet.SetActive(false); // ギルドTLにツイートがないと通知

                        //初回取得ならScrollToTopボタンのアニメーション開始
                        if (isFirstRequest) {
                            var btn_scl_to_top = GetComponentInChildren<BtnScrollToTop>();
                            if (btn_scl_to_top != null) {
                                btn_scl_to_top.StartScrollToTop();
                            }
                        }
                    }
                    return;
                }, e => {
                    // On error the list is loaded with empty data as a first load. The observable
                    // completes only once the user closes the dialog, and the view is then reset.
                    m_followList.LoadPanelData(new List<structure.GuildTweetInfo>(), new List<structure.RoomInfo>(), new List<structure.RoomInfo>(), true);
                    Singleton<MainControl>.Instance.ShowInfomationDialog(e,() =>
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                        _reloadTimeLineView();
                    });
                    return;
                });

                return Disposable.Empty;
            });
        }

        private void _reloadTimeLineView()
        {
            // Clearing the id makes later _reqGetTweet calls return without a request until a new
            // guild is set.
            m_targetGuildId = 0;
            m_timeLineView.ReadyGuildTimeLine(null);
            m_timeLineView.ShowNoStack(Singleton<MainControl>.Instance.Args().TimeLineViewMode);
        }
        #endregion
    }
}
