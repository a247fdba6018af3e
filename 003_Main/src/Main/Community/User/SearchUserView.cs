/*
 * Searches players by name and shows recommendations until the first search. BeforeDisplay resets
 * the view to the recommendation list with an empty name field. It then loads the main text group,
 * master tables, follow data and follower ids before filling the recommendation list. Pressing
 * search switches to the profile list and sends the name field text to the server. The results are
 * listed with the most recent login first, each marked with whether the user follows them, and an
 * empty result opens an information dialog.
 */
using AllafenFramework.Extensions;
using Main.CacheData;
using Main.Common;
using message;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Main.Community.User
{
    /// <summary>
    /// プレイヤー検索.
    /// </summary>
    public class SearchUserView : MainContentView
    {
        #region UI Parameters

        [SerializeField]
        private InputField nameField; // 入力用

        [SerializeField]
        private Button btnSearch; // 検索用

        [SerializeField]
        private RecommendList recommendList; // おすすめリストView

        [SerializeField]
        private ProfileList profileList; // プロフィールリストView

        #endregion UI Parameters

        /// <summary>
        /// 何か入力されたか
        /// </summary>
        private string tmpName;

        /// <summary>
        /// 生成タイミング
        /// </summary>
        protected override void Start()
        {
            base.Start();

            btnSearch.OnClickAsObservable().Subscribe(_ =>
            {
                // Only the first search after display swaps the lists; later searches keep the
                // profile list visible and replace its data.
                if (profileList.gameObject.activeSelf == false)
                {
                    recommendList.gameObject.SetActive(false);
                    profileList.gameObject.SetActive(true);
                }

                var req = new ReqSearchUser()
                {
                    words = nameField.text,
                };
                // Each click sends a new request; results are applied in whatever order responses
                // arrive.
                Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                {
                    // 並び替え
                    var list = new List<ProfileItem>();
                    // lastLogin descending puts the most recently active player first, the same
                    // order the follower list uses.
                    r.profile.OrderByDescending(x => x.lastLogin).ToList().ForEach(u =>
                    {
                        // ProfileItemをListに追加
                        var profileItem = new ProfileItem()
                        {
                            user = u,
                            follow = UserEx.IsFollow(ObservableUserData.User, u.userId),
                        };
                        list.Add(profileItem);
                    });

                    // リストビューに伝達
                    profileList.SetData(list);

                    // The list is set even when empty, so earlier results are cleared before the
                    // dialog appears.
                    if (list.Count == 0)
                    {
                        Singleton<MainControl>.Instance.ShowInfomationDialog(
                            AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO),
                            AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_PLAYER_MSG_01),
                            null
                        );
                    }
                }, e =>
                {
                    // Request errors are dropped: the previous list stays on screen and no dialog
                    // is shown.
                    return;
                });
            });
        }

        /// <summary>
        /// 前処理.
        /// 必要なマスターデータをキャッシュに乗せます
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            // This reset runs immediately when BeforeDisplay is called, before any loading, so the
            // view returns to recommendations even if a load later fails.
            recommendList.gameObject.SetActive(true);
            profileList.gameObject.SetActive(false);
            nameField.text = string.Empty;

            return Observable.Create<bool>((obs) =>
           {
               // マスターテキストをキャッシュに乗せる
               // アカウントマスターをキャッシュに乗せる
               // 必要なマスターデータをキャッシュに乗せます
               var obsList = Observable.WhenAll(
                   ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                   ObservableMasterData.Load<AcMasterDataAccount>(),
                   ObservableMasterData.Load<AcMasterDataExItemIcon>(),
                   ObservableMasterData.Load<AcMasterDataHero>(),
                   ObservableUserData.GetFollow(true),
                   ObservableUserData.GetFollowerId(true)
               );

               obsList.Subscribe(
                   _ => {
                       // Recommendations are filled only after all loads succeed; on failure the
                       // list keeps its previous data.
                       recommendList.SetData(3);

                       obs.OnNext(true);
                       obs.OnCompleted();
                   },
                   e =>
                   {
                       obs.OnNext(false);
                       obs.OnCompleted();
                   }
               );

               // The disposable is empty, so unsubscribing does not cancel the pending loads.
               return Disposable.Create(() => { });
           });
        }
    }
}
