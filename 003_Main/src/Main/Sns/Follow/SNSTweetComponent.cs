/*
 * Fills one row of an SNS timeline list from an SNSTweetItem. The row is either a normal post or
 * reply, or a battle-room invitation when m_BattleRoom is set. SetData picks the header variant,
 * text, asynchronously loaded icon and button handlers for that case. UpdateFollowView shows the
 * not-followed marker on the header that matches isReply. The follow buttons are subscribed once
 * in Start and call OnFollowButton, which fetches the author's deck from the server, opens the
 * follow or unfollow window and then reports back through the item's OnFollowComplete. For battle
 * rows the reply button becomes a join button that writes room settings into MainControl's Args
 * and opens the battle menu, going through MoveToArenaRoom for arena rooms.
 */
namespace Main.Sns.Follow
{
    using Logic;
    using Main.CacheData;
    using Main.Common;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class SNSTweetComponent : CustomListViewItem<SNSTweetItem>
    {
        /// <summary>
        /// Timeline that is prepared and shown again when the reply input window reports a failure.
        /// </summary>
        [SerializeField]
        private TimeLineView m_timeLineView;
        /// <summary>
        /// The fields ending in 00 or 0 make up the header used for top-level posts and battle
        /// rows; those ending in 01 or 1 make up the reply header.
        /// </summary>
        [SerializeField]
        private GameObject imgLeft00;
        [SerializeField]
        private GameObject imgHeader00;
        [SerializeField]
        private GameObject imgLeft01;
        [SerializeField]
        private GameObject imgHeader01;
        [SerializeField]
        private GameObject imgReply;
        [SerializeField]
        private GameObject imgLastReply;
        [SerializeField]
        private GameObject imgBattle;
        [SerializeField]
        private Text textDate0;
        [SerializeField]
        private Image imgIcon0;
        [SerializeField]
        private Text textName0;
        [SerializeField]
        private GameObject imgNotFollow0;
        [SerializeField]
        private Text textDate1;
        [SerializeField]
        private Image imgIcon1;
        [SerializeField]
        private Text textName1;
        [SerializeField]
        private GameObject imgNotFollow1;

        /// <summary>
        /// Its preferred height is copied from textComment once the comment text is final, so the
        /// row's text area follows the comment's length.
        /// </summary>
        [SerializeField]
        private LayoutElement layoutElementTextRoot;
        [SerializeField]
        private Text textComment;
        [SerializeField]
        private Button btnReply;
        [SerializeField]
        private Text btnReplyText;
        [SerializeField]
        private List<Button> btnFollows;

        /// <summary>
        /// Optional marker, checked for null in SetData; it is shown only when the author is both
        /// in the follow list and in the follower id list.
        /// </summary>
        [SerializeField]
        private Image followType;

        protected override void Start()
        {
            base.Start();
            // Subscribed once here rather than in SetData; the handler reads this.Item when
            // clicked, so it acts on whichever item was set last.
            this.btnFollows.ForEach(delegate (Button btnFollow)
            {
                btnFollow.OnClickAsObservable().Subscribe(new System.Action<Unit>(this.OnFollowButton));
            });
        }

        public override void SetData(SNSTweetItem item)
        {
            this.Item = item;
            if (this.Item.m_BattleRoom == null)
            {
                this.imgLeft00.SetActive(!item.isReply);
                this.imgHeader00.SetActive(!item.isReply);
                this.imgLeft01.SetActive(item.isReply);
                this.imgHeader01.SetActive(item.isReply);
                // For a reply, imgLastReply shows when it carries the reply button and imgReply
                // shows otherwise, so exactly one is visible; a top-level post shows neither.
                this.imgReply.SetActive(item.isReply && !item.replyButton);
                this.imgLastReply.SetActive(item.isReply && item.replyButton);
                this.imgBattle.SetActive(false);
                if (!item.isReply)
                {
                    this.textDate0.text = Network.WebSocket.ServerDateTime.SNSViewTime(item.date);
                    string assetName = Singleton<AcMasterDataExItemIcon>.Instance.Path(item.iconNo);
                    // The sprite is assigned only when the load emits, so the icon can appear
                    // after SetData has returned.
                    assetName.LoadAssetAsObservable<Sprite>(true).Subscribe(delegate (Sprite obj)
                    {
                        this.imgIcon0.sprite = obj;
                    });
                    this.textName0.text = item.name;
                }
                else
                {
                    this.textDate1.text = Network.WebSocket.ServerDateTime.SNSViewTime(item.date);
                    string str2 = Singleton<AcMasterDataExItemIcon>.Instance.Path(item.iconNo);
                    str2.LoadAssetAsObservable<Sprite>(true).Subscribe(delegate (Sprite obj)
                    {
                        this.imgIcon1.sprite = obj;
                    });
                    this.textName1.text = item.name;
                }
                this.textComment.text = item.content;
                // Following is disabled for the user's own posts and whenever TimeLineViewMode is
                // set.
                this.btnFollows.ForEach(delegate (Button btnFollow) {
                    btnFollow.interactable = !this.Item.IsMine && !Singleton<MainControl>.Instance.Args().TimeLineViewMode;
                });
                this.UpdateFollowView();
                // Tag ids of zero or below and ids with no master record are skipped; for hashTag
                // [3, 0, 7] only 3 and 7 are looked up, and each found tag's ViewText is appended
                // to the comment text.
                for (int i = 0; i < item.hashTag.Count; i++)
                {
                    int id = item.hashTag[i];
                    if (id > 0)
                    {
                        AcMasterDataExItemTweetTagRecord recordById = Singleton<AcMasterDataExItemTweetTag>.Instance.GetRecordById(id);
                        if (recordById != null)
                        {
                            string viewText = recordById.ViewText;
                            this.textComment.text += (string)(StringBufferTemporary.Sbt.i + " " + viewText);
                        }
                    }
                }
                this.btnReply.interactable = true;
                // If SetData runs again on this component, clearing first keeps handlers from
                // stacking up so that one click would fire several times.
                this.btnReply.onClick.RemoveAllListeners();
                this.btnReply.onClick.AddListener(delegate
                {
                    // The parent tweet and guild are set on the TweetInput window before Show
                    // opens it with this item's timeline type.
                    Singleton<Windows.WindowsManager>.Instance.Get<Windows.TweetInput>().PrentTweetId = this.Item.tweetId;
                    Singleton<Windows.WindowsManager>.Instance.Get<Windows.TweetInput>().GuildId = this.Item.guildId;
                    Singleton<Windows.WindowsManager>.Instance.Show<Windows.TweetInput, ETimeLineType, bool>(this.Item.timeLineType, delegate (bool aIsSuccess)
                    {
                        // Only a failed result reloads the guild timeline; on success nothing is
                        // refreshed here.
                        if (aIsSuccess == false)
                        {
                            this.m_timeLineView.ReadyGuildTimeLine(null);
                            this.m_timeLineView.ShowNoStack(Singleton<MainControl>.Instance.Args().TimeLineViewMode);
                        }
                    });
                });
                // The reply button's container is visible only for items flagged with replyButton.
                this.btnReply.transform.parent.gameObject.SetActive(item.replyButton);
                this.btnReplyText.text = AcTextSetter.GetComment();
                if (this.followType != null)
                {
                    // Both lists must contain the author for the marker to show, so it marks a
                    // mutual follow.
                    bool flag = ObservableUserData.Follow.List().Any<structure.UserFollowProfile>(i => i.profile.userId == this.Item.userId);
                    bool flag2 = ObservableUserData.FollowerId.List().Any<int>(i => i == this.Item.userId);
                    this.followType.gameObject.SetActive(flag && flag2);
                }
                // This must come after the tag loop, because the tags lengthen the comment text.
                this.layoutElementTextRoot.preferredHeight = this.textComment.preferredHeight;
            }
            else
            {
                // Battle rows always use the top-level header with the battle image, whatever
                // isReply holds.
                this.imgLeft00.SetActive(true);
                this.imgHeader00.SetActive(true);
                this.imgLeft01.SetActive(false);
                this.imgHeader01.SetActive(false);
                this.imgReply.SetActive(false);
                this.imgLastReply.SetActive(false);
                this.imgBattle.SetActive(true);
                this.textDate0.text = Network.WebSocket.ServerDateTime.SNSViewTime(this.Item.m_BattleRoom.date);
                this.textName0.text = this.Item.m_BattleRoom.userName;
                this.textComment.text = this.Item.m_BattleRoom.userMessage;
                string str3 = Singleton<AcMasterDataExItemIcon>.Instance.Path(this.Item.m_BattleRoom.userIcon);
                str3.LoadAssetAsObservable<Sprite>(true).Subscribe(delegate (Sprite obj)
                {
                    this.imgIcon0.sprite = obj;
                });
                // The reply button acts as a join button here and is disabled for the user's own
                // rooms or in TimeLineViewMode.
                this.btnReply.interactable = !this.Item.IsMine && !Singleton<MainControl>.Instance.Args().TimeLineViewMode;
                this.btnReply.onClick.RemoveAllListeners();
                this.btnReply.onClick.AddListener(delegate
                {
                    // Nothing happens when CheckJoinCompeAndDispNotice returns true.
                    if (!Competition.CompeUtility.CheckJoinCompeAndDispNotice())
                    {
                        if (this.Item.m_BattleRoom.isArena)
                        {
                            // With at least one empty time-reward slot the player moves straight
                            // to the arena room. With none, arenaType 0 first asks through
                            // NoDataSlot and moves only when it returns true, and any other
                            // arenaType shows NoDataSlot2 without moving.
                            if (CacheData.ObservableUserData.EmptyTimeRewardSlot() > 0)
                            {
                                this.MoveToArenaRoom();
                            }
                            else if (this.Item.m_BattleRoom.arenaType == 0)
                            {
                                Singleton<Windows.WindowsManager>.Instance.Show<Windows.NoDataSlot, bool>(delegate (bool b) {
                                    if (b)
                                    {
                                        this.MoveToArenaRoom();
                                    }
                                });
                            }
                            else
                            {
                                Singleton<Windows.WindowsManager>.Instance.Show<Windows.NoDataSlot2>();
                            }
                        }
                        else
                        {
                            // Non-arena rooms are joined as a custom-room guest by the room id
                            // from the item.
                            Singleton<MainControl>.Instance.Args().BattleViewMode = BattleViewMode.CUSTOM;
                            Singleton<MainControl>.Instance.Args().CustomRoomHost = false;
                            Singleton<MainControl>.Instance.Args().CustomRoomId = this.Item.m_BattleRoom.roomId;
                            Singleton<FooterMenu>.Instance.ShowBattleMenu(true, true, false);
                        }
                    }
                });
                // Unlike posts, battle rows always show the join button.
                this.btnReply.transform.parent.gameObject.SetActive(true);
                this.btnReplyText.text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_SNSVIEW_ROOT_JOIN_BATTLE);
                this.btnFollows.ForEach(delegate (Button btnFollow) {
                    btnFollow.interactable = !this.Item.IsMine && !Singleton<MainControl>.Instance.Args().TimeLineViewMode;
                });
                this.UpdateFollowView();
                this.layoutElementTextRoot.preferredHeight = this.textComment.preferredHeight;
            }
        }

        /// <summary>
        /// Can be called on its own to refresh the marker after the follow state changes; it
        /// chooses the header by isReply and hides the marker for the user's own posts.
        /// </summary>
        public void UpdateFollowView()
        {
            if (!this.Item.isReply)
            {
                this.imgNotFollow0.SetActive(!this.Item.IsFollow && !this.Item.IsMine);
            }
            else
            {
                this.imgNotFollow1.SetActive(!this.Item.IsFollow && !this.Item.IsMine);
            }
        }

        /// <summary>
        /// Asks the server for the author's deck, then opens the follow window with that profile
        /// and deck.
        /// </summary>
        private void OnFollowButton(Unit unit)
        {
            message.ReqGetFriendDeck req = new message.ReqGetFriendDeck();
            req.followUserId.Add(this.Item.userId);
            Network.WebSocket.ObservableSocket.Request(req).Subscribe(delegate (message.ResGetFriendDeck resDeck)
            {
                // The request lists only this author's id, and First takes the entry whose user id
                // matches it.
                structure.FriendDeckInfo info = resDeck.deckList.First<structure.FriendDeckInfo>(i => i.user.userId == this.Item.userId);
                // The four deck cards are passed to the window in slot order.
                List<structure.CardInfo> list = new List<structure.CardInfo>
                {
                    info.deckInfo.card1,
                    info.deckInfo.card2,
                    info.deckInfo.card3,
                    info.deckInfo.card4
                };
                Windows.FollowWindow.OpenContext openContext = null;
                // Authors already followed get the RemoveFollow window and others get the Follow
                // window; in both cases OnFollowComplete, if set, receives this item when the
                // window's callback fires.
                if (this.Item.IsFollow)
                {
                    openContext = new Windows.FollowWindow.OpenContext {
                        type = Windows.FollowWindow.OpenContext.Type.RemoveFollow,
                        user2 = info.user.ToProfile(),
                        cardInfoList = list,
                        isShowBadReputationButton = true
                    };
                    Singleton<Windows.WindowsManager>.Instance.Show<Windows.FollowWindow, Windows.FollowWindow.OpenContext, structure.Profile>(openContext, delegate (structure.Profile user)
                    {
                        if (this.Item.OnFollowComplete != null)
                        {
                            this.Item.OnFollowComplete(this.Item);
                        }
                    });
                }
                else
                {
                    openContext = new Windows.FollowWindow.OpenContext {
                        type = Windows.FollowWindow.OpenContext.Type.Follow,
                        user2 = info.user.ToProfile(),
                        cardInfoList = list,
                        isShowBadReputationButton = true
                    };
                    Windows.FollowWindow.OpenContext context2 = openContext;
                    Singleton<Windows.WindowsManager>.Instance.Show<Windows.FollowWindow, Windows.FollowWindow.OpenContext, structure.Profile>(context2, delegate (structure.Profile user)
                    {
                        if (this.Item.OnFollowComplete != null)
                        {
                            this.Item.OnFollowComplete(this.Item);
                        }
                    });
                }
            }, e => { });
        }

        /// <summary>
        /// Joins the arena room as a guest: arenaType 0 selects RankMatchMode.NORMAL and any other
        /// value selects ENJOY, then the battle menu opens with the same arguments as the
        /// custom-room join.
        /// </summary>
        private void MoveToArenaRoom()
        {
            Singleton<MainControl>.Instance.Args().BattleViewMode = BattleViewMode.ARENA;
            Singleton<MainControl>.Instance.Args().ArenaRoomHost = false;
            Singleton<MainControl>.Instance.Args().ArenaRoomId = this.Item.m_BattleRoom.roomId;
            if (this.Item.m_BattleRoom.arenaType == 0)
            {
                Singleton<MainControl>.Instance.Args().RankMatchMode = RankMatchMode.NORMAL;
            }
            else
            {
                Singleton<MainControl>.Instance.Args().RankMatchMode = RankMatchMode.ENJOY;
            }
            Singleton<MainControl>.Instance.Args().ArenaRoomMatch = true;
            Singleton<FooterMenu>.Instance.ShowBattleMenu(true, true, false);
        }
    }
}
