/*
 * Shows the player's battle ranking for the current season in one of three tabs (the top of the
 * list, the part around the player's own place, or friends). It fetches data over the WebSocket
 * request layer and fills a shared scroll list. Each tab click or view completion calls
 * GetRankingInfo, which always asks first for the player's own rank and then requests the list the
 * selected tab needs. Every result goes through SetRankingData, which rebuilds the list items and
 * refreshes the tab buttons. The current tab index and the player's own rank are kept in fields
 * between these nested callbacks.
 */
using structure;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using SocialConnector;
using System.Linq;
using System.Collections.Generic;
using Network.WebSocket;

namespace Main.Battle.Ranking
{
    public class RankingView : Common.MainContentView
    {
        #region PRIVATE_VARIABLES

        [SerializeField] private RankingList rankingList;
        [SerializeField] private TabButton[] btnTab;
        [SerializeField] private GameObject imgNoRanking;
        [SerializeField] private Button btnTimeLine;
        [SerializeField] private Button btnSNS;
        /// <summary>
        /// Selected tab: 0 shows the list from the top, 1 shows the part around the player's own
        /// rank, and any other value shows the friends list; SetButtonState also reads it.
        /// </summary>
        private int currentButton;
        /// <summary>
        /// Player's ranking from the last own-rank response; 0 means no ranking, which makes tab 1
        /// show the no-ranking image and leaves the share text empty.
        /// </summary>
        private int currentOwnRanking;
        /// <summary>
        /// Used only to centre tab 1's page offset; it is kept apart from currentOwnRanking.
        /// </summary>
        private int currentOwnRankValue;
        /// <summary>
        /// The request objects are reused across calls, and their fields are overwritten before
        /// each send.
        /// </summary>
        private message.ReqGetBattleRanking reqRanking = new message.ReqGetBattleRanking();
        private message.ReqGetBattleRankingList reqRankingList = new message.ReqGetBattleRankingList();
        private message.ReqGetFriendBattleRankingList reqFriendRankingList = new message.ReqGetFriendBattleRankingList();
        #endregion // PRIVATE_VARIABLES

        #region UTIL_METHODS

        #endregion // UTIL_METHODS

        #region GAME_CALLBACKS

        protected override void Start()
        {
            base.Start();
            // Each tab click sets the index before reloading, because GetRankingInfo branches on
            // currentButton.
            btnTab[0].button.OnClickAsObservable().Subscribe(_=>{
                currentButton = 0;
                GetRankingInfo();
            });
            btnTab[1].button.OnClickAsObservable().Subscribe(_=>{
                currentButton = 1;
                GetRankingInfo();
            });
            btnTab[2].button.OnClickAsObservable().Subscribe(_=>{
                currentButton = 2;
                GetRankingInfo();
            });
            
            // Opens the invite window in tweet mode with the ranking text prefilled.
            btnTimeLine.OnClickAsObservable().Subscribe(_=>{
                Singleton<Windows.WindowsManager>.Instance.Show<Windows.InviteBattleRoom, Tuple<ETweetType, string, string>>(
                                                                    new Tuple<ETweetType, string,string>(ETweetType.Tweet, string.Empty, this.GetTweetInit()));
            });

            btnSNS.OnClickAsObservable().Subscribe(_=>{
                SocialConnector.SocialConnector.Share(this.GetTweetInit());
            });

            // The first load waits until the view reports it has finished appearing; after that,
            // only tab clicks reload.
            OnViewComplate.AsObservable().Subscribe(_=>{
                GetRankingInfo();
            });
            // The default tab is set after the subscriptions, so the first load triggered by
            // OnViewComplate uses tab 0.
            currentButton = 0;
            
            imgNoRanking.SetActive(false);
        }

        private string GetTweetInit()
        {
            string _initText = string.Empty;
            var seasonData = Singleton<AcMasterDataSeason>.Instance.GetCurrentSeason();
            // With no season or no ranking (0), the text stays empty; otherwise the ranking number
            // fills the format string chosen by season state.
            if(seasonData != null && this.currentOwnRanking != 0) {
                if(seasonData.state == AcMasterDataSeason.State.RANKED) {
                    _initText = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_RANKING_OFF_SEASON), this.currentOwnRanking);
                    
                } else {
                    _initText = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_RANKING_ON_SEASON), this.currentOwnRanking);
                }
            }
            return _initText;
        }
        /// <summary>
        /// Without a current season, it shows an empty list. Otherwise it makes two chained
        /// requests: the own rank first, then the tab's list. An error handler that does nothing
        /// leaves the list as it was.
        /// </summary>
        private void GetRankingInfo()
        {
            List<RankingInfo> emptyList = new List<RankingInfo>();
            var data = Singleton<AcMasterDataSeason>.Instance.GetCurrentSeason();
            if(data == null){
                this.SetRankingData(emptyList);
            }else{
                reqRanking.season_id = data.season.id;
                reqRanking.user_id = CacheData.ObservableUserData.User.userId;
                ObservableSocket.Request(reqRanking).Subscribe(res=>{
                    currentOwnRanking = res.rankingInfo.ranking;
                    currentOwnRankValue = res.rankingInfo.rankValue;
                    // Tab 0 always requests the first LIMIT_RANKING_LIST entries from offset 0.
                    if(currentButton == 0){
                        reqRankingList.season_id = data.season.id;
                        reqRankingList.offset = 0;
                        reqRankingList.limit = LIMIT_RANKING_LIST;
                        ObservableSocket.Request(reqRankingList).Subscribe(res2 =>{
                            rankingList.ScrollRect.StopMovement();
                            imgNoRanking.SetActive(false);
                            SetRankingData(res2.rankingInfo);
                            if(rankingList.DataSource.Count > 0)
                            {
                                rankingList.ScrollTo(0);
                            }
                        },e=>{});
                    }else if(currentButton == 1){
                        // A player with no ranking has nothing to centre on, so the no-ranking
                        // image replaces the list.
                        if(currentOwnRanking == 0){
                            imgNoRanking.SetActive(true);
                            SetRankingData(emptyList);
                        }else{
                            imgNoRanking.SetActive(false);
                            reqRankingList.season_id = data.season.id;
                            // This centres the page on the player. For example, rankValue 230
                            // gives offset 230 - 50 = 180, which requests entries 180 to 279. A
                            // rankValue below 50 starts at 0 so the offset never goes negative.
                            if(currentOwnRankValue < (LIMIT_RANKING_LIST/2)) {
                                reqRankingList.offset = 0;
                            } else {
                                reqRankingList.offset = (currentOwnRankValue - (LIMIT_RANKING_LIST/2));
                            }
                            reqRankingList.limit = LIMIT_RANKING_LIST;
                            ObservableSocket.Request(reqRankingList).Subscribe(res2 =>{
                                rankingList.ScrollRect.StopMovement();
                                imgNoRanking.SetActive(false);
                                SetRankingData(res2.rankingInfo);
                                // Finds the player's own row. It scrolls to the top first, then
                                // two rows past the player when at least i+3 rows exist. With 100
                                // rows and the player at index 50 it scrolls to 52; at index 98 it
                                // scrolls to 98.
                                for(int i = 0;i < res2.rankingInfo.Count;i++){
                                    if(res2.rankingInfo[i].profile.userId == CacheData.ObservableUserData.User.userId) {
                                        rankingList.ScrollTo(0);
                                        if((res2.rankingInfo.Count) > (i+2)) {
                                            rankingList.ScrollTo(i+2);
                                        }else {
                                            rankingList.ScrollTo(i);
                                        }    
                                        break;
                                    }
                                }
                            },e=>{});
                        }
                    }else{
                        // Tab 2 asks for the friends ranking with is_follower set to false and
                        // sends no offset or limit.
                        reqFriendRankingList.season_id = data.season.id;
                        reqFriendRankingList.is_follower = false;
                        ObservableSocket.Request(reqFriendRankingList).Subscribe(res2 =>{
                            rankingList.ScrollRect.StopMovement();
                            imgNoRanking.SetActive(false);
                            // Drops friends whose ranking is 0 before display.
                            res2.rankingInfo.RemoveAll(ri=>ri.ranking == 0);
                            SetRankingData(res2.rankingInfo);
                            if(rankingList.DataSource.Count > 0)
                            {
                                rankingList.ScrollTo(0);
                            }
                        },e=>{});
                    }
                },e=>{});
            }
        }
        /// <summary>
        /// Rebuilds the whole list between BeginUpdate and EndUpdate. Each entry is marked as own,
        /// followed or follower against the cached user data.
        /// </summary>
        private void SetRankingData(List<RankingInfo> list)
        {
            rankingList.DataSource.BeginUpdate();
            rankingList.DataSource.Clear();
            list.ForEach(ri => {
                var item = new RankingItem();
                item.rankingInfo = ri;
                item.isOwn = ri.profile.userId == CacheData.ObservableUserData.User.userId;
                item.isFollow = CacheData.ObservableUserData.IsFollow(ri.profile.userId);
                item.isFollower = CacheData.ObservableUserData.IsFollower(ri.profile.userId);
                rankingList.DataSource.Add(item);
            });
            rankingList.DataSource.EndUpdate();
            
            // Tab highlighting is updated only here, so it changes when data arrives rather than
            // on the click itself.
            this.SetButtonState();
        }

        #endregion // GAME_CALLBACKS

        #region VIRTUAL_METHODS

        /// <summary>
        /// Loads season, text, tweet-tag and NG-word master data along with follow and follower
        /// data in parallel. It emits true once all succeed, or false on the first error, then
        /// completes.
        /// </summary>
        public override IObservable<bool> BeforeDisplay(Common.MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
                Observable.WhenAll(
                    CacheData.ObservableMasterData.Load<AcMasterDataSeason>(),
                    CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                    CacheData.ObservableMasterData.Load<AcMasterDataExItemTweetTag>(),
                    CacheData.ObservableMasterData.Load<AcMasterDataNgword>(),
                    CacheData.ObservableUserData.GetFollow(),
                    CacheData.ObservableUserData.GetFollowerId()
                    )
                    .Subscribe(_ => { obs.OnNext(true); obs.OnCompleted(); },
                        e => { obs.OnNext(false); obs.OnCompleted(); });
                // Disposing the subscription does not stop the loads already started.
                return Disposable.Create(() => { });
            });
        }

        /// <summary>
        /// Empties the list before leaving so old rows are not shown when the view returns.
        /// </summary>
        public override IObservable<bool> OnBackButton(Common.MainContentView preview)
        {
            rankingList.DataSource.BeginUpdate();
            rankingList.DataSource.Clear();
            rankingList.DataSource.EndUpdate();
            return base.OnBackButton(preview);
        }

        #endregion // VIRTUAL_METHODS

        #region EVENT_HANDLERS

        #endregion // EVENT_HANDLERS

        #region PRIVATE_METHODS

        #endregion // PRIVATE_METHODS

        #region INTERACE_COMPONENT_METHODS
        /// <summary>
        /// The selected tab's button is made non-interactive and its selected marker shown; every
        /// other tab is the reverse.
        /// </summary>
        private void SetButtonState()
        {
            btnTab.ForEachIdx((btn,i)=>{
                btn.button.interactable = !(i == currentButton);
                btn.selected.SetActive(i == currentButton);
            });
        }

        #endregion // INTERACE_COMPONENT_METHODS
        /// <summary>
        /// Page size for list requests; half of it (50) is the centring margin used by tab 1.
        /// </summary>
        static int LIMIT_RANKING_LIST = 100;

        /// <summary>
        /// Pairs a tab's button with the object shown while that tab is selected.
        /// </summary>
        [System.Serializable]
        public struct TabButton
        {
            public Button button;
            public GameObject selected;
        }
    }
}
