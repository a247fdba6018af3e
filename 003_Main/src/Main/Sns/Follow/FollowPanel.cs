/*
 * Drives the general timeline tab. It loads master data and follow data, fetches tweet pages over
 * the socket, fills the shared follow list, and shows a recommendation list while that list is
 * empty. ReloadTweet (via SetVisible) does the first load and rebuilds the hashtag filter
 * dropdown. Scrolling to the bottom and changing the filter both go through _reqGetTweet, passing
 * the last item's tweetId or 0 as the offset. lastUpdate at DateTime.MinValue means "not loaded
 * yet": it gates reloads and makes AddNewTweet ignore pushed tweets until the first page has
 * arrived.
 */
using Network.WebSocket;
using System;
using System.Linq;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Main.Community;
using Main.CacheData;

namespace Main.Sns.Follow
{
    //タイムライン画面
    public class FollowPanel : MonoBehaviour, IEndDragHandler, SNSPanelView
    {
        [SerializeField]
        private TimeLineView m_timeLineView;

        [SerializeField]
        private FollowList followList;
        [SerializeField]
        private RecommendList recommendList;

        /// <summary>
        /// First dropdown option; unless a tag has this same ViewText, choosing it finds no tag and
        /// sets LastFilterId to 0.
        /// </summary>
        private static readonly string DEFAULT_FILTER = "ー";
        [SerializeField]
        private Dropdown m_Dorpdown;
        [SerializeField]
        private Button m_TweetButton;

        /// <summary>
        /// DateTime.MinValue is the "nothing loaded" sentinel checked by ReloadTweet and
        /// AddNewTweet; it is set to the server time after each successful fetch.
        /// </summary>
        private DateTime lastUpdate = DateTime.MinValue;

        /// <summary>
        /// Raised by OnEndDrag and exposed through OnEndDragForRefresh so another component can
        /// subscribe to drag ends.
        /// </summary>
        private UnityEvent onEndDragForRefresh = new UnityEvent();

        /// <summary>
        /// Hashtag id from the last dropdown choice, 0 for none; it is sent as the filter on first
        /// loads, filter changes and past-tweet paging alike.
        /// </summary>
        public int LastFilterId { get; private set; }

        /// <summary>
        /// True while a past-tweet page is in flight, so further scroll events during that request
        /// send nothing.
        /// </summary>
        private bool m_isRequestingPastTweet = false;
        /// <summary>
        /// Set when a response shows there is nothing older to fetch; only a request with offset 0
        /// clears it again.
        /// </summary>
        private bool m_isNoTweetOfPast = false;

        void Awake() {
            // Hidden until a load finds the list empty.
            recommendList.gameObject.SetActive(false);
        }

        void Start() {
            // PrentTweetId is set to 0 before Show, so the input window gets no parent tweet and
            // posts to the general timeline.
            m_TweetButton.OnClickAsObservable().Subscribe(_=> {
                Singleton<Windows.WindowsManager>.Instance.Get<Windows.TweetInput>().PrentTweetId = 0;
                Singleton<Windows.WindowsManager>.Instance.Show<Windows.TweetInput, ETimeLineType>(ETimeLineType.General);
            });
            if (this.followList.ScrollRect != null) {
                this.followList.ScrollRect.onValueChanged.AddListener(x => {
                    //過去ツイ取得中だったら何もしない
                    if (this.m_isRequestingPastTweet || this.m_isNoTweetOfPast) { return; }

                    // In a Unity ScrollRect, 0 is the bottom; any value at or below it counts as
                    // reaching the end of the list.
                    var scroll_pos = this.followList.ScrollRect.verticalNormalizedPosition;
                    if (this.followList.DataSource.Count > 0 && scroll_pos <= 0) {
                        var last = this.followList.DataSource.LastOrDefault();
                        if (last != null) {
                            // The last item's tweetId becomes the offset for the next page. The
                            // flag is raised before the request so the many onValueChanged calls
                            // fired while resting at the bottom do not send duplicates.
                            this.m_isRequestingPastTweet = true;
                            //過去ツイ追加処理
                            this._reqGetTweet(LastFilterId,last.tweetId).Subscribe(_ =>
                            {
                                // _reqGetTweet emits on both success and error, so the flag is
                                // cleared either way.
                                this.m_isRequestingPastTweet = false;
                            });
                        }
                    }
                });
            }
        }

        #region Handler

        public void OnEndDrag(PointerEventData eventData)
        {
            this.onEndDragForRefresh.Invoke();
        }

        #endregion

        public UnityEvent OnEndDragForRefresh() { return this.onEndDragForRefresh; }
        public ScrollRect GetScrollRect() { return this.followList.ScrollRect; }
        public DateTime LastUpdate() { return this.lastUpdate; }
        /// <summary>
        /// Resetting lastUpdate makes the next SetVisible(false) fetch again instead of skipping.
        /// </summary>
        public void ClearItems() {
            this.followList.DataSource.Clear();
            this.lastUpdate = DateTime.MinValue;
        }

        public UniRx.IObservable<Unit> ReloadTweet(bool reload)
        {
            // 更新ボタンが押されたら
            if (reload || this.lastUpdate == DateTime.MinValue) {
                // The first tweet page is requested only after every master table and both follow
                // queries have finished, because the dropdown and list need them.
                return Observable.Create<Unit>(obs => {
                    Observable.WhenAll(
                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                        ObservableMasterData.Load<AcMasterDataReward>(),
                        ObservableMasterData.Load<AcMasterDataCard>(),
                        ObservableMasterData.Load<AcMasterDataHero>(),
                        ObservableMasterData.Load<AcMasterDataExItemTweetTag>(),
                        ObservableMasterData.Load<AcMasterDataNgword>(),
                        ObservableUserData.GetFollow(300),
                        ObservableUserData.GetFollowerId(true)
                    )
                    .SelectMany(_ => _reqGetTweet(LastFilterId, 0))
                    .Subscribe(_ => {
                        // The dropdown is rebuilt on every reload from the filter tag records,
                        // with DEFAULT_FILTER put in front, so option index n maps to tags[n-1].
                        // For example, with tags A and B, index 2 selects B.
                        var tags = Singleton<AcMasterDataExItemTweetTag>.Instance.GetFilterRecords();
                        var options = tags.Select(i => i.ViewText).ToList();
                        options.Insert(0, DEFAULT_FILTER);
                        m_Dorpdown.ClearOptions();
                        m_Dorpdown.AddOptions(options);
                        // Clears the handler added by the previous reload, so each change runs
                        // only one request.
                        m_Dorpdown.onValueChanged.RemoveAllListeners();
                        m_Dorpdown.onValueChanged.AsObservable().Subscribe(index => {
                            if(0 <= index && index < options.Count ) {
                                var option = options[index];
                                // The tag is matched by its ViewText, so if two tags share a text,
                                // the first one's id is used.
                                var tag = tags.FirstOrDefault(t => option.Equals(t.ViewText));
                                if (tag != null)
                                {
                                    this.LastFilterId = tag.id;
                                }
                                else
                                {
                                    this.LastFilterId = 0;
                                }
                            }
                            else
                            {
                                this.LastFilterId = 0;
                            }
                            // A filter change always restarts from the newest page (offset 0),
                            // which also clears m_isNoTweetOfPast.
                            this._reqGetTweet(LastFilterId,0).Subscribe();
                        });
                        // The returned observable completes only after the first page is loaded
                        // and the dropdown is set up.
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    });
                    return Disposable.Empty;
                });
            }

            // それ以外は処理をしない
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// reload false fetches only when nothing has been loaded since the last clear.
        /// </summary>
        public void SetVisible(bool reload) {
            this.ReloadTweet(reload).Subscribe();
        }

        /// <summary>
        /// Pushed tweets are dropped until the first page has set lastUpdate.
        /// </summary>
        public void AddNewTweet(structure.TweetInfo tweet, bool isReply) {
            // 最終日時がセットされていない場合は新規ツイート取得待ち
            if (lastUpdate == DateTime.MinValue) { return; }

            // レコメンデッドを隠す
            if (recommendList.gameObject.activeSelf) { recommendList.gameObject.SetActive(false); }

            // ツイートを追加
            followList.AddNewTweet(tweet, isReply);

            // 最終チェック日時を保存する
            int timeNow = ServerDateTime.Now().ToUnixTime();

            // The same last-check time is also saved after every fetch in _reqGetTweet.
            AcSave.SaveHomeValue(ESaveId.HomeLastCheckDateTimeLine, timeNow);
        }

        /// <summary>
        /// filter is the hashtag id, and aOffset is the tweetId to page back from, or 0 for the
        /// newest page. Both paths emit one Unit and complete; only success touches the list.
        /// </summary>
        private UniRx.IObservable<Unit> _reqGetTweet(int filter, long aOffset)
        {
            return Observable.Create<Unit>(obs => {
                // Offset 0 or below means a fresh load, which resets the end-of-history flag so
                // paging can start again.
                bool isFirstRequest = aOffset <= 0;

                if (isFirstRequest) { this.m_isNoTweetOfPast = false; }

                message.ReqGetTweet param = new message.ReqGetTweet();
                param.hashTag = filter;
                param.offsetId = aOffset;

                ObservableSocket.Request(param)
                .Subscribe( r => {
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                    this.followList.LoadPanelData(r.tweetInfo, r.arenaRoom, r.customRoom, isFirstRequest);
                    this.lastUpdate = ServerDateTime.Now();
                    
                    var home_tl_param = AcMasterDataAll.GetById("HOME_TIMELINE_PARAM");

                    // Paging stops when a page holds fewer than param1 tweets or the list has
                    // reached param2 items. For example, if param1 were 20 and 12 came back, no
                    // further past requests are sent.
                    if ( r.tweetInfo.Count < home_tl_param.param1 ||
                         this.followList.DataSource.Count >= home_tl_param.param2) {
                        this.m_isNoTweetOfPast = true;
                    }

                    // An empty result shows the recommendation list: it is cleared in
                    // TimeLineViewMode and otherwise filled by SetData(3).
                    if (this.followList.DataSource.Count == 0) { // リストに何もなかったら
                        recommendList.gameObject.SetActive(true); // レコメンデッドを出しておく
                        if (Singleton<MainControl>.Instance.Args().TimeLineViewMode) {
                            recommendList.DataSource.Clear();
                            recommendList.UpdateItems();
                        } else {
                            recommendList.SetData(3);
                        }
                    } else {
                        recommendList.gameObject.SetActive(false); // レコメンデッドを隠す
                    }

                    // 最終チェック日時を保存する
                    int timeNow = ServerDateTime.Now().ToUnixTime();
                    AcSave.SaveHomeValue(ESaveId.HomeLastCheckDateTimeLine, timeNow);

                    // タブのインジケータ更新
                    m_timeLineView.UpdateFollowTab(r);

                    //初回取得ならScrollToTopボタンのアニメーション開始
                    if (isFirstRequest) {
                        // Only a first load starts the scroll-to-top button animation; paging does
                        // not.
                        var btn_scl_to_top = GetComponentInChildren<BtnScrollToTop>();
                        if (btn_scl_to_top != null) {
                            btn_scl_to_top.StartScrollToTop();
                        }
                    }
                    return;
                },e => {
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                    return;
                });

                return Disposable.Empty;
            });
        }
    }
}
