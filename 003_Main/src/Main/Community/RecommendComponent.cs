/*
 * Shows one recommended user in a fixed panel and lets the player follow or unfollow them. SetData
 * fills the icon, hero, rank, name and level from the profile, picks a memo text from the
 * recommendation type, and reads the cached follow and follower lists to set the mutual-follow
 * marker. The follow toggle behaves as in ProfileComponent: it fetches the user's deck and opens
 * the follow window. Unlike there, the toggle is never hidden for the player's own profile, there
 * is no favorite toggle, and the callbacks update only the follow flag and marker, not the
 * profile.
 */
using System.Collections.Generic;
using System.Linq;
using structure;
using UnityEngine;
using UnityEngine.UI;
using Network.WebSocket;
using UniRx;

namespace Main.Community
{
    /// <summary>
    /// One recommended user: type selects the memo text, profile supplies the display data, and
    /// follow says whether the logged-in user already follows them.
    /// </summary>
    [System.Serializable]
    public class RecommendItem
    {
        /// <summary>
        /// Values 1 to 5 each select a pickup text; any other value leaves the memo empty.
        /// </summary>
        public int type;
        public Profile profile;
        public bool follow;
    }

    public class RecommendComponent : Common.FixedListPanelComponent<RecommendItem>
    {
        [UnityEngine.SerializeField] private UnityEngine.UI.Image imgIcon;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image imgHero;
        [UnityEngine.SerializeField] private UnityEngine.GameObject isPremium;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text txtName;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text txtLevel;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image imgRank;
        [UnityEngine.SerializeField] private Util.ToggleButton tglFollow;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text txtRecommendMemo;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image followType;
        
        public override void SetData(RecommendItem item)
        {
            Item = item;
            LcAssetBundleLoaderEx.LoadAssetAsObservable<UnityEngine.Sprite>(item.profile.IconPath()).Subscribe(obj => imgIcon.sprite = obj);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<UnityEngine.Sprite>(item.profile.HeroMenuPath()).Subscribe(obj => imgHero.sprite = obj);
            isPremium.SetActive(item.profile.isPrime);
            txtName.text = item.profile.Name();
            txtLevel.text = StringBufferTemporary.Sbt.ToString(item.profile.Level());
            // The memo is cleared first so a reused panel does not keep the previous text. Type 3
            // shows PICKUP03, while type 0 or 6 shows nothing.
            txtRecommendMemo.text = string.Empty;
            if (item.type == 1)
            {
                txtRecommendMemo.text = AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_PICKUP01);
            }
            else if (item.type == 2)
            {
                txtRecommendMemo.text = AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_PICKUP02);
            }
            else if (item.type == 3)
            {
                txtRecommendMemo.text = AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_PICKUP03);
            }
            else if (item.type == 4)
            {
                txtRecommendMemo.text = AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_PICKUP04);
            }
            else if (item.type == 5)
            {
                txtRecommendMemo.text = AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_PICKUP05);
            }
            LcAssetBundleLoaderEx.LoadAssetAsObservable<UnityEngine.Sprite>(item.profile.battleRank.RankPath()).Subscribe(obj => imgRank.sprite = obj);
            if (followType != null)
            {
                // The marker shows only when the user appears both in the follow list and in the
                // follower id list.
                var isF = CacheData.ObservableUserData.Follow.List().Any(i => i.profile.userId == item.profile.userId);
                var isFf = CacheData.ObservableUserData.FollowerId.List().Any(i => i == item.profile.userId);
                followType.gameObject.SetActive(isF && isFf);
            }
            // The follow state is set last, from the flag computed when the list was built.
            tglFollow.IsOn = item.follow;
        }

        #region unity
        protected override void Start()
        {
            // Every change of the toggle opens the follow flow; its value is ignored, and the
            // direction comes from Item.follow.
            tglFollow.OnValueChanged.AsObservable().Subscribe(b =>
            {
                OnClickfollowButton();
            });
        }
        #endregion

        private void OnClickfollowButton()
        {
            //デッキ情報取得
            var req = new message.ReqGetFriendDeck();
            // The request names only this one user.
            req.followUserId.Add(Item.profile.userId);
            ObservableSocket.Request(req)
                .Subscribe(
                    resDeck =>
                    {
                        // First expects the response to contain an entry for this user's id.
                        var info = resDeck.deckList.First(i => i.user.userId == Item.profile.userId);
                        // The deck's four cards are passed to the window for display.
                        var cardInfoList = new System.Collections.Generic.List<structure.CardInfo>
                        {
                            info.deckInfo.card1,
                            info.deckInfo.card2,
                            info.deckInfo.card3,
                            info.deckInfo.card4,
                        };
                        if (Item.follow)
                        {
                            var openContextF = new Windows.FollowWindow.OpenContext
                            {
                                type = Windows.FollowWindow.OpenContext.Type.RemoveFollow,
                                user2 = Item.profile,
                                cardInfoList = cardInfoList,
                            };
                            //フォロー解除
                            Singleton<Windows.WindowsManager>.Instance.Show<Windows.FollowWindow, Windows.FollowWindow.OpenContext, structure.Profile>(openContextF,
                                user =>
                                {
                                    // After an unfollow, only the flag, the toggle and the marker
                                    // change; the returned profile is not used.
                                    Item.follow = false;
                                    tglFollow.IsOn = Item.follow;
                                    if (null != followType)
                                    {
                                        followType.gameObject.SetActive(false);
                                    }
                                });
                        }
                        else
                        {
                            var openContext = new Windows.FollowWindow.OpenContext
                            {
                                type = Windows.FollowWindow.OpenContext.Type.Follow,
                                user2 = Item.profile,
                                cardInfoList = cardInfoList,
                            };
                            //フォローする
                            Singleton<Windows.WindowsManager>.Instance.Show<Windows.FollowWindow, Windows.FollowWindow.OpenContext, structure.Profile>(openContext,
                                user =>
                                {
                                    // After a follow, Item.profile is kept as it was, so the level
                                    // and rank shown stay the ones from the recommendation.
                                    Item.follow = true;
                                    tglFollow.IsOn = Item.follow;
                                    if (null != followType)
                                    {
                                        // Now that the user is followed, the marker depends only
                                        // on whether they are in the follower id list.
                                        var isFf = CacheData.ObservableUserData.FollowerId.List().Any(i => i == user.userId);
                                        followType.gameObject.SetActive(isFf);
                                    }
                                });
                        }
                    },
                    e =>
                    {
                    }
            );
        }
    }
}
