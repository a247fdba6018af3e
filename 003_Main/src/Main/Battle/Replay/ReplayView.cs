/*
 * Loads the replay screen's featured and latest replay lists before the view is shown. The icon,
 * card and hero master data load first, then a replay request asks for the configured counts.
 * Featured rank replays come first and featured custom replays after them in the featured list.
 * The latest replays are also stored in the game status.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using structure;
namespace Main.Battle.Replay
{
    public class ReplayView : Common.MainContentView
    {
        /// <summary>
        /// Counts sent to the server as featuredCount and latestCount.
        /// </summary>
        public int FeaturedCount;
        public int LatestCount;
        #region PRIVATE_VARIABLES
        [SerializeField] private ReplayList featuredList;
        [SerializeField] private ReplayList latestList;
        [SerializeField] private Text txtOwnName;
        #endregion // PRIVATE_VARIABLES

        #region GAME_CALLBACKS

        protected override void Start()
        {
            base.Start();
        }
        #endregion // GAME_CALLBACKS

        #region VIRTUAL_METHODS
        
        /// <summary>
        /// Emits true only after both the master data and the replay request succeed, and false if
        /// either fails, then completes.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(Common.MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
                //各データの読み込みが終了したらソケットを繋ぐ
                var load = Observable.WhenAll(
                    CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(),
                    CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
                    CacheData.ObservableMasterData.Load<AcMasterDataHero>()
                    );
                load.Subscribe(_ => {
                    var req = new message.ReqGetReplay();
                    req.featuredCount = FeaturedCount;
                    req.latestCount = LatestCount;
                    // The request is sent only after all three master tables load, because the
                    // replay components need them to resolve sprites.
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r=>{
                        this.txtOwnName.text = CacheData.ObservableUserData.User.Name();
                        List<BattleReplayInfo> list = new List<BattleReplayInfo>();
                        list.AddRange(r.featuredRankReplays );
                        list.AddRange(r.featuredCustomReplays );
                        this.featuredList.SetData(list);
                        this.latestList.SetData(r.latestReplays);
                        // Clears the stored replay info before adding, so it holds only this
                        // response's latest replays.
                        Singleton<AcGameStatus>.Instance.ClearReplayBattleInfo();
                        Singleton<AcGameStatus>.Instance.AddReplayBattleInfo(r.latestReplays);
                        obs.OnNext(true); 
                        obs.OnCompleted();
                    }, e => { obs.OnNext(false);
                        obs.OnCompleted();
                    });
                }, e => { obs.OnNext(false);
                    obs.OnCompleted();
                });
                // Disposing the subscription does not cancel the loads or the request.
                return Disposable.Create(() => { });
            });
        }
        #endregion // VIRTUAL_METHODS

        #region EVENT_HANDLERS

        #endregion // EVENT_HANDLERS

        #region PRIVATE_METHODS

        #endregion // PRIVATE_METHODS
    }
}
