/*
 * Content view whose pre-display step waits for three master-data tables and the user's follow and
 * follower lists to load together, then reports readiness as a single boolean. A failure in any
 * load becomes false instead of an error, so a subscriber sees one value and then completion
 * whether the loads succeed or fail.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Main.CacheData;
using Main.Common;
using Main.Windows;
namespace Main.Community.User
{
    /// <summary>
    /// ギルド加入した後の一覧
    /// </summary>
    public class GuildCloseView : MainContentView
    {
        [SerializeField] private Button btnSearch;
        [SerializeField] private Button btnCreate;
        [SerializeField] private Button btnManagement;

        public GuildCloseView()
        {
        }

        protected override void Start()
        {
            base.Start();
        }

        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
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
                        // A failing load lands here, its exception is dropped, and the view
                        // reports not ready.
                        obs.OnNext(false);
                        obs.OnCompleted();
                    });
                // The inner subscription is not kept, so disposing the returned subscription does
                // not cancel loads already in progress.
                return Disposable.Empty;
            });
        }
    }
}
