/*
 * Lets the user share their own friend code and redeem someone else's. Start wires three buttons.
 * Copy puts the cached friendCode on the clipboard, and invite formats a master text with that
 * code and passes it to the social share call. Submit sends the typed code as a WebSocket request.
 * A successful redeem shows a dialog and merges the returned profile into the cached follow and
 * follower data and their counters, skipping entries that are already present. BeforeDisplay loads
 * the main text group and the account master, then writes the cached friendCode into the label,
 * emitting true or false and completing.
 */
using Common.Struct;
using Main.CacheData;
using Main.Common;
using structure;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Community.User
{
    /// <summary>
    /// 友達招待.
    /// </summary>
    public class FriendInviteView : MainContentView
    {
        #region Definition

        /// <summary>
        /// Serializable lets Unity show this nested group of references for the own-code panel in
        /// the Inspector, so they can be assigned together there.
        /// </summary>
        [Serializable]
        public class UserCodeViewController
        {
            [SerializeField]
            public Text m_TextUserCode;

            [SerializeField]
            public Button m_ButtonCopy;

            [SerializeField]
            public Button m_ButtonInvite;
        }

        /// <summary>
        /// Same pattern for the panel where another user's code is typed and submitted.
        /// </summary>
        [Serializable]
        public class InputCodeViewController
        {
            [SerializeField]
            public InputField m_InputFieldFriendCode;

            [SerializeField]
            public Button m_ButtonSubmit;
        }

        #endregion Definition

        #region Properties

        [SerializeField]
        private UserCodeViewController m_UserCode;

        [SerializeField]
        private InputCodeViewController m_InputCode;

        #endregion Properties

        #region MainContentView Method

        protected override void Start()
        {
            base.Start();

            // コードコピー
            m_UserCode.m_ButtonCopy.OnClickAsObservable().Subscribe(_ =>
            {
                UniClipboard.SetText(ObservableUserData.User.friendCode);
            });

            Action<string> Share = (inviteMessage) =>
            {
                // ソーシャルにシェアする
                SocialConnector.SocialConnector.Share(inviteMessage);
            };

            // コード送信
            m_UserCode.m_ButtonInvite.OnClickAsObservable().Subscribe(_ =>
            {
                // The master text is used as a format string, and any {0} in it is replaced by the
                // friend code; a text "Code: {0}" with code ABC123 gives "Code: ABC123".
                string str = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_COMMUNITY_FRIEND_INVITE_SEND);
                string inviteMessage = string.Format(str, ObservableUserData.User.friendCode);
                Share(inviteMessage);
            });

            // コード入力
            m_InputCode.m_ButtonSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                var requset = new message.ReqFriendInvite();
                // The field text is sent unchanged, exactly as typed.
                requset.friendCode = m_InputCode.m_InputFieldFriendCode.text;
                Network.WebSocket.ObservableSocket.Request(requset).AsObservable().Subscribe(res =>
                {
                    string HeadText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_COMMUNITY_FRIEND_INVITE_DIALOG_HEAD);
                    string BodyText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_COMMUNITY_FRIEND_INVITE_RECV);
                    // The success dialog appears before the cache update and is shown even when no
                    // profile comes back.
                    Singleton<MainControl>.Instance.ShowInfomationDialog(HeadText, BodyText, null);

                    var followUserProfile = res.followUserProfile;
                    // When the response carries no profile, the caches and counters are left as
                    // they are.
                    if (followUserProfile != null)
                    {
                        // フォロー追加
                        var isFollowExists = CacheData.ObservableUserData.Follow.List().Any(i => i.profile.userId == followUserProfile.profile.userId);
                        if (isFollowExists == false)
                        {
                            CacheData.ObservableUserData.Follow.Add(followUserProfile);
                            CacheData.ObservableUserData.User.followNum++;
                        }

                        // The follower check uses the FollowerId list, so Follower and FollowerId
                        // must be appended together to stay in step.
                        var isFollowerExists = CacheData.ObservableUserData.FollowerId.List().Any(i => i == followUserProfile.profile.userId);
                        if (isFollowerExists == false)
                        {
                            CacheData.ObservableUserData.Follower.Add(followUserProfile.profile);
                            CacheData.ObservableUserData.FollowerId.Add(followUserProfile.profile.userId);

                            // followerNum grows only together with the two list additions, keeping
                            // the counter matched to the cached entries.
                            CacheData.ObservableUserData.User.followerNum++;
                        }
                    }
                }, e =>
                {
                    // Any request error shows the same heading with an error body and leaves the
                    // caches untouched.
                    string HeadText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_COMMUNITY_FRIEND_INVITE_DIALOG_HEAD);
                    string BodyText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_COMMUNITY_FRIEND_INVITE_RECV_ERROR);
                    Singleton<MainControl>.Instance.ShowInfomationDialog(HeadText, BodyText, null);
                });
            });
        }

        /// <summary>
        /// 前処理.
        /// 必要なマスターデータをキャッシュに乗せます
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>((obs) =>
            {
                // マスターテキストをキャッシュに乗せる
                // アカウントマスターをキャッシュに乗せる
                Observable.WhenAll(
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                    ObservableMasterData.Load<AcMasterDataAccount>()
                ).Subscribe(_ =>
                {
                    m_UserCode.m_TextUserCode.text = ObservableUserData.User.friendCode;

                    obs.OnNext(true);
                    obs.OnCompleted();
                },
                e =>
                {
                    obs.OnNext(false);
                    obs.OnCompleted();
                });

                return Disposable.Create(() => { });
            });
        }

        #endregion MainContentView Method
    }
}
