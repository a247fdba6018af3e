/*
 * Content view that subscribes to the click streams of its search, create and management buttons
 * in Start. Before it is shown, it loads the same three master-data tables and the follow and
 * follower lists in parallel. BeforeDisplay emits true once all five loads finish and false if any
 * of them fails, and it completes in both cases.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Main.CacheData;
using Main.Common;
using Main.Community.UserGuild.Search;
using Main.Windows;
namespace Main.Community.User
{
    /// <summary>
    /// ギルド加入前の一覧
    /// </summary>
    public class GuildView : MainContentView
    {
        [SerializeField] private Button btnSearch;
        [SerializeField] private Button btnCreate;
        [SerializeField] private Button btnManagement;
        public GuildView()
        {
        }

        protected override void Start()
        {
            base.Start();
            // 検索
            btnSearch.OnClickAsObservable()
                     .Subscribe(_ =>
                     {
                     });
            // 作成
            btnCreate.OnClickAsObservable()
                     .Subscribe(_ =>
                     {
                     });
            // 管理
            btnManagement.OnClickAsObservable()
                         .Subscribe(_ =>
                         {
                         });
        }

        /// <summary>
        /// The preview argument is not read, so the result depends only on the five loads.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
                // WhenAll emits once after every source completes and errors as soon as any one
                // source errors, which routes to the false branch below.
                Observable
                    .WhenAll(
                        ObservableMasterData.Load<AcMasterDataAccount>(),
                        ObservableMasterData.Load<AcMasterDataExItemIcon>(),
                        ObservableMasterData.Load<AcMasterDataHero>(),
                        ObservableUserData.GetFollow(true),
                        ObservableUserData.GetFollower(true)
                    )
                    .Subscribe(
                    _ =>
                    {
                        obs.OnNext(true);
                        obs.OnCompleted();
                    },
                    e =>
                    {
                        obs.OnNext(false);
                        obs.OnCompleted();
                    });
                // Returning an empty disposable means unsubscribing does not stop the loads that
                // are still running.
                return Disposable.Empty;
            });
        }
    }
}
