/*
 * Renders the rows of a ranking list and lets the player open a follow window for the user in a
 * row. RankingList sorts items by rank and, for each row, calls the component's Dispose before
 * RankingComponent.SetData redraws it. A row uses one of four layouts: one each for ranks 1, 2 and
 * 3, and a shared one for every other rank that also prints the rank number. The row height, which
 * the list reads through Height, comes from rowHeight. Clicking the follow button fetches the
 * user's deck and opens a follow or unfollow window, depending on isFollow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Main.Common;
using message;
using UniRx;
using Main.Windows;

namespace Main.Battle.Ranking
{
    [Serializable]
    public class RankingItem : UIWidgets.IItemHeight
    {
        public structure.RankingInfo rankingInfo;
        public bool isOwn;
        public bool isFollow;
        public bool isFollower;

        public float Height { get; set; }
    }

    public class RankingComponent : CustomListViewItem<RankingItem>, UIWidgets.IListViewItemHeight
    {
        /// <summary>
        /// These arrays are indexed by layout: 0, 1 and 2 for ranks 1 to 3 and 3 for any other
        /// rank, so each needs at least four entries.
        /// </summary>
        [SerializeField] private GameObject[] objRanking;
        [SerializeField] private Text txtRanking;
        [SerializeField] private Text[] txtName;
        [SerializeField] private Image[] imgRank;
        [SerializeField] private Text[] txtPoint;
        [SerializeField] private GameObject[] imgOwn;
        [SerializeField] private Button btnFollow;
        [SerializeField] private LayoutElement layoutElement;
        /// <summary>
        /// rowHeight[0] is used for the top three ranks and rowHeight[1] for all others.
        /// </summary>
        [SerializeField] private float[] rowHeight;

        /// <summary>
        /// Reports the height chosen in SetData, so the list can size rows of different heights.
        /// </summary>
        public float Height { get { return layoutElement.preferredHeight; } }

        protected override void Start()
        {
            btnFollow.OnClickAsObservable().Subscribe(_ =>
            {
                OnClickfollowButton();
            });
        }

        public override void SetData(RankingItem item)
        {
            Item = item;

            // Every layout is hidden and cleared first because components are reused; otherwise
            // the previous row's layout, sprite, points or own mark would stay visible.
            objRanking.ForEachIdx((obj, i) => { obj.SetActive(false); });
            imgRank.ForEachIdx((img, i) => { img.sprite = null; });
            txtPoint.ForEachIdx((txt, i) => { txt.text = string.Empty; });
            imgOwn.ForEachIdx((obj, i) => { obj.SetActive(false); });

            int activeIdx = 0;
            // For example, rank 2 gives activeIdx 1 with the tall row, and rank 7 gives activeIdx
            // 3 with the short row and the text "7"; any value other than 1 to 3 takes the last
            // branch.
            if (item.rankingInfo.ranking == 1)
            {
                activeIdx = 0;
                layoutElement.preferredHeight = rowHeight[0];
            }
            else if (item.rankingInfo.ranking == 2)
            {
                activeIdx = 1;
                layoutElement.preferredHeight = rowHeight[0];
            }
            else if (item.rankingInfo.ranking == 3)
            {
                activeIdx = 2;
                layoutElement.preferredHeight = rowHeight[0];
            }
            else
            {
                activeIdx = 3;
                layoutElement.preferredHeight = rowHeight[1];
                txtRanking.text = StringBufferTemporary.Sbt.ToString(item.rankingInfo.ranking, -1);
            }
            objRanking[activeIdx].SetActive(true);

            txtName[activeIdx].text = Item.rankingInfo.profile.name;
            // The rank sprite loads asynchronously into the layout picked above, and its
            // subscription joins disposables.
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(Item.rankingInfo.profile.BattleRankPath(), true)
                .Subscribe(obj =>
                {
                    imgRank[activeIdx].sprite = obj;
                }).AddTo(disposables);
                
            imgOwn[activeIdx].SetActive(Item.isOwn);

            txtPoint[activeIdx].text = StringBufferTemporary.Sbt.ToString(Item.rankingInfo.point, -1);

            // Players cannot follow themselves from their own row.
            btnFollow.interactable = !Item.isOwn;
        }

        /// <summary>
        /// Requests this row's user deck and passes the first returned deck's four cards to the
        /// window. The window's callback flips isFollow, so the next click offers the opposite
        /// action. A failed request opens no window.
        /// </summary>
        private void OnClickfollowButton()
        {
            var reqGetFriendDeck = new ReqGetFriendDeck();
            reqGetFriendDeck.followUserId.Add(Item.rankingInfo.profile.userId);
            Network.WebSocket.ObservableSocket.Request(reqGetFriendDeck).Subscribe(
                resDeck =>
                {
                    var deck = resDeck.deckList.First();
                    var cardList = new System.Collections.Generic.List<structure.CardInfo>
                    {
                        deck.deckInfo.card1,
                        deck.deckInfo.card2,
                        deck.deckInfo.card3,
                        deck.deckInfo.card4
                    };
                    if (Item.isFollow)
                    {
                        var context = new FollowWindow.OpenContext
                        {
                            type = FollowWindow.OpenContext.Type.RemoveFollow,
                            user2 = Item.rankingInfo.profile,
                            cardInfoList = cardList
                        };
                        Singleton<WindowsManager>.Instance.Show<FollowWindow, FollowWindow.OpenContext, structure.Profile>(
                            context, user =>
                            {
                                Item.isFollow = false;
                            });
                    }
                    else
                    {
                        var context = new FollowWindow.OpenContext
                        {
                            type = FollowWindow.OpenContext.Type.Follow,
                            user2 = Item.rankingInfo.profile,
                            cardInfoList = cardList
                        };
                        Singleton<WindowsManager>.Instance.Show<FollowWindow, FollowWindow.OpenContext, structure.Profile>(
                            context, user =>
                            {
                                Item.isFollow = true;
                            });
                    }
                },
                e =>
                {

                });
        }
    }

    public class RankingList : CustomListViewHeight<RankingComponent, RankingItem>
    {
        public override void Start()
        {
            base.Start();

            // Set after base.Start; it orders items by ascending ranking, so rank 1 comes first.
            this.SortFunc =
                (IEnumerable<RankingItem> x) =>
                {
                    return x.OrderBy(y => y.rankingInfo.ranking).ToList<RankingItem>();
                };
        }

        protected override void SetData(RankingComponent component, RankingItem item)
        {
            // The reused component is disposed before it receives the next item, so the cleanup
            // for its previous item runs first.
            component.Dispose();
            component.SetData(item);
        }
    }

}
