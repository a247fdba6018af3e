/*
 * Drives the screen shown while waiting for a ranked or ENJOY-mode match. BeforeDisplay fills in
 * the arena label, the hero sprite and four deck cards from MainControl's Args. Once the view has
 * finished showing, Start's handler either treats an arena-room match as already joined or, after
 * delaySec, sends a join request built from the same Args. The joinedMatching flag and the
 * joinMatching subscription are shared with OnBackButton, which cancels a pending join and, if the
 * match was joined, sends a leave request before going back. Server pushes and a lost connection
 * both return to the previous view with an information dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using message;
using Network;
using UnityEngine;
using UniRx;
using Main.Common;
using Network.WebSocket;
using Main.Windows;

namespace Main.Battle.Rank
{
    class WaitingRankMatch : MainContentView
    {
        [SerializeField] private Button btnTerminate;
        [SerializeField] private Text txtArenaType;
        [SerializeField] private Image imgHero;
        [SerializeField] private CardIcon card1;
        [SerializeField] private CardIcon card2;
        [SerializeField] private CardIcon card3;
        [SerializeField] private CardIcon card4;
        /// <summary>
        /// Seconds to wait after the view has completed before the join request is sent.
        /// </summary>
        [SerializeField] private double delaySec;
        /// <summary>
        /// Set once the server accepts the join, or straight away for an arena-room match; it
        /// decides whether going back must send a leave request.
        /// </summary>
        private bool joinedMatching = false;
        /// <summary>
        /// The delayed join subscription, kept so that backing out can dispose it.
        /// </summary>
        private IDisposable joinMatching = null;

        /// <summary>
        /// The mini-game and matching-progress displays follow this view's visibility only when the
        /// AcMiniGameManager singleton is valid; progress is shown only for a FOWARD_IN fade and is
        /// cleared on every change.
        /// </summary>
        public override void SetVisible(FadeType fadeType)
        {
            base.SetVisible(fadeType);
            if (Singleton<AcMiniGameManager>.IsValid)
            {
                Singleton<AcMiniGameManager>.Instance.SetVisible(fadeType);
                Singleton<AcMatchingProgress>.Instance.SetVisible(fadeType == FadeType.FOWARD_IN);
                Singleton<AcMatchingProgress>.Instance.Clear();
            }
        }

        protected override void Start()
        {
            base.Start();
            
            // Runs each time the view finishes displaying; resetting joinedMatching first keeps a
            // value from an earlier visit out of this one.
            OnViewComplate.AsObservable().Subscribe(_ =>
                {
                    joinedMatching = false;
                    // No join request is sent for an arena-room match, but it still counts as
                    // joined, so backing out sends a leave request.
                    if (MainControl.Instance.Args().ArenaRoomMatch)
                    {
                        joinedMatching = true;
                    }
                    else
                    {
                        // ENJOY mode uses the CUSTOM arena type and every other mode uses BATTLE;
                        // OnBackButton repeats the same choice for the leave request.
                        structure.ArenaType arenaType = structure.ArenaType.BATTLE;
                        if (MainControl.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
                        {
                            arenaType = structure.ArenaType.CUSTOM;
                        }

                        int arenaId = MainControl.Instance.Args().ArenaId;
                        int heroId = MainControl.Instance.Args().HeroId;
                        int costumeId = MainControl.Instance.Args().VariationNo;
                        int deckIndex = MainControl.Instance.Args().DeckIndex;
                        // The matching time is param1 of the HOME_MATCHING record, truncated to
                        // whole seconds by the int cast, so 30.9 becomes 30.
                        int matchingTimeSecond = (int)AcMasterDataAll.GetById("HOME_MATCHING").param1;

                        var request = new ReqJoinRankMatching();
                        request.arenaType = arenaType;
                        request.arenaId = arenaId;
                        request.heroId = heroId;
                        request.deckNo = deckIndex;
                        request.costumeId = costumeId;
                        request.useBot = false;
                        request.matchingTime = matchingTimeSecond;
                        request.deviceScore = InGameProfiler.Instance.GetLastPerformanceScore();

                        // Delay followed by SelectMany sends the socket request only after
                        // delaySec, so disposing joinMatching during the wait keeps it from being
                        // sent.
                        joinMatching =
                            Observable.ReturnUnit()
                                .Delay(TimeSpan.FromSeconds(delaySec))
                                .SelectMany(_2 => ObservableSocket.Request(request))
                                .Subscribe(res =>
                                    {
                                        // A null response leaves joinedMatching false.
                                        if (res != null)
                                        {
                                            // 推奨外の対戦ルールならダイアログを表示する.
                                            if (request.arenaType == structure.ArenaType.CUSTOM &&
                                                res.ngList.Count > 0)
                                            {
                                                var customArenaRecord =
                                                    AcMasterDataArenaEnjoyMatch.Instance.GetById(request.arenaId);
                                                var selectBattleRuleList =
                                                    new List<AcMasterDataArenaCustomRuleRecord>();
                                                // A missing arena record gives an empty rule list
                                                // instead of an exception.
                                                if (customArenaRecord != null)
                                                {
                                                    selectBattleRuleList.AddRange(
                                                        AcMasterDataArenaCustomRule.Instance.GetRuleListById(
                                                            customArenaRecord.rule_list));
                                                }

                                                var context = new BattleRegulationConfirm.OpenContext
                                                {
                                                    isCustom = true,
                                                    regulations =
                                                        new common.BattleRegulationList().FromCustomRuleList(
                                                            selectBattleRuleList),
                                                    ngTypes = res.ngList,
                                                    type = CacheData.ObservableUserData.EBattleRegulationEditType
                                                        .Custom
                                                };
                                                Singleton<WindowsManager>.Instance
                                                    .Show<BattleRegulationConfirm,
                                                        BattleRegulationConfirm.OpenContext>(context);
                                                MainControl.Instance.BackwardView();
                                            }
                                            else
                                            {
                                                joinedMatching = true;
                                            }
                                        }
                                    }, e =>
                                    {
                                        // A failure shows the error and leaves the screen with
                                        // joinedMatching still false, so no leave request follows.
                                        MainControl.Instance.ShowInfomationDialog(e, null);
                                        MainControl.Instance.BackwardView();
                                    });
                    }
                });

            // The socket trigger is added to this game object at run time, and its rank-match
            // pushes end the wait.
            var socketTrigger = this.gameObject.AddComponent<ObservableSocketTrigger>();
            socketTrigger.OnRankMatchAsObservable().Subscribe(msg =>
                {
                    switch (msg.type)
                    {
                        // End, cancel and timeout share one message, while abnormal termination
                        // has its own; each listed case goes back before showing its dialog, and
                        // other event types are ignored.
                        case PshRankMatch.EventType.END:
                        case PshRankMatch.EventType.WAITING_CANCEL:
                        case PshRankMatch.EventType.WAITING_TIMEOUT:
                            MainControl.Instance.BackwardView();
                            MainControl.Instance.ShowInfomationDialog(
                                AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO),
                                AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ARENA_WAITING_MSG_01), null);
                            break;
                        case PshRankMatch.EventType.WAITING_ABNORMAL_TERMINATION:
                            MainControl.Instance.BackwardView();
                            MainControl.Instance.ShowInfomationDialog(
                                AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO),
                                AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ARENA_WAITING_MSG_02), null);
                            break;
                    }
                });
        }

        public override bool UseMainArgs()
        {
            return true;
        }

        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            // Cleared on every display; the OnViewComplate handler sets it again only when it
            // schedules a join request.
            joinMatching = null;
            if (MainControl.Instance.Args().RankMatchMode == RankMatchMode.RANKMATCH)
            {
                txtArenaType.text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_BATTLE_UI_BATTLE_ARENA);
            }
            else
            {
                txtArenaType.text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_BATTLE_UI_EVENT);
            }

            string fileName = AcMasterDataHero.Instance.GetMenuListImageFileById(MainControl.Instance.Args().HeroId);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(fileName, true)
                .Subscribe(obj =>
                {
                    imgHero.sprite = obj;
                });

            // The deck is looked up by Args.DeckIndex, and each of its four card ids is resolved
            // through the cached card data.
            structure.DeckInfo deck = CacheData.ObservableUserData.Deck.Get(MainControl.Instance.Args().DeckIndex);
            card1.SetData(CacheData.ObservableUserData.Card.Get(deck.card1));
            card2.SetData(CacheData.ObservableUserData.Card.Get(deck.card2));
            card3.SetData(CacheData.ObservableUserData.Card.Get(deck.card3));
            card4.SetData(CacheData.ObservableUserData.Card.Get(deck.card4));

            return base.BeforeDisplay(preview);
        }

        /// <summary>
        /// A pending delayed join is cancelled first; if no join completed, going back works as
        /// normal.
        /// </summary>
        public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
        {
            if (joinMatching != null)
            {
                joinMatching.Dispose();
            }
            if (!joinedMatching)
            {
                return base.OnBackButton(preview);
            }
            // When joined, a leave request is sent first. Success emits true and then runs the
            // base back handling, while failure shows the error and emits false.
            return Observable.Create<bool>(
                observer =>
                    {
                        structure.ArenaType arenaType = structure.ArenaType.BATTLE;
                        if (MainControl.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
                        {
                            arenaType = structure.ArenaType.CUSTOM;
                        }

                        var request = new ReqLeaveRankMatching();
                        request.arenaType = arenaType;

                        ObservableSocket.Request(request).Subscribe(res =>
                            {
                                observer.OnNext(true);
                                observer.OnCompleted();
                                base.OnBackButton(preview);
                            }, e =>
                            {
                                MainControl.Instance.ShowInfomationDialog(e, null);
                                observer.OnNext(false);
                                observer.OnCompleted();
                            });

                        // Disposing the returned observable does not cancel the leave request.
                        return Disposable.Create(() =>
                            {

                            });
                    });
        }

        /// <summary>
        /// A lost connection backs out with the same message as a cancel or timeout; a reconnect
        /// does nothing here.
        /// </summary>
        public override void OnConnect(bool connect)
        {
            if (!connect)
            {
                MainControl.Instance.BackwardView();
                MainControl.Instance.ShowInfomationDialog(
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO),
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ARENA_WAITING_MSG_01), null);
            }
        }
    }

}
