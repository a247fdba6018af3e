/*
 * Fills one row of a user list from a ProfileItem and lets the player follow, unfollow or favorite
 * that user from the row. SetData copies the user's fields into the UI and reads the cached follow
 * and follower lists to decide which markers and toggles appear. Start wires the follow toggle to
 * OnClickfollowButton, which fetches the user's deck from the server and then opens the follow
 * window. It also wires the favorite toggle to a server request. Both handlers read and update the
 * shared Item and the cached follow data, so SetData must have run before either toggle is used.
 */
using System.Linq;
using Network.WebSocket;
using UniRx;

namespace Main.Community
{
    public class ProfileComponent : Common.CustomListViewItem<ProfileItem>
    {
        /// <summary>
        /// These references are set in the Unity inspector; SetData writes to every one of them
        /// without a null check, so each must be assigned.
        /// </summary>
        [UnityEngine.SerializeField] private UnityEngine.UI.Image imgIcon;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image imgHero;
        [UnityEngine.SerializeField] private UnityEngine.GameObject isPremium;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text txtName;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text txtLevel;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text lastLogin;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text followNum;
        [UnityEngine.SerializeField] private UnityEngine.UI.Text followerNum;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image imgRank;
        
        [UnityEngine.SerializeField] private Util.ToggleButton tglFollow;
        /// <summary>
        /// Optional: it is null-checked wherever it is used, and it marks a mutual follow.
        /// </summary>
        [UnityEngine.SerializeField] private UnityEngine.UI.Image followType;
        /// <summary>
        /// Optional: it is null-checked wherever it is used, and it is shown only for users in the
        /// cached follow list.
        /// </summary>
        [UnityEngine.SerializeField] private Util.ToggleButton tglFavorite;
        
        public override void SetData(ProfileItem item)
        {
            // Item is stored before anything else because the toggle handlers wired in Start read
            // Item, not the parameter.
            Item = item;
            // The three sprite loads run asynchronously and assign in whatever order they finish,
            // while the text fields below are set at once.
            LcAssetBundleLoaderEx.LoadAssetAsObservable<UnityEngine.Sprite>(Item.user.IconPath()).Subscribe(obj => imgIcon.sprite = obj);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<UnityEngine.Sprite>(Item.user.HeroMenuPath()).Subscribe(obj => imgHero.sprite = obj);
            isPremium.SetActive(Item.user.isPrime);
            txtName.text = Item.user.Name();
            txtLevel.text = StringBufferTemporary.Sbt.ToString(Item.user.Level());
            // lastLogin holds Unix time; it is turned into a server date and then formatted for
            // display.
            lastLogin.text = ServerDateTime.FromUnixTime(Item.user.lastLogin).Format03();
            followNum.text = StringBufferTemporary.Sbt.ToString(Item.user.followNum);
            followerNum.text = StringBufferTemporary.Sbt.ToString(Item.user.followerNum);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<UnityEngine.Sprite>(Item.user.battleRank.RankPath()).Subscribe(obj => imgRank.sprite = obj);
            // This compares the row with the logged-in user's id; the player's own row hides the
            // follow toggle and leaves its state untouched.
            bool isSelf = Item.user.userId == CacheData.ObservableUserData.User.userId;
            tglFollow.gameObject.SetActive(!isSelf);
            if (!isSelf)
            {
                tglFollow.IsOn = Item.follow;
            }
            if (followType != null)
            {
                // isF is true when the cached follow list holds this user, and isFf is true when
                // the follower id list holds it. The marker needs both: if A and B follow each
                // other it shows, and if only one follows the other it stays hidden.
                var isF = CacheData.ObservableUserData.Follow.List().Any(i => i.profile.userId == Item.user.userId);
                var isFf = CacheData.ObservableUserData.FollowerId.List().Any(i => i == Item.user.userId);
                followType.gameObject.SetActive(isF && isFf);
            }
            if (tglFavorite != null)
            {
                // A null result means the user is not followed, and the favorite toggle is then
                // hidden.
                var follow = CacheData.ObservableUserData.Follow.Get(Item.user.userId);
                if (follow != null)
                {
                    tglFavorite.gameObject.SetActive(true);
                    tglFavorite.IsOn = follow.favoriteFlg;
                }
                else
                {
                    tglFavorite.gameObject.SetActive(false);
                }
				
            }
        }

        #region unity
        protected override void Start()
        {
            // Any change of the toggle goes to the same handler: the new value b is ignored, and
            // the direction comes from Item.follow.
            tglFollow.OnValueChanged.AsObservable().Subscribe(b =>
            {
                OnClickfollowButton();
            });
            if (tglFavorite != null)
            {
                tglFavorite.OnValueChanged.AsObservable().Subscribe(b =>
                {
                    // Favorites can only change for users still in the follow cache, for example
                    // not after an unfollow made elsewhere.
                    if (null == CacheData.ObservableUserData.Follow.Get(Item.user.userId))
                    {
                        return;
                    }
                    // The requested value is captured so the success callback writes the same
                    // value it sent.
                    var target = b;
                    var req = new message.ReqChangeFavoriteFollow();
                    req.userId = Item.user.userId;
                    req.favoriteFlg = target;
                    ObservableSocket.Request(req).Subscribe(
                            res =>
                            {
                                // The cache and the toggle are written only on success; the error
                                // handler is empty, so a failed request changes nothing here.
                                CacheData.ObservableUserData.Follow.Get(Item.user.userId).favoriteFlg = target;
                                tglFavorite.IsOn = target;
                            },
                            e => { });
                });
            }
        }
        
        #endregion
        
        /// <summary>
        /// Asks the server for the target's deck, then opens the follow window in follow or
        /// unfollow mode; the window's callback updates the row.
        /// </summary>
        private void OnClickfollowButton()
        {
            //デッキ情報取得
            var req = new message.ReqGetFriendDeck();
            // The request names only this one user.
            req.followUserId.Add(Item.user.userId);
            ObservableSocket.Request(req)
            .Subscribe(
                    resDeck =>
                    {
                        // First expects the response to contain an entry for this user's id.
                        var info = resDeck.deckList.First(i => i.user.userId == Item.user.userId);
                        // The deck's four cards are passed to the window for display.
                        var cardInfoList = new System.Collections.Generic.List<structure.CardInfo>
                        {
                            info.deckInfo.card1,
                            info.deckInfo.card2,
                            info.deckInfo.card3,
                            info.deckInfo.card4,
                        };
                        // Item.follow picks the mode; the window callbacks below flip it.
                        if (Item.follow)
                        {
                            var openContextF = new Windows.FollowWindow.OpenContext
                            {
                                type = Windows.FollowWindow.OpenContext.Type.RemoveFollow,
                                user2 = Item.user,
                                cardInfoList = cardInfoList,
                            };
                            //フォロー解除
                            Singleton<Windows.WindowsManager>.Instance.Show<Windows.FollowWindow, Windows.FollowWindow.OpenContext, structure.Profile>(openContextF,
                                user =>
                                {
                                    // After an unfollow, only the follower count is taken from the
                                    // returned profile, and Item.user is kept.
                                    Item.follow = false;
                                    followerNum.text = StringBufferTemporary.Sbt.ToString(user.followerNum);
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
                                user2 = Item.user,
                                cardInfoList = cardInfoList,
                            };
                            //フォローする
                            Singleton<Windows.WindowsManager>.Instance.Show<Windows.FollowWindow, Windows.FollowWindow.OpenContext, structure.Profile>(openContext,
                                user =>
                                {
                                    Item.follow = true;
                                    // After a follow, the returned profile replaces Item.user, so
                                    // later rows and windows see the updated data.
                                    Item.user = user;
                                    followerNum.text = StringBufferTemporary.Sbt.ToString(user.followerNum);
                                    tglFollow.IsOn = Item.follow;
                                    if (null != followType)
                                    {
                                        // Once followed, isF is known to be true, so the mutual
                                        // marker depends only on the follower id list.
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
