/*
 * Shows the current user's followers as a profile list. BeforeDisplay waits for the main text
 * group, several master tables, the follow list and the follower list. It then builds one
 * ProfileItem per cached follower, most recent login first, each flagged with whether the user
 * follows them back. An empty list shows the placeholder object instead of the list. The returned
 * observable emits true on success or false if any load fails, and completes in both cases.
 */
using Cross;
using Main.CacheData;
using Main.Common;
using structure;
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
    /// フォロワー一覧.
    /// </summary>
    public class FollowerListView : MainContentView
    {
        #region UI Parameters

        [SerializeField]
        private ProfileList profileList; // プロフィールリストView

        [SerializeField]
        private GameObject imgToSearchUser; // フォロワーがいない時の表示

        #endregion UI Parameters

        /// <summary>
        /// 生成タイミング
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 前処理
        /// 必要なマスターデータをキャッシュに乗せます
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>((obs) =>
            {
                // マスターテキストをキャッシュに乗せる
                // アカウントマスターをキャッシュに乗せる
                // 必要なマスターデータをキャッシュに乗せます
                // フォロー一覧を取得する
                // フォロワー一覧を取得する

                Observable.WhenAll(
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                    ObservableMasterData.Load<AcMasterDataAccount>(),
                    ObservableMasterData.Load<AcMasterDataExItemIcon>(),
                    ObservableMasterData.Load<AcMasterDataHero>(),
                    ObservableUserData.GetFollow(true),
                    ObservableUserData.GetFollower(30d)
                ).Subscribe(
                     _ =>
                     {
                         // The follower cache is read only after every load has finished, so the
                         // result of GetFollower is already in it.
                         var profileListUser = ObservableUserData.Follower.List();

                         // 並び替え
                         var profileItemList = new List<ProfileItem>();
                         // lastLogin descending puts the most recently active follower first;
                         // followers with logins 10 and 20 come out as 20, then 10.
                         profileListUser.OrderByDescending(x => x.lastLogin).ToList().ForEach(u =>
                         {
                             // ProfileItemをListに追加
                             var profileItem = new ProfileItem();
                             profileItem.user = u;
                             // The follow flag is checked against the current user's data, which
                             // GetFollow(true) loaded in the same WhenAll.
                             profileItem.follow = UserEx.IsFollow(ObservableUserData.User, u.userId);
                             profileItemList.Add(profileItem);
                         });

                         // リストビューに伝達
                         profileList.SetData(profileItemList);

                         // True only when there are no followers; then the placeholder is shown
                         // and the list hidden, otherwise the reverse.
                         bool searchMessage = profileItemList.Any() != true;
                         imgToSearchUser.SetActive(searchMessage);
                         profileList.gameObject.SetActive(!searchMessage);

                         obs.OnNext(true);
                         obs.OnCompleted();
                     },
                     e =>
                     {
                         // A failed load is reported as false instead of an error, so the caller
                         // gets a value and a completion either way.
                         obs.OnNext(false);
                         obs.OnCompleted();
                     }
                );
                // The returned disposable does nothing, so unsubscribing does not stop the loads
                // started above.
                return Disposable.Create(() => { });
            });
        }
    }
}
