/*
 * Shows another player's profile with four cards and guild icons, and lets the player follow,
 * unfollow or report that player. BeforeOpen waits for the hero, card and text master data, fills
 * the view from the open context, and asks the server for the player's guilds. A follow or
 * unfollow sends a request, updates the cached follow list and the player's own follow count,
 * hands a Profile to the submit callback and closes. Clicking a guild icon closes this window and
 * opens the guild top view; on return the window reopens with the same context unless the context
 * forbids it.
 */
using Log;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using structure;
using Main;
using Main.CacheData;
using Main.Common;
using Main.Community;
using Main.Community.Follow;
using Main.Community.UserGuild;
using Main.Community.UserOther;
using Main.Community.UserOwn;
using Main.Util;
using Network.WebSocket;

namespace Main.Windows
{
    public class FollowWindow : BaseWindowCallback<FollowWindow.OpenContext, Profile>
    {
        //----------------------------------------------------------------------
		// public class
		//----------------------------------------------------------------------
        public class OpenContext
        {
            /// <summary>
            /// ADD and UnFollow share Follow's value and REMOVE shares RemoveFollow's, so switches
            /// that test only Follow and RemoveFollow cover every name.
            /// </summary>
            public enum Type
            {
                Follow,         // フォロー可能
                RemoveFollow,   // フォロー中
                ADD = Follow,
                REMOVE = RemoveFollow,
                UnFollow = Follow,
            }

            public Type type;
            public Profile user2;
            public List<CardInfo> cardInfoList;
            public bool dontRedisplayWhenReturn;    // ギルド詳細から戻る時に再表示しない
            public bool isShowBadReputationButton;  // 不信報告ボタン表示
            /// <summary>
            /// Read by SetGuildIcon: when set, a guild icon click subscribes to this first and
            /// opens the guild top view on each value it emits. If it errors, nothing opens.
            /// </summary>
            public Func<UniRx.IObservable<Unit>> onMoveToOtherView;     // 閉じる直前に実行するコールバック
            /// <summary>
            /// ShowGuildTop sets this to true when it reopens the window after the guild view, and
            /// CloseAndReturn checks it before running onReturnAndCloseWindow.
            /// </summary>
            public bool isRedisplay;    // 戻った時に再表示するかどうか
            public Func<UniRx.IObservable<Unit>> onReturnAndCloseWindow; // 戻った時に閉じる直前に実行するコールバック
        }
        
        //----------------------------------------------------------------------
		// serialize
		//----------------------------------------------------------------------
		[SerializeField] Text txtHeader;
		[SerializeField] Image imgIcon;
		[SerializeField] Image imgHero;
        [SerializeField] GameObject imgPremium;
		[SerializeField] Text txtName;
		[SerializeField] Text lastLogin;
        [SerializeField] Text followNum;
        [SerializeField] Text followerNum;
        [SerializeField] Image imgRank;
        [SerializeField] Button btnFollow;
        [SerializeField] Text txtButton;
        [SerializeField] Image imgMutualFollow;
        [SerializeField] CardIcon card1;
        [SerializeField] CardIcon card2;
        [SerializeField] CardIcon card3;
        [SerializeField] CardIcon card4;
        [SerializeField] CardParamPanel cardParam;
        [SerializeField] GuildMiniIconList guildMiniIconList;

        [SerializeField] Button m_ButtonBadReputation;
        [SerializeField] Button m_btnClose;


        //----------------------------------------------------------------------
		// system event
		//----------------------------------------------------------------------
		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<FollowWindow>(this);

			// One handler serves both modes, and OnButton branches on the open context's type.
			btnFollow.OnClickAsObservable().Subscribe(OnButton);

			// Each card icon passes its own slot number, 0 to 3, so the parameter panel knows
			// which of the four cards it is showing.
			card1.OnClick.Subscribe(ci => { cardParam.Show(ci, 0); });
			card2.OnClick.Subscribe(ci => { cardParam.Show(ci, 1); });
			card3.OnClick.Subscribe(ci => { cardParam.Show(ci, 2); });
			card4.OnClick.Subscribe(ci => { cardParam.Show(ci, 3); });

            m_ButtonBadReputation.OnClickAsObservable().Subscribe(OnButtonBadReputation);

			// The window stays hidden until the window manager opens it. The close-button
			// subscription below still runs because Start continues after SetActive(false).
			gameObject.SetActive(false);
            
            m_btnClose.OnClickAsObservable().Subscribe(_ => CloseAndReturn());
		}
        
        protected override void BeforeOpen(OpenContext context)
        {
            // All seven loads must finish before anything is filled in, because SetUserData reads
            // the hero image path from AcMasterDataHero.
            UniRx.IObservable<Unit> load = Observable.WhenAll(
                ObservableMasterData.Load<AcMasterDataHero>(), // ユーザがキャッシュしているヒーローIDのマスタデータを取得
                ObservableMasterData.Load<AcMasterDataCard>(),
                ObservableMasterData.Load<AcMasterDataCardExp>(),
                ObservableMasterData.Load<AcMasterDataCardSkill>(),
                ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
                ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD)
            );
            load.Subscribe(_ =>
            {
                // The fields are read from item, the open context held by the base class, not from
                // the context parameter.
                SetUserData(item.user2);

                switch (item.type)
                {
                    case OpenContext.Type.Follow:
                        txtHeader.text = AcTextSetter.GetFollowText();
                        txtButton.text = AcTextSetter.GetToFollowText();
                        break;

                    case OpenContext.Type.RemoveFollow:
                        txtHeader.text = AcTextSetter.GetRemoveFollow();
                        txtButton.text = AcTextSetter.GetRelease();
                        break;
                }

                // cardInfoList must hold at least four entries, because indexes 0 to 3 are read
                // without a check.
                card1.SetData(item.cardInfoList[0]);
                card2.SetData(item.cardInfoList[1]);
                card3.SetData(item.cardInfoList[2]);
                card4.SetData(item.cardInfoList[3]);
                cardParam.Init();

                //--------------------------------------------------------------
                // カードを見せているユーザのギルド一覧を取得します
                //--------------------------------------------------------------
                var selectReqTemp = new message.ReqUser();
                selectReqTemp.userId = item.user2.userId;
                // The list is cleared before the request so a previously shown player's icons are
                // not left behind. If the request fails, the error handler sets nothing and the
                // list stays empty.
                guildMiniIconList.DataSource.Clear();
                selectReqTemp.Request().Subscribe(
                    (message.ResUser r) => {
                        SetGuildIcon(r.user.guildList);
                    },
                    (Exception e) => {

                    });

                // The report button is shown only when the opener asks for it.
                m_ButtonBadReputation.gameObject.SetActive(item.isShowBadReputationButton);
            });
		}

        /// <summary>
        /// Fills the profile area from a User. It takes the same steps as the Profile overload
        /// below, except that the premium flag comes from IsPrime() instead of isPrime.
        /// </summary>
        void SetUserData(User user)
        {
            // The icon, hero and rank sprites load asynchronously and are assigned when each load
            // emits, so they can appear after the texts.
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(user.IconPath(), true).Subscribe(
                obj => imgIcon.sprite = obj
            );
            imgPremium.SetActive( user.IsPrime() );
            txtName.text = user.Name();
            string heroImgPath = Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(user.mainHeroId);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(heroImgPath, true).Subscribe(
                obj => imgHero.sprite = obj
            );
            lastLogin.text = Network.WebSocket.ServerDateTime.FromUnixTime(user.lastLogin).Format03();
            followNum.text = StringBufferTemporary.Sbt.ToString(user.followNum);
            followerNum.text = StringBufferTemporary.Sbt.ToString(user.followerNum);
            // The mutual-follow mark is shown only when the cached user data lists this player
            // both as followed and as a follower.
            imgMutualFollow.gameObject.SetActive( ObservableUserData.IsFollow(user.userId) && ObservableUserData.IsFollower(user.userId) );

            // Only ranks 0 to 14 get a rank image. For example, a rank of 15 or -1 clears the
            // sprite instead of loading a path.
            if (user.battleRank < 0 || 14 < (int)user.battleRank )
            {
                imgRank.sprite = null;
            }
            else
            {
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>( user.battleRank.RankPath(), true).Subscribe(
                    obj => imgRank.sprite = obj
                );
            }
        }

        /// <summary>
        /// BeforeOpen uses this overload because the open context carries a Profile.
        /// </summary>
        void SetUserData(Profile user)
        {
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(user.IconPath(), true).Subscribe(
                obj => imgIcon.sprite = obj
            );
            imgPremium.SetActive( user.isPrime );
            txtName.text = user.Name();
            string heroImgPath = Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(user.mainHeroId);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(heroImgPath, true).Subscribe(
                obj => imgHero.sprite = obj
            );
            lastLogin.text = Network.WebSocket.ServerDateTime.FromUnixTime(user.lastLogin).Format03();
            followNum.text = StringBufferTemporary.Sbt.ToString(user.followNum);
            followerNum.text = StringBufferTemporary.Sbt.ToString(user.followerNum);
            imgMutualFollow.gameObject.SetActive( ObservableUserData.IsFollow(user.userId) && ObservableUserData.IsFollower(user.userId) );

            if (user.battleRank < 0 || 14 < (int)user.battleRank )
            {
                imgRank.sprite = null;
            }
            else
            {
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>( user.battleRank.RankPath(), true).Subscribe(
                    obj => imgRank.sprite = obj
                );
            }
        }

        /// <summary>
        /// Rebuilds the guild icon row from the guild list in the server's user response.
        /// </summary>
        void SetGuildIcon(List<structure.Guild> aGuildList)
        {
            guildMiniIconList.Clear();

            var items = new List<GuildMiniIconItem>();

            // ギルドに入っていない場合、グレーアウトしたギルドアイコンを1つ表示
            if (LcUtility.IsNullOrEmptyList<structure.Guild>(aGuildList))
            {
                // The null guild and null handler give the placeholder no click action.
                items.Add(new GuildMiniIconItem(null, false, null));
            }
            // ギルドに入っている場合、所属ギルドアイコンを表示
            else
            {
                foreach (structure.Guild e in aGuildList)
                {
                    // The click lambda reads item only when it is clicked, so it uses whichever
                    // context the window holds at that moment.
                    GuildMiniIconItem iconItem = new GuildMiniIconItem(e, true, (structure.Guild aGuild) => {
                        if (item.onMoveToOtherView != null)
                        {
                            item.onMoveToOtherView()
                            .Subscribe(_ => ShowGuildTop(aGuild), (Exception ex) => { });
                        }
                        else
                        {
                            ShowGuildTop(aGuild);
                        }
                    });
                    items.Add(iconItem);
                }
            }

            guildMiniIconList.SetData(items);
        }

        /// <summary>
        /// Hands over to the guild top view and closes this window right after requesting it. The
        /// callback passed to ShowTop runs when the guild view returns. Unless
        /// dontRedisplayWhenReturn is set, it marks the context as redisplayed and reopens this
        /// window with the same context and submitDelegate, so the opener's result callback can
        /// still fire after the round trip.
        /// </summary>
        void ShowGuildTop(structure.Guild aGuild)
        {
            Singleton<GuildMenuManager>.Instance.ShowTop(true, aGuild, () => {
                if (!item.dontRedisplayWhenReturn)
                {
                    item.isRedisplay = true;
                    Singleton<WindowsManager>.Instance.Show<FollowWindow, FollowWindow.OpenContext, Profile>(item, submitDelegate);
                }
            });
            Close();
        }

		void OnButton(Unit _)
		{
            // These are the player's own follow and follower counts, checked against the
            // master-data limit before a new follow.
            int follow = ObservableUserData.User.followNum;
            int follower = ObservableUserData.User.followerNum;

            switch (item.type)
            {
                case OpenContext.Type.Follow:
                    // A result of zero or less is treated as no room for another follow. The
                    // window closes and LimitFollower opens with both counts, and the break leaves
                    // the switch without sending a request.
                    if (Singleton<AcMasterDataAll>.Instance.CheckMaxFollowNum(follow, follower) <= 0)
                    {
                        // ウィンドウ重ね位置調整のため、ここでウィンドウを閉じる
                        CloseAndReturn();
                        Singleton<WindowsManager>.Instance.Show<LimitFollower, Pair<int>>(new Pair<int>(follow, follower));
                        break;
                    }

                    // 相手のユーザをフォローする
                    var req = new message.ReqFollow();
                    req.userId = item.user2.userId;
                    // On failure the error handler does nothing, so the window stays open and the
                    // caches are unchanged.
                    req.Request()
                        .Subscribe(
                            (message.ResFollow res) => {
                                // The follow cache and the own follow count are updated locally
                                // from the response. The limit check above therefore sees the new
                                // count on the next follow without reloading the user.
                                ObservableUserData.Follow.Put(res.userFollowProfile);
                                ObservableUserData.User.followNum += 1;
                                // The submit callback receives the profile returned by the server,
                                // not the one the window was opened with.
                                DoSubmitDelegate(res.userFollowProfile.profile);
                                CloseAndReturn();
                            },
                            (Exception e) => {

                            }                            
                        );
                    break;

                case OpenContext.Type.RemoveFollow:
                    // 相手のユーザをフォロー解除する
                    var reqRF = new message.ReqRemoveFollow();
                    reqRF.userId = item.user2.userId;
                    reqRF.Request()
                        .Subscribe(
                            (message.ResRemoveFollow res) => {
                                // Removal uses the user ID sent in the request, and the follow
                                // count drops by one. The submit callback gets the profile the
                                // window was opened with, because the response is not read.
                                ObservableUserData.Follow.Remove(reqRF.userId);
                                ObservableUserData.User.followNum -= 1;
                                DoSubmitDelegate(item.user2);
                                CloseAndReturn();
                            },
                            (Exception e) => {

                            }                            
                        );
                    break;
            }
		}
        
        //----------------------------------------------------------------------
        /// <summary>
        /// 不信報告ボタン処理
        /// </summary>
        void OnButtonBadReputation(Unit unit)
        {
            // 「不信報告を行いますか？」
            string title = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM);
            string text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TIMELINE_BAD_REPTATION_CONFIRM);
            // The report is sent only from the confirm dialog's OK action, so cancelling the
            // dialog sends nothing.
            Action okAction = (() => {
                AcAudioManager.PlaySe(SoundSeMain.SE_UI_OK00.Name());

                // 不信報告　ユーザ
                var req = new message.ReqBadReputationTweetUser();
              	// Reports the player shown in this window, and an information dialog confirms a
              	// successful report.
              	req.userId = item.user2.userId;
              	req.Request()
              		.Subscribe((message.ResBadReputationTweetUser res) =>
            	//--------------------------------------------------------------
                {
                    // 「不信報告を受け付けました。」
                    string info_title = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO);
                    string info_message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TIMELINE_BAD_REPTATION_SUCCESS);
                    Singleton<MainControl>.Instance.ShowInfomationDialog(info_title, info_message);
                });// Subscribe
                //--------------------------------------------------------------
            });// () => {

            Singleton<MainControl>.Instance.ShowConfirmDialog(title, text, okAction);
            //--------------------------------------------------------------
        }

        /// <summary>
        /// Closes the window. Only when the window was reopened after the guild view and
        /// onReturnAndCloseWindow is set does it run that callback first, closing on each value the
        /// callback emits. The callback's error handler does not close, so the window stays open if
        /// the callback fails.
        /// </summary>
        void CloseAndReturn()
        {
            if (item.isRedisplay && item.onReturnAndCloseWindow != null)
            {
                item.onReturnAndCloseWindow()
                .Subscribe(_ => Close(), (Exception e) => { });
            }
            else
            {
                Close();
            }
        }
    }
}
