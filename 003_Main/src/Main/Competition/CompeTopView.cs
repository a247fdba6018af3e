/*
 * Drives the competition room's top screen. On display it plays a transition, downloads changed
 * asset bundles, loads master data, user data and effects, requests the room info (and the result
 * once the room is finished), initialises matching and the environment, and then builds every
 * widget from one shared CompeTopState. That state and the cached result response are read by
 * UpdateView, which refreshes the widgets after each change. When the countdown expires,
 * _onFinishCountdown moves the room from ENTERABLE to UNDER_WAY, then AGGREGATION, then FINISHED,
 * on the client side. Disconnects, app resume and returns from other views schedule _reconnect.
 * Going back stops matching and push, then tears down the effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Network.WebSocket;
using Main.Common;
using Main.Util;
using Main.CacheData;

namespace Main.Competition
{
    public class CompeTopView : MainContentView
    {
        private const string EFFECT_PACK_NAME = "Fx/fx_compe_pack";

        [SerializeField] private CompeTopPushManager m_pushManager;
        [SerializeField] private CompeTopMatchingManager m_matchingManager;
        [SerializeField] private CompeTopEnvironment m_compeEnvironment;
        [SerializeField] private Text m_txtCompeName;
        [SerializeField] private Text m_txtOwnerName;
        [SerializeField] private CompeTopCountdown m_countdown;
        [SerializeField] private CompeTopEntryCircle m_entryCircle;
        [SerializeField] private CompeTopJustJoinList m_justJoinList;
        [SerializeField] private CompeTopResultEffect m_resultEffect;
        [SerializeField] private CompeTopStartEffect m_startEffect;
        [SerializeField] private CompeEffectCommon m_finishEffect;
        [SerializeField] private CompeTopTabMenu m_tabMenu;
        [SerializeField] private CompeTopSubButton m_subButton;
        [SerializeField] private CompeTopMainButton m_mainButton;
        [SerializeField] private Button m_btnDetail;
        [SerializeField] private GameObject m_goFooterButtonRoot;
        [SerializeField] private Button m_btnClose;

        //ホーム環境演出
        [SerializeField] private HomeEnvironment m_homeEnvironment;

        /// <summary>
        /// Length in seconds passed to ShowAndWaitEffect. BeforeDisplay also waits this long again
        /// before it hides the transition effect.
        /// </summary>
        [SerializeField] private float m_transitionDuration = 0.3f;

        /// <summary>
        /// Room id set by Ready. It is sent as roomId in every request and is the key for menu list
        /// updates, so Ready must run before BeforeDisplay.
        /// </summary>
        private int m_targetCompeId;
        /// <summary>
        /// Status from Ready. It is passed to m_state.Init together with every room info response.
        /// </summary>
        private common.CompeUserStatus m_userStatus;
        /// <summary>
        /// Cached result response; null means it has not been fetched. BeforeDisplay resets it, and
        /// _requestCompeResultAsObservable skips the request while it is set.
        /// </summary>
        private message.ResGetCompetitionResult m_resCompeResult;
        /// <summary>
        /// Shared room state. _requestCompeInfoAsObservable fills it and every widget reads it; the
        /// countdown handler also overwrites competitionState locally.
        /// </summary>
        private CompeTopState m_state = new CompeTopState();
        /// <summary>
        /// Timer subscription of the pending reconnect. Only the timer is held here, so a request
        /// chain that has already started is not cancelled by disposing it.
        /// </summary>
        private System.IDisposable m_disposableResume;
        /// <summary>
        /// True from the moment the reconnect timer fires until that request chain succeeds or
        /// fails. While it is set, further _reconnect calls only run their callback.
        /// </summary>
        private bool m_isReconnecting;

        /// <summary>
        /// Callbacks queued by the remove-and-back dialogs. All of them run when the single dialog
        /// is tapped, and the list is cleared only in BeforeDisplay.
        /// </summary>
        private List<Action> m_onTapRemoveAndBack = new List<Action>();
        /// <summary>
        /// Set when a remove-and-back dialog opens and reset only in BeforeDisplay, so at most one
        /// such dialog is shown per display of this view.
        /// </summary>
        private bool m_isOpenRemoveAndBackDialog;


        /// <summary>
        /// Runs the load pipeline inside Observable.Create, so nothing starts until a subscriber
        /// appears. Each SelectMany step waits for the previous one, and the first error skips the
        /// rest and goes to the error handler.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
                // Clears per-display state so the result, dialog flag, queued callbacks and room
                // state of an earlier display do not carry over.
                this.hideBackButton = true;
                this.m_resCompeResult = null;
                this.m_isOpenRemoveAndBackDialog = false;
                this.m_onTapRemoveAndBack.Clear();
                this.m_state.Clear();
                Singleton<AcSceneManager>.Instance.PlayOpenTransition();
                Singleton<HomeTransitionEffect>.Instance
                        .ShowAndWaitEffect(this.m_transitionDuration)
                        .SelectMany(_ =>
                        {
                            LcAssetBundleLoaderEx.Instance.SetDirty(false);
                            return LcAssetBundleLoaderEx.Instance.DownloadAllChangedAssetsAsObservable();
                        })
                        .SelectMany(_ =>
                        {
                            // WhenAll waits for every load and effect preload together. If any of
                            // them fails, the whole display fails.
                            return Observable.WhenAll(
                                ObservableMasterData.Load<AcMasterDataAll>(),
                                ObservableMasterData.Load<AcMasterDataCompeReward>(),
                                ObservableMasterData.Load<AcMasterDataReward>(),
                                ObservableMasterData.Load<AcMasterDataChip>(),
                                ObservableMasterData.Load<AcMasterDataCard>(),
                                ObservableMasterData.Load<AcMasterDataCardSkill>(),
                                ObservableMasterData.Load<AcMasterDataHero>(),
                                ObservableMasterData.Load<AcMasterDataNgword>(),
                                ObservableMasterData.Load<AcMasterDataCustomRule>(),
                                ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                                ObservableMasterData.LoadText(TEXT_GROUP_INDEX.NETWORK),
                                ObservableUserData.GetHero(true),
                                ObservableUserData.GetCard(true),
                                ObservableUserData.GetDeck(true),
                                Singleton<CompeEffectManager>.Instance.InitAndPreLoadEffect());
                            })
                        .SelectMany(_requestCompeInfoAsObservable(this.m_targetCompeId)) // ルームの状態を要求しておく
                        .SelectMany(this.m_matchingManager.Init(this.m_state))
                        .SelectMany(this.m_compeEnvironment.Init())
                        .Subscribe(_ =>
                        {
                            // The widgets must be initialised with the state before UpdateView
                            // refreshes them; _initView also may start the result effect with
                            // aIsFirst true.
                            this._initView(this.m_state);
                            this.UpdateView();

                            // Completes only after a second transition-length delay, so the view
                            // is already built before the effect hides and the caller continues.
                            Observable.Timer(TimeSpan.FromSeconds(this.m_transitionDuration)).Subscribe(__ =>
                            {
                                Singleton<HomeTransitionEffect>.Instance.HideEffect();
                                obs.OnNext(true);
                                obs.OnCompleted();
                            });
                        }, e =>
                        {
                            // On failure the footer progress is restored for the previous view and
                            // the effect is hidden before the error is passed on.
                            Singleton<FooterMenu>.Instance.UpdateCompeProgress(preview);
                            Singleton<HomeTransitionEffect>.Instance.HideEffect();
                            obs.OnError(e);
                        });
                return Disposable.Empty;
            });
        }

        public override void BeforeDisplayOnBack(MainContentView preview)
        {
            // The flag is consumed here, and the reconnect starts immediately without a callback.
            // _initView clears the same flag on a full display.
            if (Singleton<MainControl>.Instance.Args().CompeNeedReconnect)
            {
                Singleton<MainControl>.Instance.Args().CompeNeedReconnect = false;
                this._reconnect(0f, null);
            }
        }

        /// <summary>
        /// Stops matching and then push notifications, and emits true only once the back procedure
        /// has run. A room-deleted error removes the room from the list and the joined set before
        /// leaving. A used-item conflict also leaves. Every other error emits false, so the view
        /// stays.
        /// </summary>
        public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
                this.m_matchingManager.Stop(this.m_targetCompeId, false)
                    .SelectMany(this.m_pushManager.ReqPushStopAsObservable())
                    .Subscribe(_ =>
                    {
                        this._onBackProc(preview, obs);

                    }, e =>
                    {
                        ResultException ex = e as ResultException;
                        if (ex != null)
                        {
                            if (CompeUtility.IsRoomDeletedError(ex))
                            {
                                Singleton<CompeMenuManager>.Instance.ListView.RemoveAndUpdate(this.m_targetCompeId);
                                ObservableUserData.RemoveJoinCompe(this.m_state.RoomInfo.roomId);
                                this._onBackProc(preview, obs);
                            }
                            else if (ex.Result() == message.Result.CONFLICT_COMPE_ROOM_USED_ITEM)
                            {
                                // 消費予約アイテムを使用すると問答無用で終了と判定させています...
                                this._onBackProc(preview, obs);
                            }
                            else
                            {
                                obs.OnNext(false);
                                obs.OnCompleted();
                            }
                        }
                        else
                        {
                            obs.OnNext(false);
                            obs.OnCompleted();
                        }
                    });
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Finished rooms are dropped from the joined set; otherwise the menu gets the current
        /// member count. Effects, countdown, sound and reconnect are then torn down before the
        /// closing transition plays.
        /// </summary>
        private void _onBackProc(MainContentView aPreView, UniRx.IObserver<bool> aObserver)
        {
            if (this.m_state.RoomInfo.competitionState == common.CompetitionState.FINISHED)
            {
                Singleton<CompeMenuManager>.Instance.ListView.FinishAndUpdate(this.m_targetCompeId);
                ObservableUserData.RemoveJoinCompe(this.m_state.RoomInfo.roomId);
            }
            else
            {
                Singleton<CompeMenuManager>.Instance.ListView.UpdateJoinedMemberNum(this.m_state.RoomInfo.roomId, this.m_state.Member.Count);
            }

            this.m_compeEnvironment.Revert();
            Singleton<CompeEffectManager>.Instance.Clear();
            Singleton<CompeEffectManager>.Instance.SetEnable(false);
            Singleton<CompeEffectManager>.Instance.gameObject.SetActive(false);

            this.m_countdown.StopCount();
            this._stopSe();
            this._disposeReconnect();
            
            //ホーム環境演出
            if (this.m_homeEnvironment != null)
            {
                this.m_homeEnvironment.SetParticle(true);
            }

            Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(this.m_transitionDuration).Subscribe(__ =>
            {
                this.m_compeEnvironment.PlayBackCameraAnimation();
                Singleton<HomeTransitionEffect>.Instance.HideEffect();

                aObserver.OnNext(true);
                aObserver.OnCompleted();
                // Runs only after the observer completes, inside the transition callback.
                base.OnBackButton(aPreView);
            });
        }

        public override void SetVisible(FadeType aFadeType)
        {
            // FOWARD_OUT pauses the scene, stops the countdown and sound, cancels any pending
            // reconnect and pauses matching; the Subscribe is needed to start that pause.
            // BACKWARD_IN resumes only the environment and the result effect, and does not restart
            // the countdown.
            switch (aFadeType)
            {
                case FadeType.FOWARD_OUT:
                    this.m_compeEnvironment.Pause();
                    this.m_resultEffect.Pause();
                    this.m_countdown.StopCount();
                    this._stopSe();
                    this._disposeReconnect();
                    this.m_matchingManager.Pause(this.m_targetCompeId).Subscribe();
                    break;

                case FadeType.BACKWARD_IN:
                    this.m_compeEnvironment.Resume();
                    this.m_resultEffect.Resume();
                    break;
            }

            base.SetVisible(aFadeType);
        }

        public override void OnConnect(bool aConnect)
        {
            Debug.Log("CompeTopView.OnConnect : " + aConnect);

            // Only a lost connection triggers a reconnect. It waits param2 of the
            // COMPE_REQUEST_WAIT_TIME record, while OnApplicationPause uses param1 of the same
            // record.
            if (!aConnect)
            {
                float waitTime = AcMasterDataAll.GetById("COMPE_REQUEST_WAIT_TIME").param2;
                this._reconnect(waitTime, null);
            }
        }

        /// <summary>
        /// Only stores the values. They are read later by BeforeDisplay and every request.
        /// </summary>
        public void Ready(int aTargetCompeId, common.CompeUserStatus aUserStatus)
        {
            this.m_targetCompeId = aTargetCompeId;
            this.m_userStatus = aUserStatus;
        }

        public void UpdateView()
        {
            // Stops the key spark in every state other than UNDER_WAY.
            if (this.m_state == null)
            {
                return;
            }

            if (this.m_state.RoomInfo.competitionState != common.CompetitionState.UNDER_WAY)
            {
                Singleton<CompeEffectManager>.Instance.StopEffectKeySpark();
            }

            // The team effect plays only for a joined user before any result effect has started.
            // For example, a blue-team member in AGGREGATION with ResultEffec None gets
            // PlayEffectYourTeamBlue.
            if (this.m_state.RoomInfo.isJoined && this.m_state.ResultEffec == ECompeTopResultEffect.None)
            {
                if (this.m_state.RoomInfo.competitionState == common.CompetitionState.UNDER_WAY ||
                    this.m_state.RoomInfo.competitionState == common.CompetitionState.AGGREGATION ||
                    this.m_state.RoomInfo.competitionState == common.CompetitionState.FINISHED)
                {
                    if (this.m_state.MyTeam == common.CompetitionTeam.BLUE)
                    {
                        Singleton<CompeEffectManager>.Instance.PlayEffectYourTeamBlue();
                    }
                    else if (this.m_state.MyTeam == common.CompetitionTeam.RED)
                    {
                        Singleton<CompeEffectManager>.Instance.PlayEffectYourTeamRed();
                    }
                }
            }

            // Passing false marks this as a refresh rather than the first display. The result
            // effect starts here once the room is FINISHED and the result is cached.
            this._checkAndPlayResultEffect(false);

            this.m_mainButton.UpdateView(this.m_state);
            this.m_subButton.UpdateView(this.m_state, this.m_resCompeResult);
            this.m_tabMenu.UpdateTabView(this.m_state);
            this.m_justJoinList.UpdateView(this.m_state);
            this.m_countdown.UpdateView(this.m_state);
            this.m_entryCircle.UpdateView(this.m_state);
        }

        public void Back()
        {
            // Re-enables the back button flag that BeforeDisplay turned off, then routes through
            // the MainControl back handler.
            this.hideBackButton = false;
            Singleton<MainControl>.Instance.OnClickBackButton();
        }

        /// <summary>
        /// Only the first call while no dialog is open shows a dialog, using that call's title and
        /// message; later calls just queue their callbacks. On tap, the room is removed, then every
        /// queued callback runs in the order added. For example, two failing requests produce one
        /// dialog, and both error callbacks fire after the tap.
        /// </summary>
        public void ShowInformationAndRemoveAndBack(string aTitle, string aMsg, Action aOnTapCallback = null)
        {
            // アクションは直列で溜める
            if (aOnTapCallback != null)
            {
                this.m_onTapRemoveAndBack.Add(aOnTapCallback);
            }

            if (!this.m_isOpenRemoveAndBackDialog)
            {
                this.m_isOpenRemoveAndBackDialog = true;
                Singleton<MainControl>.Instance.CloseModalDialog(); // 開きすぎる回避当たり 
                Singleton<MainControl>.Instance.ShowInfomationDialog(aTitle, aMsg, () =>
                {
                    this._removeAndBack();
                    foreach (var action in this.m_onTapRemoveAndBack)
                    {
                        if (action != null)
                        {
                            action();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Same queueing and tap handling as the title/message overload, but the dialog is built
        /// from the exception and no open modal is closed first.
        /// </summary>
        public void ShowInformationAndRemoveAndBack(Exception aException, Action aOnTapCallback = null)
        {
            // アクションは直列で溜める
            if (aOnTapCallback != null)
            {
                this.m_onTapRemoveAndBack.Add(aOnTapCallback);
            }

            if (!this.m_isOpenRemoveAndBackDialog)
            {
                this.m_isOpenRemoveAndBackDialog = true;
                Singleton<MainControl>.Instance.ShowInfomationDialog(aException, () =>
                {
                    this._removeAndBack();
                    foreach (var action in this.m_onTapRemoveAndBack)
                    {
                        if (action != null)
                        {
                            action();
                        }
                    }
                });
            }
        }

        public void OnFinishResultEffect()
        {
            // Marking the effect as Played stops UpdateView from starting it again. The prize
            // winners are then shown from the cached result.
            this.m_state.ResultEffec = ECompeTopResultEffect.Played;
            Singleton<CompeMenuManager>.Instance.ShowPrizeWinners(true, this.m_resCompeResult);
        }

        [ContextMenu("OnServerCancelMatching")]
        public void OnServerCancelMatching()
        {
            // Lets the matching manager reset first, so UpdateView shows the cancelled state
            // before the notice dialog opens.
            this.m_matchingManager.OnServerCancelMatching();
            this.UpdateView();
            string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1193370260);
            string msg = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 563017162);
            Singleton<MainControl>.Instance.ShowInfomationDialog(title, msg);
        }

        public UniRx.IObservable<UniRx.Unit> OnMoveToOtherView()
        {
            // Nothing to stop before leaving, so it completes at once.
            return Observable.ReturnUnit();
        }

        public UniRx.IObservable<UniRx.Unit> OnReturnFromOtherView()
        {
            // Emits after the reconnect chain finishes. It also emits immediately if a reconnect
            // is already running or the state is not valid, because _reconnect then calls the
            // callback at once.
            return Observable.Create<UniRx.Unit>(obs =>
            {
                // 通信不可のダイアログ表示直後に呼ばれるため、即実行
                this._reconnect(0f, () =>
                {
                    obs.OnNext(UniRx.Unit.Default);
                    obs.OnCompleted();
                });
                return Disposable.Empty;
            });
        }
        // 内部で保持している通信を停止せよ
        public void Dispose()
        {
            // Stops matching, the countdown and any pending reconnect timer.
            this.m_matchingManager.Dispose();
            this.m_countdown.StopCount();
            this._disposeReconnect();
        }

        private enum EActionButtonType
        {
            Entry,
            CancelEntry,
            Dissolve,
            Matching,
            CancelMatching,
            DontBattle,
        }

        /**
		 * デバッグ用
		 */
        public void DebugSetActiveTop(bool aEnable)
        {
            // The countdown is toggled only while the room is not FINISHED, and the entry circle
            // only while it is ENTERABLE.
            this.m_tabMenu.gameObject.SetActive(aEnable);
            this.m_goFooterButtonRoot.SetActive(aEnable);

            if (this.m_state.RoomInfo.competitionState != common.CompetitionState.FINISHED)
            {
                this.m_countdown.gameObject.SetActive(aEnable);
            }
            
            if (this.m_state.RoomInfo.competitionState == common.CompetitionState.ENTERABLE){
               this.m_entryCircle.gameObject.SetActive(aEnable);
           }

        }



//@debug 確認用関数
[ContextMenu("DebugPlayResultEffect")]
        public void DebugPlayResultEffect()
        {
            // Forces a FINISHED state with an empty result and sets Played first, so UpdateView
            // does not start the real result effect over the debug playback.
            this.m_state.RoomInfo.competitionState = common.CompetitionState.FINISHED;
            this.m_resCompeResult = new message.ResGetCompetitionResult();
            this.m_state.ResultEffec = ECompeTopResultEffect.Played;
            this.m_countdown.gameObject.SetActive(false);
            this.m_entryCircle.gameObject.SetActive(false);

            this.m_resultEffect.DebugPlay();
        }
        [ContextMenu("DebugPlayViewedResultEffect")]
        public void DebugPlayViewedResultEffect()
        {
            // Same forced state as DebugPlayResultEffect, but the effect jumps straight to its
            // played appearance.
            this.m_state.RoomInfo.competitionState = common.CompetitionState.FINISHED;
            this.m_resCompeResult = new message.ResGetCompetitionResult();
            this.m_state.ResultEffec = ECompeTopResultEffect.Played;
            this.m_countdown.gameObject.SetActive(false);
            this.m_entryCircle.gameObject.SetActive(false);

            this.m_resultEffect.DebugSetPlayed();
        }

        public void DebugJoinCompe(common.CompetitionTeam aTeam )
        {
          this.m_mainButton.DebugJoinCompe(aTeam);
        }
//@debug ここまで

        protected override void Awake()
        {
            // The button subscriptions are made once per component lifetime, not per display.
            base.Awake();

            // 詳細ボタン
            this.m_btnDetail.OnClickAsObservable().Subscribe(_ =>
            {
                // Opens the detail panel with the room info of the latest info response.
                Singleton<CompeMenuManager>.Instance.ShowDetail(true, this.m_state.RoomInfo);
            });

            // とじるボタン
            this.m_btnClose.OnClickAsObservable().Subscribe(_ =>
            {
                this.Back();
            });
        }

        private void OnApplicationPause(bool pause)
        {
            // Acts only on resume. The countdown is stopped until the reconnect refreshes the
            // state; if the record is missing, nothing happens.
            if (!pause)
            {
                AcMasterDataAllRecord record = AcMasterDataAll.GetById("COMPE_REQUEST_WAIT_TIME");
                if (record != null)
                {
                    this.m_countdown.StopCount();
                    this._reconnect(record.param1, null);
                }
            }
        }

        private void OnDestroy()
        {
            // Cancels a reconnect timer that is still waiting, so its callback cannot run on a
            // destroyed view.
            this._disposeReconnect();
        }

        private void _reconnect(float aWaitTime, Action aOnFinishedCallback)
        {
            // Skips the request when a reconnect is already running or the state has not been
            // filled, but still calls the callback so callers waiting on it complete.
            if (this.m_isReconnecting ||
                !this.m_state.IsValid())
            {
                if (aOnFinishedCallback != null)
                {
                    aOnFinishedCallback();
                }
                return;
            }

            // Any earlier pending timer is cancelled, so only the newest wait time takes effect.
            this._disposeReconnect();

            // 일정 시간이 지난 후 재연결
            this.m_disposableResume = Observable
                .Timer(TimeSpan.FromSeconds(aWaitTime))
                .Subscribe(_ =>
                    {
                        // Set only once the timer fires, so calls made during the wait replace the
                        // timer instead of being ignored.
                        this.m_isReconnecting = true;
                        this._requestCompeInfoAsObservable(this.m_targetCompeId) // ルームの状態を要求しておく
                            .SelectMany(this.m_matchingManager.Reconnect(this.m_targetCompeId))
                            .Subscribe(__ =>
                            {
                                this.m_isReconnecting = false;

                                // Tab contents are rebuilt from the refreshed state before the
                                // general view update.
                                this.m_tabMenu.UpdateTabContents(this.m_state);
                                this.UpdateView();

                                if (aOnFinishedCallback != null)
                                {
                                    aOnFinishedCallback();
                                }
                            },
                            e => 
                            {
                                this.m_isReconnecting = false;

                                ResultException ex = e as ResultException;
                                if (ex != null)
                                {
                                    // These results end the retry loop. When they come from the
                                    // info request, that request has already queued the
                                    // remove-and-back dialog.
                                    if (ex.Result() == message.Result.CONFLICT_COMPE_SERVER_STOP ||
                                        ex.Result() == message.Result.CONFLICT_COMPE_ROOM_USED_ITEM ||
                                        CompeUtility.IsRoomDeletedError(ex))
                                    {
                                        if (aOnFinishedCallback != null)
                                        {
                                            aOnFinishedCallback();
                                        }
                                        return;
                                    }
                                }

                                // Any other error, including a non-ResultException, retries at
                                // once with no wait. This repeats until one of the results above
                                // or a success.
                                this._reconnect(0f, aOnFinishedCallback);
                            });
                    });
        }

        private void _disposeReconnect()
        {
            if (this.m_disposableResume != null)
            {
                this.m_disposableResume.Dispose();
            }

            // The flag is cleared even if a started request chain is still running, which lets the
            // next _reconnect proceed.
            this.m_isReconnecting = false;
        }

        private void _stopSe()
        {
            // Stops the four vigor sounds, indices 0 to 3, each name built from the prefix and the
            // index as formatted by ToStringBuilder(i, 2).
            const int maxVigor = 4;
            for (int i = 0; i < maxVigor; ++i)
            {
                string vigorSename = (string)(StringBufferTemporary.Sbt.i + "se_ui_comp_vigor" + StringBufferTemporary.Sbt.ToStringBuilder(i, 2));
                Singleton<MainControl>.Instance.HomeUtil.StopSe(vigorSename);
            }
        }

        private UniRx.IObservable<message.ResGetCompetitionInfo> _requestCompeInfoAsObservable(int aCompeId)
        {
            // Every outcome reaches the subscriber only after the user dismisses a dialog, except
            // success. Errors are therefore reported after the tap, not when they arrive.
            return Observable.Create<message.ResGetCompetitionInfo>(obs =>
            {
                message.ReqGetCompetitionInfo requestMessage = new message.ReqGetCompetitionInfo();
                requestMessage.roomId = aCompeId;

                ObservableSocket.Request(requestMessage).Subscribe(r =>
                {
                    // The state is replaced from each response before any check below reads it.
                    this.m_state.Init(r, this.m_userStatus);

                    // A room past entry that the user neither owns nor joined cannot be shown. The
                    // countdown is cleared, and the remove-and-back dialog fails the request on
                    // tap.
                    if (this.m_state.RoomInfo.competitionState != common.CompetitionState.ENTERABLE &&
                        !this.m_state.RoomInfo.IsOwnerOrJoined())
                    {
                        this.m_countdown.ClearCount();
                        string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1193370260);
                        string msg = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -1902988485);
                        this.ShowInformationAndRemoveAndBack(title, msg, () =>
                        {
                            obs.OnError(new System.Exception("ERROR_COMPE_ALREADY_START"));
                        });
                        return;
                    }

                    // 終了時点の現員番兵
                    if (this.m_state.RoomInfo.competitionState == common.CompetitionState.FINISHED)
                    {
                        // Compares each team's size with param2 of the COMPE_PARAM1 record. For
                        // example, with a minimum of 2, blue 3 and red 1, red falls short. For the
                        // owner, this leads to the refund path and a failure after the dialog.
                        int blueCount = this.m_state.Member.Count((x) => x.team == common.CompetitionTeam.BLUE);
                        int redCount = this.m_state.Member.Count((x) => x.team == common.CompetitionTeam.RED);
                        int num = (int)AcMasterDataAll.GetById("COMPE_PARAM1").param2;
                        if (this.m_state.RoomInfo.IsOwner())
                        {
                            if (blueCount < num || redCount < num)
                            {
                                // 主催者返金情報を更新
                                ObservableUserData.User.moneyCharge = r.moneyCharge;
                                // The owner's balances are taken from this response, so the refund
                                // shows without a separate user data request.
                                ObservableUserData.User.moneyFree = r.moneyFree;

                                this.m_countdown.ClearCount();
                                string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1193370260);
                                string msg = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1745509619);
                                this.ShowInformationAndRemoveAndBack(title, msg, () =>
                                {
                                    obs.OnError(new System.Exception("COMPE_ERROR_MEMBER_SHORTAGE"));
                                });
                                return;
                            }
                        }

                        // A finished room also needs its result before the info counts as ready,
                        // so the response is emitted only after the result fetch succeeds.
                        this._requestCompeResultAsObservable(this.m_targetCompeId).Subscribe(_ =>
                        {
                            obs.OnNext(r);
                            obs.OnCompleted();
                        },
                        e =>
                        {
                            obs.OnError(e);
                        });
                    }
                    else
                    {
                        obs.OnNext(r);
                        obs.OnCompleted();
                    }

                }, e =>
                {

                    ResultException ex = e as ResultException;
                    if (ex != null)
                    {
                        // Server stop, a used-item conflict and a deleted room send the user out
                        // of the room. Other errors show a plain dialog, and the view stays.
                        if (ex.Result() == message.Result.CONFLICT_COMPE_SERVER_STOP ||
                            ex.Result() == message.Result.CONFLICT_COMPE_ROOM_USED_ITEM ||
                            CompeUtility.IsRoomDeletedError(ex))
                        {
                            this.ShowInformationAndRemoveAndBack(e, () =>
                            {
                                obs.OnError(e);
                            });
                            return;
                        }
                    }
                    Singleton<MainControl>.Instance.ShowInfomationDialog(e, () =>
                    {
                        obs.OnError(e);
                    });
                });
                return Disposable.Empty;
            });
        }

        private UniRx.IObservable<UniRx.Unit> _requestCompeResultAsObservable(int aCompeId)
        {
            return Observable.Create<UniRx.Unit>(obs =>
            {
                // The cached result is reused, so reconnects in FINISHED do not request it again.
                if (this.m_resCompeResult != null)
                {
                    obs.OnNext(UniRx.Unit.Default);
                    obs.OnCompleted();
                }
                else
                {
                    message.ReqGetCompetitionResult requestMessage = new message.ReqGetCompetitionResult();
                    requestMessage.roomId = aCompeId;

                    ObservableSocket.Request(requestMessage).Subscribe(r =>
                    {
                        // Caching here is what lets _checkAndPlayResultEffect and the sub button
                        // see the result.
                        this.m_resCompeResult = r;

                        obs.OnNext(UniRx.Unit.Default);
                        obs.OnCompleted();

                    }, e =>
                    {
                        Singleton<MainControl>.Instance.ShowInfomationDialog(e, () =>
                        {
                            obs.OnError(e);
                        });
                    });
                }
                return Disposable.Empty;
            });
        }

        private void _initView(CompeTopState aState)
        {
            // A full build makes the pending reconnect request unnecessary.
            Singleton<MainControl>.Instance.Args().CompeNeedReconnect = false;

            this.m_txtCompeName.text = aState.RoomInfo.Name();
            this.m_txtOwnerName.text = aState.RoomInfo.sponsorUserName;

            // The countdown calls _onFinishCountdown when it expires, which drives the state
            // transitions.
            this.m_countdown.Init(aState, this._onFinishCountdown);
            this.m_entryCircle.Init(aState);
            this.m_justJoinList.Init();

            this.m_tabMenu.Init(aState);
            this.m_subButton.Init(aState);

            this.m_pushManager.Init(aState);

            this.m_resultEffect.Init(aState);
            this.m_startEffect.Init();

            this.m_finishEffect.SetActive(false);

            // 対戦編成の一時編成を有効化
            ObservableUserData.BattleRegulationSwitchHolder(ObservableUserData.EBattleRegulationEditType.Compe);

            Singleton<CompeEffectManager>.Instance.SetEnable(true);
            Singleton<CompeEffectManager>.Instance.PlayEffectBg();
            Singleton<CompeEffectManager>.Instance.PlayEffectKeyBlueLoop();
            Singleton<CompeEffectManager>.Instance.PlayEffectKeyRedLoop();

            //ホーム環境演出
            if (this.m_homeEnvironment != null)
            {
                this.m_homeEnvironment.SetParticle(false);
            }

            // Called last, so the result effect starts only after every widget is initialised.
            this._checkAndPlayResultEffect(true);
        }

        private void _checkAndPlayResultEffect(bool aIsFirst)
        {
            // Acts once: only when FINISHED, the result is cached and no effect has started.
            // ResultEffec is set before anything plays, so later UpdateView calls skip it.
            bool isResultState = this.m_state.RoomInfo.competitionState == common.CompetitionState.FINISHED &&
                                 this.m_resCompeResult != null;
            if (isResultState && this.m_state.ResultEffec == ECompeTopResultEffect.None)
            {
                // 陣地がどちらも0の場合は、何もしていないということなので強制終了させる
                if (this.m_resCompeResult.blueTeamLandCount == 0 && this.m_resCompeResult.redTeamLandCount == 0)
                {
                    this.m_resultEffect.gameObject.SetActive(false);
                    this.m_state.ResultEffec = ECompeTopResultEffect.Played;

                    if (this.m_state.RoomInfo.IsOwner())
                    {
                        // 主催者返金情報を更新
                        ObservableUserData.User.moneyCharge = this.m_resCompeResult.moneyCharge;
                        ObservableUserData.User.moneyFree = this.m_resCompeResult.moneyFree;
                    }

                    string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1193370260);
                    string msg = this.m_state.RoomInfo.IsOwner() ? AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 604102775) : AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1553192669);
                    this.ShowInformationAndRemoveAndBack(title, msg);
                }
                else if (this.m_state.RoomInfo.userStatus == common.CompeUserStatus.DONT_BATTLE)
                {
                    // DONT_BATTLE users see the final scores without the animation.
                    this.m_state.ResultEffec = ECompeTopResultEffect.Played;
                    this.m_resultEffect.SetPlayed(this.m_resCompeResult.blueTeamLandCount, this.m_resCompeResult.redTeamLandCount, this.m_resCompeResult.winTeam, this.m_state.MyTeam);
                }
                else
                {
                    // Adds this competition's reward count to the home reward box. For example, 3
                    // pending plus getRewardCount 2 shows 5.
                    int rewardNum = Singleton<MainControl>.Instance.SNSViewControl.Home.RewardNum;
                    rewardNum = rewardNum + this.m_resCompeResult.getRewardCount;
                    Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateRewardBox(rewardNum);
                    this.m_state.ResultEffec = ECompeTopResultEffect.Playing;
                    this.m_resultEffect.Play(this.m_resCompeResult.blueTeamLandCount, this.m_resCompeResult.redTeamLandCount, this.m_resCompeResult.winTeam, this.m_state.MyTeam, aIsFirst);
                }
            }
        }

        private void _onFinishCountdown()
        {
            // Reacts to the state at expiry. FINISHED and any other state fall through the switch,
            // and nothing is done.
            common.CompetitionState state = this.m_state.RoomInfo.competitionState;
            switch (state)
            {
                case common.CompetitionState.ENTERABLE:
                    // When entry closes, users who are neither owner nor joined are sent out with
                    // the remove-and-back dialog.
                    if (!this.m_state.RoomInfo.IsOwnerOrJoined())
                    {
                        this.m_countdown.StopCount();
                        string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1193370260);
                        string msg = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1507067521);
                        this.ShowInformationAndRemoveAndBack(title, msg);
                    }
                    else
                    {
                        // 主催者が管理してる場合はステータスをチェック
                        Observable.Create<UniRx.Unit>(obs =>
                            {
                                // The owner first refreshes the room info. On error the inner
                                // observable completes without a value, so the chain stops. After
                                // the error dialog is tapped, the handler runs again on the state
                                // as it now stands.
                                if (this.m_state.RoomInfo.IsOwner())
                                {
                                    this._requestCompeInfoAsObservable(this.m_targetCompeId).Subscribe(_2 =>
                                    {
                                        obs.OnNext(UniRx.Unit.Default);
                                        obs.OnCompleted();
                                    },
                                    e =>
                                    {
                                        obs.OnCompleted();
                                        this._onFinishCountdown();
                                    });
                                }
                                else
                                {
                                    obs.OnNext(UniRx.Unit.Default);
                                    obs.OnCompleted();
                                }
                                return Disposable.Empty;
                            })
                            .SelectMany(_ =>
                            {
                                // 移行はクライアント主導
                                this.m_state.RoomInfo.competitionState = common.CompetitionState.UNDER_WAY;
                                return Observable.ReturnUnit();
                            })
                            .SelectMany(this.m_matchingManager.Entry(this.m_targetCompeId, AcMasterDataAll.GetById("COMPE_UI_WAIT_TIME").param1))
                            .Subscribe(_ =>
                                {
                                    this.UpdateView();
                                    // The start effect is flagged for joined users who are not an
                                    // owner set to not battle.
                                    this.m_startEffect.Play(this.m_state.RoomInfo.isJoined && !this.m_state.RoomInfo.IsOwnerAndDontBattle());
                                    this.m_tabMenu.ProgressCompe(this.m_state.RoomInfo.competitionState);
                                },
                                e => 
                                {
                                });
                    }
                    break;

                case common.CompetitionState.UNDER_WAY:
                    // 対戦に参加できない原因は回線切断しかないので、強制マッチング停止する
                    this.m_matchingManager.Stop(this.m_targetCompeId, true).Subscribe(_ =>
                    {
                        this.m_state.RoomInfo.competitionState = common.CompetitionState.AGGREGATION;
                        this.UpdateView();
                        this.m_finishEffect.SetActive(true);
                        //終了SEを再生
                        Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_COMP_END00);
                        this.m_tabMenu.ProgressCompe(this.m_state.RoomInfo.competitionState);
                    },
                    e =>
                    {
                    });
                    break;

                case common.CompetitionState.AGGREGATION:
                {
                    this.m_countdown.StopCount();

                    // Polls for the result. If it is not final, the countdown restarts towards
                    // roughlyAggregateTime plus param2 seconds of COMPE_UI_WAIT_TIME, and expiry
                    // comes back here. For example, with param2 10, the next poll is 10 seconds
                    // after the rough aggregate time.
                    message.ReqGetCompetitionResult requestMessage = new message.ReqGetCompetitionResult();
                    requestMessage.roomId = this.m_targetCompeId;

                    ObservableSocket.Request(requestMessage).Subscribe(r =>
                    {
                        if (r.competitionState != common.CompetitionState.FINISHED)
                        {
                            this.m_countdown.Init(this.m_state, this._onFinishCountdown, ServerDateTime.FromUnixTime(r.roughlyAggregateTime).AddSeconds(AcMasterDataAll.GetById("COMPE_UI_WAIT_TIME").param2));
                        }
                        else
                        {
                            // A final result is cached and the state set to FINISHED, so
                            // UpdateView starts the result effect.
                            this.m_resCompeResult = r;
                            this.m_state.RoomInfo.competitionState = common.CompetitionState.FINISHED;
                            this.UpdateView();
                        }
                    },
                    e =>
                    {
                        Singleton<MainControl>.Instance.ShowInfomationDialog(e, () =>
                        {
                            // After an error, the countdown restarts with its default target, so
                            // polling continues.
                            this.m_countdown.Init(this.m_state, this._onFinishCountdown);
                        });
                    });
                    break;
                }
            }
        }

        private void _removeAndBack()
        {
            // The room is removed from both the menu list and the joined set, whether or not this
            // view is showing.
            Singleton<CompeMenuManager>.Instance.ListView.RemoveAndUpdate(this.m_targetCompeId);
            ObservableUserData.RemoveJoinCompe(this.m_targetCompeId);

            // Goes back only while this view is current, so a dialog tapped after leaving does not
            // navigate away from another view.
            if (Singleton<MainControl>.Instance.CurrentView == this)
            {
                this.Back();
            }
        }
    }
}
