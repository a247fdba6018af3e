/*
 * Drives the battle screen's interface through a table-driven state machine, from waiting for the
 * start to showing the result. Awake registers every state transition and per-state callback, and
 * Update advances the table each frame with the game timer's time step. Each per-state callback
 * polls a flag on AcBattleController, such as started, ended, end received or result cut ended,
 * then swaps interface elements and fires the next event. When the end is received,
 * _requestGameEnd sends a finish request that depends on the battle mode and records progress in
 * m_resultRequestState. The finish sequence waits for that request and for a timeline delay before
 * it moves on to the result screens. Static wrappers let other code start waiting, rematch,
 * announce teams, open and close the challenge screens, and read the stored server result.
 */
using UnityEngine;
using System;
using message;
using structure;
using common;
using BattleResult = common.BattleResult;
using BattleScore = common.BattleScore;
using Network.WebSocket;
using UniRx;

/// <summary>
/// バトルのGUIコントローラ
/// </summary>
public class AcBattleGuiController : Singleton<AcBattleGuiController>
{
    /// <summary>
    /// バトル状態
    /// </summary>
    private enum EBattleState
    {

        None = 0,       //!< 無し。
        Waiting,        //!< ゲーム開始待ち。
        Running,        //!< ゲーム中。
        FinishSequence,	//!< 終了演出中。
        Resulting,      //!< リザルト表示中。
        Ended,          //!< 終了。
        ChallengeResulting,   // !<　チャレンジリザルト表示中
        ChallengeResultWait,  // ! チャレンジリザルト待ち
        ResultingSingle,      // ! シングル用リザルト表示中
        WaitResult,      //!< リザルト送信中。
        /// <summary>
        /// Ignore and Exception are passed only to the state table's constructor; no registered
        /// transition leads into either one.
        /// </summary>
        Ignore,
        Exception,
    }

    /// <summary>
    /// バトル状態イベント
    /// </summary>
    private enum EBattleStateEvent
    {
        WaitStart = 0,  //!< ゲーム開始待ち。
        GameStart,      //!< ゲーム開始。
        GameEnd,        //!< ゲーム終了。
        FinishSequenceEnd,	//!< 終了演出終了。
        ResultEnd,      //!< リザルト表示終了。
        FinishSequenceEndSingle, // ! 終了演出終了
        ChallengeResultWait,  // ! チャレンジリザルト待ち
        ChallengeResultEnd,   // ! チャレンジリザルト終了
        Rematch,        //!< リマッチ。
        ReceivedGameEnd,        //!< サーバーに送った GameEnd が受理された。
    }

    /// <summary>
    /// リザルトリクエストステータス
    /// </summary>
    private enum EResultRequestState
    {
        /// <summary>
        /// None means no request has been made yet, Requesting means a server call is in flight,
        /// and Complete means the finish sequence may continue. Complete is also set after errors
        /// and when a mode needs no request.
        /// </summary>
        None,
        Requesting,
        Complete,
    }

    /// <summary>
    /// The team-announce prefab used for the blue side; _announceGroup picks between this one and
    /// the red one.
    /// </summary>
    [SerializeField]
    private GameObject m_pfbGroupBlue = null;

    [SerializeField]
    private GameObject m_pfbGroupRed = null;

    [SerializeField]
    private GameObject m_pfbChallengeStart = null;

    /// <summary>
    /// Instantiated by NotifyOpenChallengeResult under m_tfChallenge; that root object is shown
    /// while either challenge panel is open.
    /// </summary>
    [SerializeField]
    private GameObject m_pfbChallengeResult = null;

    [SerializeField]
    private Transform m_tfAnnounceGroupRoot = null;

    [SerializeField]
    private Transform m_tfChallenge = null;

    /// <summary>
    /// Supplies the delays the state callbacks use: white-out, win/lose open, reward and result
    /// opening, and the single-challenge openings.
    /// </summary>
    [SerializeField]
    private AcBattleGuiControllerGameFinishTimeline m_gameFinishTimeLine = null;

    /// <summary>
    /// Passed to CallAfterTime in _announceGroup: the team banner is created this long after the
    /// announcement starts.
    /// </summary>
    [SerializeField]
    float m_delayTeamAnnouncePlay = 3;

    /// <summary>
    /// Passed to Unity's delayed Destroy, so it counts from the moment the banner is created, not
    /// from the start of the announcement. With the defaults, the banner lives from 3 to 23.
    /// </summary>
    [SerializeField]
    float m_delayTeamAnnounceDestroy = 20;

    /// <summary>
    /// Passed as the delay argument of PlaySystemVoice, so the voice and the banner are timed
    /// independently.
    /// </summary>
    [SerializeField]
    float m_delayTeamAnnounceVoice = 0;


    /// <summary>
    /// Built in _initializeMember, advanced in Update and disposed in OnDestroy; all the static
    /// helpers that read or change state go through it.
    /// </summary>
    private LcStateTableTask<EBattleState, EBattleStateEvent> m_battleStateTask = null;
    /// <summary>
    /// Written by the _requestGameEnd branches and their response callbacks, and read by the
    /// FinishSequence callback as its gate.
    /// </summary>
    private EResultRequestState m_resultRequestState = EResultRequestState.None;
    /// <summary>
    /// Stays null until a finish response arrives, or until the tutorial branch builds one;
    /// Resulting and _adaptBattleResult check for null before using it.
    /// </summary>
    private ResFinishBattle m_battleResult = null;
    /// <summary>
    /// Set only by NotifyCloseChallengeResult; the ChallengeResultWait callback polls it to leave
    /// that state.
    /// </summary>
    private bool m_isCloseChallengeResult = false;
    private GameObject m_goChallengeStart = null;
    private GameObject m_goChallengeResult = null;
    /// <summary>
    /// Reset to zero on entering FinishSequence and increased by each frame's step. It is compared
    /// with the timeline's DelayWinLoseOpen, so both are in the same time units.
    /// </summary>
    private float m_finishSequenceTimer = 0f;
    /// <summary>
    /// デスボクセル演出スキップフラグ
    /// </summary>
    public static bool IsSkipDeathVoxel { get; set; }

    /// <summary>
    /// フィニッシュ演出が始まってから、ウィンアウトが始まるまでの時間
    /// </summary>
    /// <returns></returns>
    public static float GetDelayWinLoseOpen()
    {
        // With no live instance, or no timeline assigned, callers get a zero delay instead of an
        // error.
        if (!Singleton<AcBattleGuiController>.IsValid || Singleton<AcBattleGuiController>.Instance.m_gameFinishTimeLine == null)
        {
            return 0f;
        }
        return Singleton<AcBattleGuiController>.Instance.m_gameFinishTimeLine.DelayWinLoseOpen;
    }

    /// <summary>
    /// リマッチ
    /// </summary>
    public static bool Rematch()
    {
        // Returns false only when no instance exists; otherwise it returns the result of _rematch,
        // which is always true.
        if (!Singleton<AcBattleGuiController>.IsValid)
        {
            return false;
        }
        return Singleton<AcBattleGuiController>.Instance._rematch();
    }

    /// <summary>
    /// ゲーム開始待ち開始
    /// </summary>
    /// <returns></returns>
    public static bool StartWaitGameStart()
    {
        if (!Singleton<AcBattleGuiController>.IsValid)
        {
            return false;
        }

        // WaitStart is registered only from None, so this moves the table from None to Waiting.
        Singleton<AcBattleGuiController>.Instance.m_battleStateTask.TransitionState(EBattleStateEvent.WaitStart);
        return true;
    }

    /// <summary>
    /// グループ発表
    /// </summary>
    public static void AnnounceGroup()
    {
        if (!Singleton<AcBattleGuiController>.IsValid)
        {
            return;
        }
        Singleton<AcBattleGuiController>.Instance._announceGroup();
    }

    public static void NotifyOpenChallengeStart()
    {
        // Unlike the wrappers above, this uses Instance without checking IsValid, so it assumes
        // the controller exists. The Open call below also assumes the prefab carries an
        // AcBattleGuiChallengeStart component.
        GameObject goChallengeStart = GameObject.Instantiate(Singleton<AcBattleGuiController>.Instance.m_pfbChallengeStart) as GameObject;
        if (goChallengeStart)
        {
            // Passing false to SetParent keeps the prefab's local layout under the challenge root
            // instead of keeping its world position.
            goChallengeStart.transform.SetParent(Singleton<AcBattleGuiController>.Instance.m_tfChallenge, false);
            goChallengeStart.SetActive(true);
            Singleton<AcBattleGuiController>.Instance.m_tfChallenge.gameObject.SetActive(true);

            var controller = goChallengeStart.GetComponent<AcBattleGuiChallengeStart>();
            controller.Open();
            // Stored so that NotifyCloseChallengeStart can destroy this exact instance later.
            Singleton<AcBattleGuiController>.Instance.m_goChallengeStart = goChallengeStart;
        }
    }

    public static void NotifyCloseChallengeStart()
    {
        // The battle controller is told about the close before the panel object is destroyed and
        // the challenge root is hidden.
        AcBattleController.CloseChallengeStart();
        GameObject.Destroy(Singleton<AcBattleGuiController>.Instance.m_goChallengeStart);
        Singleton<AcBattleGuiController>.Instance.m_tfChallenge.gameObject.SetActive(false);

    }

    public static void NotifyOpenChallengeResult()
    {
        // The new instance is stored in the field right away, so NotifyCloseChallengeResult can
        // destroy it. Unlike the start panel, it is not activated here; only the challenge root
        // is.
        Singleton<AcBattleGuiController>.Instance.m_goChallengeResult = GameObject.Instantiate(Singleton<AcBattleGuiController>.Instance.m_pfbChallengeResult) as GameObject;
        if (Singleton<AcBattleGuiController>.Instance.m_goChallengeResult)
        {
            Singleton<AcBattleGuiController>.Instance.m_goChallengeResult.transform.SetParent(Singleton<AcBattleGuiController>.Instance.m_tfChallenge, false);
            Singleton<AcBattleGuiController>.Instance.m_tfChallenge.gameObject.SetActive(true);
        }

    }

    public static void NotifyCloseChallengeResult()
    {
        // The menu destination is set before the scene change below, so the next Main scene can
        // read it.
        Singleton<AcGameStatus>.Instance.menuDestination = AcGameStatus.EMenuDestination.Challenge;
        GameObject.Destroy(Singleton<AcBattleGuiController>.Instance.m_goChallengeResult);
        Singleton<AcBattleGuiController>.Instance.m_tfChallenge.gameObject.SetActive(false);
        // This flag lets the ChallengeResultWait callback fire ResultEnd, which moves the table to
        // Ended while the scene change to Main is under way.
        Singleton<AcBattleGuiController>.Instance.m_isCloseChallengeResult = true;
        Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransition("Main");
    }

    /// <summary>
    /// 終了演出中？
    /// </summary>
    public static bool IsResultSequenceRunning()
    {
        // This wrapper also uses Instance directly and expects the controller to exist.
        var state = Singleton<AcBattleGuiController>.Instance.m_battleStateTask.GetCurrentState();

        // FinishSequence, Resulting, Ended, ChallengeResulting and ChallengeResultWait count as
        // running. WaitResult, ResultingSingle and all earlier states return false.
        switch (state)
        {
            case EBattleState.FinishSequence:
            case EBattleState.Resulting:
            case EBattleState.Ended:
            case EBattleState.ChallengeResulting:
            case EBattleState.ChallengeResultWait:
                return true;
        }

        return false;
    }

    /// <summary>
    /// バトル結果を取得する
    /// </summary>
    public static ResFinishBattle GetBattleResult()
    {
        // Returns null before a finish response has been stored, and it may still be null after a
        // failed request.
        return Singleton<AcBattleGuiController>.Instance.m_battleResult;
    }

    /// <summary>
    /// バトル結果をユーザデータに反映する
    /// </summary>
    public static void AdaptBattleResultToUserData()
    {
        // Does nothing without a live instance; _adaptBattleResult has null checks of its own.
        if (!Singleton<AcBattleGuiController>.IsValid)
        {
            return;
        }
        Singleton<AcBattleGuiController>.Instance._adaptBattleResult();
    }

    //--------------------------------------------------------------------------
    // 以下private.
    //--------------------------------------------------------------------------
    /**	破棄.
	 */
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Disposes the state table that Awake created, since the table exists only while this
        // object lives.
        this.m_battleStateTask.Dispose();
    }

    /**	アウェイク.
	 */
    protected override void Awake()
    {
        base.Awake();

        // All transitions and callbacks are registered here, before any static wrapper can fire an
        // event.
        _initializeMember();

        // The flag is static, so it would keep its value from an earlier battle; each new
        // controller clears it.
        IsSkipDeathVoxel = false;
    }

    /**	状態更新.
	 */
    void Update()
    {
        // The step comes from the GAME timer rather than Unity's frame time, so state timing
        // follows that timer.
        this.m_battleStateTask.Update(AcTimer.GetTimer(TIMER.GAME).deltaTime);
    }

    /**	メンバ初期化.
	 */
    private void _initializeMember()
    {
        // 状態コントローラ.
        this.m_battleStateTask = new LcStateTableTask<EBattleState, EBattleStateEvent>(EBattleState.Ignore, EBattleState.Exception);

        // 状態推移追加.
        this.m_battleStateTask.RegistStateTransition(EBattleState.None, EBattleStateEvent.WaitStart, EBattleState.Waiting);
        // Registered flow: None, Waiting, Running, WaitResult, FinishSequence, then Resulting and
        // Ended for normal battles. Single battles branch from FinishSequence to
        // ChallengeResulting and ChallengeResultWait, which leads to ResultingSingle or straight
        // to Ended.
        this.m_battleStateTask.RegistStateTransition(EBattleState.Waiting, EBattleStateEvent.GameStart, EBattleState.Running);
        this.m_battleStateTask.RegistStateTransition(EBattleState.Running, EBattleStateEvent.GameEnd, EBattleState.WaitResult);
        this.m_battleStateTask.RegistStateTransition(EBattleState.WaitResult, EBattleStateEvent.ReceivedGameEnd, EBattleState.FinishSequence);
        // The two event and target pairs in one call give FinishSequence two exits. Which one
        // fires is chosen by the IsSingle check in its callback.
        this.m_battleStateTask.RegistStateTransition(EBattleState.FinishSequence, EBattleStateEvent.FinishSequenceEnd, EBattleState.Resulting
            , EBattleStateEvent.FinishSequenceEndSingle, EBattleState.ChallengeResulting);
        this.m_battleStateTask.RegistStateTransition(EBattleState.Resulting, EBattleStateEvent.ResultEnd, EBattleState.Ended);
        // Rematch is registered only from Ended and loops back to Waiting, so the whole sequence
        // can run again.
        this.m_battleStateTask.RegistStateTransition(EBattleState.Ended, EBattleStateEvent.Rematch, EBattleState.Waiting);
        this.m_battleStateTask.RegistStateTransition(EBattleState.ChallengeResulting,EBattleStateEvent.ChallengeResultWait, EBattleState.ChallengeResultWait);
        // From ChallengeResultWait, ChallengeResultEnd leads to ResultingSingle and ResultEnd
        // leads directly to Ended.
        this.m_battleStateTask.RegistStateTransition(EBattleState.ChallengeResultWait, EBattleStateEvent.ChallengeResultEnd, EBattleState.ResultingSingle,
            EBattleStateEvent.ResultEnd, EBattleState.Ended);
        this.m_battleStateTask.RegistStateTransition(EBattleState.ResultingSingle, EBattleStateEvent.ResultEnd, EBattleState.Ended);

        // 状態タスク追加.
        this.m_battleStateTask.RegistStateTask(
              EBattleState.Waiting,
              () =>
              {
                  // The parameterless callback registered for Waiting resets the voice tables and
                  // hides the header, footer and watch panels while the game has not started.
                  AcAudioVoice.Initialize();
                  // This assigns the current quality level back through its own property.
                  AcConfigParam.QualityLevel = AcConfigParam.QualityLevel;
                  AcBattleGuiHeader.SlideOut();
                  AcBattleGuiFooter.SlideOut(true);
                  AcBattleGuiBattleWatch.Hide();
              },
              null,
              (float aDt) =>
              {
                  // The per-frame callback polls the start flag. On the first frame it is true,
                  // the battle interface slides in and the table moves to Running.
                  if (AcBattleController.IsGameStarted)
                  {
                      AcAudioManager.PlaySystemVoice(AcAudioVoice.GetText(EAudioVoice.vo_sys_battle_game_start00));
                      AcBattleGuiHeader.SlideIn();
                      AcBattleGuiFooter.SlideIn();
                      // The watch panel is shown with a flag telling it whether the battle is a
                      // replay or a spectated match.
                      AcBattleGuiBattleWatch.Show(AcBattleController.IsReplayOrSpectate());
                      AcBattleController.RevertDirectionalLightDefault();
                      this.m_battleStateTask.TransitionState(EBattleStateEvent.GameStart);
                      // The profiler is started here and ended in the Running callback when the
                      // game ends.
                      InGameProfiler.Instance.Begin();
                  }
              },
              null);
        this.m_battleStateTask.RegistStateTask(
            EBattleState.Running,
            null,
            null,
            (float aDt) =>
            {
                // The Running callback does nothing until the battle controller reports the game
                // ended, then tears down the in-battle interface once.
                if (!AcBattleController.IsGameEnded)
                {
                    return;
                }

                AcBattleController.DisableStickInputArea();
                AcBattleGuiHeader.SlideOut();
                AcBattleGuiBattleWatch.Hide();
                AcBattleGuiFooter.SlideOut(true);
                AcBattleGuiAdvice.Close();
                AcBattleGuiKillPlayerInfoManager.EndBattle();
                AcBattleGuiLevelUpManager.EndBattle();
                InGameProfiler.Instance.End();
                // The transition comes after the teardown, so the Running callback's teardown runs
                // on a single frame only.
                this.m_battleStateTask.TransitionState(EBattleStateEvent.GameEnd);
            },
            null);
        this.m_battleStateTask.RegistStateTask(
            EBattleState.WaitResult,
            null,
            null,
            (float aDt) =>
            {
                // WaitResult stays put until the end of the game has been received, then starts
                // the finish call and the white-out timing.
                if (!AcBattleController.IsReceivedGameEnd)
                {
                    return;
                }
                AcBattleGuiGameCallManager.CallFinish();
                // The finish request and the end-of-battle cleanup of names, land names and death
                // voxels are deferred by the timeline's white-out delay. They run after the table
                // has already entered FinishSequence.
                this.CallAfterTime(m_gameFinishTimeLine.DelayWhiteOut
                    , () =>
                    {
                        _requestGameEnd();
                        AcBattleGuiPlayerNameManager.EndBattle();
                        AcBattleGuiStageLandNameManager.EndBattle();
                        AcBattleFxHeroDeathVoxel.EndBattle();
                    }
                    );
                // The timer is reset as the table enters FinishSequence, so the win/lose delay is
                // counted from this frame and not from when the request is sent.
                this.m_finishSequenceTimer = 0;
                this.m_battleStateTask.TransitionState(EBattleStateEvent.ReceivedGameEnd);
            },
            null);
        this.m_battleStateTask.RegistStateTask(
            EBattleState.FinishSequence,
            null,
            null,
            (float aDt) =>
            {
                // The timer keeps counting while the request is pending. For example, with
                // DelayWinLoseOpen 3 and a response at 4.5, the state advances on the first frame
                // after the response, because both gates are then passed.
                this.m_finishSequenceTimer += aDt;
                // If _requestGameEnd leaves the state at Requesting, for instance after the
                // secret-room error dialog, this callback never advances.
                if (this.m_resultRequestState != EResultRequestState.Complete)
                {
                    return;
                }
                if (this.m_finishSequenceTimer < m_gameFinishTimeLine.DelayWinLoseOpen)
                {
                    return;
                }
                // The result step is increased and the win/lose call made once, just before the
                // table leaves FinishSequence.
                AcBattleController.IncreaseResultStep();
                _gameEndCall();

                if (AcBattleController.IsSingle())
                {
                    this.m_battleStateTask.TransitionState(EBattleStateEvent.FinishSequenceEndSingle);
                }
                else
                {
                    this.m_battleStateTask.TransitionState(EBattleStateEvent.FinishSequenceEnd);
                }
            },
            null);
        this.m_battleStateTask.RegistStateTask(
            EBattleState.Resulting,
            null,
            null,
            (float aDt) =>
            {
                // Resulting waits for the result cut to end, schedules the reward and result
                // panels, and moves to Ended on the same frame. The scheduled calls fire
                // afterwards.
                if (!AcBattleController.IsGameResultCutEnded)
                {
                    return;
                }

                // Replays and spectated matches get no reward announcements, only the result panel
                // after DelayOpenResultNoReward.
                if (AcBattleController.IsReplayOrSpectate())
                {
                    this.CallAfterTime(m_gameFinishTimeLine.DelayOpenResultNoReward,
                        () =>
                        {
                            AcBattleGuiResultInfo.OpenResult();
                        }
                    );
                }
                else
                {
                    // Only one reward announcement is chosen, in priority order: new time rewards
                    // first, then a loss, then a custom battle (which also uses the loss call),
                    // and otherwise the no-slot call.
                    if (this.m_battleResult != null && 0 < this.m_battleResult.newTimeReward.Count)
                    {
                        this.CallAfterTime(m_gameFinishTimeLine.DelayOpenReward,
                            () =>
                            {
                                AcBattleGuiGameCallManager.CallReward();
                            }
                        );
                    }
                    else if (!AcBattleController.IsPlayerWon())
                    {
                        this.CallAfterTime(m_gameFinishTimeLine.DelayOpenReward,
                            () =>
                            {
                                AcBattleGuiGameCallManager.CallRewardLose();
                            }
                        );
                    }
                    else if (AcBattleController.IsCustomBattle)
                    {
                        this.CallAfterTime(m_gameFinishTimeLine.DelayOpenReward,
                          () =>
                          {
                              AcBattleGuiGameCallManager.CallRewardLose();
                          }
                        );
                    }
                    else
                    {
                        this.CallAfterTime(m_gameFinishTimeLine.DelayOpenReward,
                            () =>
                            {
                                AcBattleGuiGameCallManager.CallRewardNoSlot();
                            }
                        );
                    }
                    // The card-energy announcement is separate from the choice above and is added
                    // whenever the stored result grants a positive amount, using the same
                    // DelayOpenReward delay.
                    if (this.m_battleResult != null && 0 < this.m_battleResult.rewardCardEnergy)
                    {
                        this.CallAfterTime(m_gameFinishTimeLine.DelayOpenReward,
                            () =>
                            {
                                AcBattleGuiGameCallManager.CallCardEnergyReward();
                            }
                        );
                    }
                    // The result panel opens after DelayOpenResultGetReward, whichever reward
                    // announcement was scheduled.
                    this.CallAfterTime(m_gameFinishTimeLine.DelayOpenResultGetReward,
                        () =>
                        {
                            AcBattleGuiResultInfo.OpenResult();
                        }
                    );
                }

                this.m_battleStateTask.TransitionState(EBattleStateEvent.ResultEnd);
            },
            null);
        this.m_battleStateTask.RegistStateTask(
            EBattleState.ChallengeResulting,
            null,
            null,
            (float aDt) =>
            {
                // Single battles also wait for the result cut, then open the challenge result
                // panel after the timeline's single-challenge delay.
                if (!AcBattleController.IsGameResultCutEnded)
                {
                    return;
                }

                this.CallAfterTime(m_gameFinishTimeLine.DelayOpenSingleChallenge
                     , () =>
                     {
                         NotifyOpenChallengeResult();
                     }
                 );

                // The table moves to the waiting state at once, so the panel opens while the table
                // already sits in ChallengeResultWait.
                this.m_battleStateTask.TransitionState(EBattleStateEvent.ChallengeResultWait);
            },
            null);

        this.m_battleStateTask.RegistStateTask(
            EBattleState.ChallengeResultWait,
            null,
            null,
            (float aDt) =>
            {
                // The table leaves this state only after NotifyCloseChallengeResult has set the
                // close flag, and then goes to Ended.
                if (m_isCloseChallengeResult)
                {
                    this.m_battleStateTask.TransitionState(EBattleStateEvent.ResultEnd);
                }

            },
            null);
        this.m_battleStateTask.RegistStateTask(
            EBattleState.ResultingSingle,
            null,
            null,
            (float aDt) =>
            {
                // Each time this state's per-frame callback runs, it schedules the single result
                // panel and moves straight to Ended.
                this.CallAfterTime(m_gameFinishTimeLine.DelayOpenSingleResult
                    , () =>
                    {
                        AcBattleGuiResultInfo.OpenResult();
                    }
                );

                this.m_battleStateTask.TransitionState(EBattleStateEvent.ResultEnd);
            },
            null);
        // Ended registers no callbacks, so the table stays idle until Rematch is fired.
        this.m_battleStateTask.RegistStateTask(
            EBattleState.Ended,
            null,
            null,
            null,
            null);

        // 初期状態設定.
        this.m_battleStateTask.SetInitialState(EBattleState.None);
    }


    /// <summary>
    /// リマッチ
    /// </summary>
    private bool _rematch()
    {
        // The Rematch event is fired whatever the current state is. Only Ended has a registered
        // Rematch transition, and the method returns true either way.
        this.m_battleStateTask.TransitionState(EBattleStateEvent.Rematch);
        AcBattleGuiBaseDestruction.Rematch();
        AcBattleGuiGameCallManager.Rematch();
        return true;
    }

    /// <summary>
    /// ゲーム終了演出
    /// </summary>
    private void _gameEndCall()
    {
        AcBattleGuiGameCallManager.CallWinLose();
    }

    /// <summary>
    /// グループ発表
    /// </summary>
    private void _announceGroup()
    {
        GameObject goPfbGroup = null;
        // 音声.
        EAudioVoice playVoice = EAudioVoice.None;

        if (AcBattleController.IsReplayOrSpectate())
        {
            // When watching, any selected group other than Red shows the blue banner.
            goPfbGroup = (AcBattleGuiBattleWatch.GetSelectedGroupId() != (int)EGroupId.Red ? this.m_pfbGroupBlue : this.m_pfbGroupRed);
            // The watch voice depends only on whether this is a replay (red line) or a spectated
            // match (blue line), not on the group selected above.
            playVoice = (AcBattleController.IsReplay() ? EAudioVoice.vo_sys_battle_watch_red00 : EAudioVoice.vo_sys_battle_watch_blue00);
        }
        else
        {
            // In a played battle, the owner's group picks the banner and voice. A group that is
            // neither Blue nor Red leaves the prefab null, so nothing plays.
            EGroupId groupId = (EGroupId)AcBattlePlayerManager.GetBattlePlayerOwnerGroupId();
            if (groupId == EGroupId.Blue)
            {
                goPfbGroup = this.m_pfbGroupBlue;
                playVoice = EAudioVoice.vo_sys_battle_start_blue00;
            }
            else if (groupId == EGroupId.Red)
            {
                goPfbGroup = this.m_pfbGroupRed;
                playVoice = EAudioVoice.vo_sys_battle_start_red00;
            }
        }

        if (goPfbGroup != null)
        {
            // The voice is requested by its enum name, with its own delay, before the banner is
            // scheduled.
            AcAudioManager.PlaySystemVoice(playVoice.ToString(),m_delayTeamAnnounceVoice);
            this.CallAfterTime(m_delayTeamAnnouncePlay,
                () =>
                {
                    // The lambda captures the chosen prefab, so the banner type is fixed when the
                    // announcement starts, even though creation is delayed.
                    GameObject goGroup = Instantiate(goPfbGroup) as GameObject;
                    goGroup.transform.SetParent(this.m_tfAnnounceGroupRoot, false);
                    GameObject.Destroy(goGroup, m_delayTeamAnnounceDestroy);
                });

        }
    }

    private void _requestGameEnd()
    {
        // The branches are checked in order: multi, tutorial, single, replay, spectate. If none
        // matches, the request state is left as it was.
        if (AcBattleController.IsMulti())
        {
            // Multiplayer clients that are not the server send nothing and mark the request
            // complete, so their finish sequence depends only on the timer.
            if (!AcBattleController.IsServer())
            {
                this.m_resultRequestState = EResultRequestState.Complete;
                return;
            }

            ReqFinishBattle req = new ReqFinishBattle();
            req.isHost = AcBattleController.IsHost();
            req.roomId = AcBattleController.RoomId;
            req.isCustomBattle = AcBattleController.IsCustomBattle;
            req.result = AcBattleController.GetBattleResult();
            req.isAudience = false;
            req.suspendCount = AcNetworkController.GetSuspendCount();
            req.stageId = Singleton<AcGameStatus>.Instance.battleRoom.stageId;
            req.battleType = Singleton<AcGameStatus>.Instance.battleRoom.battleType;
            req.eventId = Singleton<AcGameStatus>.Instance.battleRoom.eventId;

            // チーム土地統計.
            req.blueTeamLandCount = 0;
            // Only lands owned by Blue or Red are counted; lands with any other group ID count for
            // neither team.
            req.redTeamLandCount = 0;
            var stageLandList = AcBattleController.StageManager.GetLandPointList();
            if (stageLandList != null)
            {
                for (int i = 0; i < stageLandList.Count; i++)
                {
                    var stageLand = stageLandList[i];
                    if (stageLand.GroupId == (int)EGroupId.Blue)
                    {
                        req.blueTeamLandCount += 1;
                    }
                    else if (stageLand.GroupId == (int)EGroupId.Red)
                    {
                        req.redTeamLandCount += 1;
                    }
                }
            }

            AcBattlePlayer player = AcBattlePlayerManager.GetBattlePlayerOwner();
            AcBattlePlayerScore score = player.BattlePlayerScore;
            BattleScore battleScore = score.ToBattleScoreStructure();		// 自チーム順位を求める.
            battleScore.heroId = player.BattleHeroReal.HeroRecordLink.id;
            req.score = battleScore;
            // The team rank starts at 1 and goes up once for each teammate, other than the owner,
            // with a strictly higher battle score. For example, with the owner on 500 and
            // teammates on 700, 500 and 300, the rank is 2, because ties do not push the owner
            // down.
            int teamRank = 1;
            var battlePlayerlist = AcBattlePlayerManager.BattlePlayerList;
            for (int i = 0; i < battlePlayerlist.Count; i++)
            {
                var battlePlayer = battlePlayerlist[i];
                if (battlePlayer.GroupId != player.GroupId)
                {
                    continue;
                }
                if (battlePlayer.Id == player.Id)
                {
                    continue;
                }
                if (battlePlayer.BattlePlayerScore.BattleScore > score.BattleScore)
                {
                    teamRank++;
                }
            }
            req.teamRank = teamRank;
            req.useHeroId = player.BattleHeroReal.HeroRecordLink.id;
            req.useCostumeId = player.BattleHeroReal.HeroRealLink.HeroInfo.costumeNo;
            req.isUpdateMainDeckHero = Singleton<AcGameStatus>.Instance.updateMainDeckHero;
            // The main hero, deck and costume are read from cached user data only when the game
            // status marks the main deck hero as updated.
            if (req.isUpdateMainDeckHero)
            {
                req.mainHeroId = Main.CacheData.ObservableUserData.User.mainHeroId;
                req.mainDeckId = Main.CacheData.ObservableUserData.User.mainDeckNo;
                req.mainCostumeId = Main.CacheData.ObservableUserData.Hero.Get(req.mainHeroId).costumeNo;
            }
			var battlePlayerr = AcBattlePlayerManager.BattlePlayerList;
            int winnerGroupId = AcBattleController.WinnerGroupId;
            // Every player in the winning group is listed, the owner included if they won, with
            // their hero and costume.
            for (int i = 0; i < battlePlayerr.Count; i++)
            {
                var battlePlayer = battlePlayerr[i];
                if (battlePlayer.GroupId != winnerGroupId)
                {
                    continue;
                }
                var member = new ReqFinishBattle.Member();
                member.userId = battlePlayer.Id;
                member.mainHeroId = battlePlayer.GetHeroId();
                member.mainCostumeId = battlePlayer.BattleHeroReal.HeroRealLink.HeroInfo.costumeNo;
                req.winMember.Add(member);
            }

            req.firstLandCaptureGroupId = AcBattleController.FirstLandCaptureGroupId;

            var deck = AcBattlePlayerManager.GetBattlePlayerOwner().CardDeckLink;
            // The deck is read for exactly four slots, which go into card1 to card4 in slot order.
            for (int i = 0; i < 4; i++)
            {
                var cardReal = deck.GetCardReal(i);

                var card = new ReqFinishBattle.Card();
                card.cardId = cardReal.Id;
                card.useCount = cardReal.BattleCardSystem.GetUseCount();
                card.exp = cardReal.Exp;
                card.count = cardReal.CardInfoLink.count;
                card.limitBreak = cardReal.CardInfoLink.limitBreak;

                switch (i)
                {
                    case 0: req.card1 = card; break;
                    case 1: req.card2 = card; break;
                    case 2: req.card3 = card; break;
                    case 3: req.card4 = card; break;
                }
            }

            // The publishing and watch-count fields are filled only when that manager singleton
            // has been created. Publishing counts only when the live status is Started as well.
            if (CreatableSingleton<AcNicoNicoManager>.IsInstantiated)
            {
                req.isNicoNicoPublishing = CreatableSingleton<AcNicoNicoManager>.Instance.IsPublishing && CreatableSingleton<AcNicoNicoManager>.Instance.LiveStatus == NicoNicoLiveStatus.Started;
                req.maxNicoNicoWatchCount = CreatableSingleton<AcNicoNicoManager>.Instance.MaxWatchCount;
            }
            // The state is set to Requesting before sending, so FinishSequence holds until one of
            // the callbacks below changes it.
            this.m_resultRequestState = EResultRequestState.Requesting;
            ObservableSocket.Request(req)
                .Subscribe(p =>
                {
                    this.m_battleResult = p;
                    AcNetworkController.SetHeaderPlayerState(HeaderPlayerState.Help);

                    // The rank flags are derived from the response: the third argument is true
                    // when the rank result is WinUp, and the fourth is true when it is WinDown.
                    Singleton<AcGameStatus>.Instance.rankBattleResult = new AcGameStatus.RankBattleResult(p.isMostRankUp, p.isMostSeasonRankUp,
                    p.rankResult == ResFinishBattle.RankResult.WinUp, p.rankResult == ResFinishBattle.RankResult.WinDown);
                    int length = p.newTimeReward.Count;
                    // With no new time rewards, the request is complete and the saved counter is
                    // left unchanged.
                    if (length <= 0)
                    {
                        this.m_resultRequestState = EResultRequestState.Complete;
                        return;
                    }

                    for (int i = 0; i < length; i++)
                    {
                        var timeReward = p.newTimeReward[i];
                        // A reward whose index is inside the cached list replaces that entry in
                        // place; every reward is then also passed to Put.
                        if (timeReward.index < Main.CacheData.ObservableUserData.TimeReward.List().Count)
                        {
                            Main.CacheData.ObservableUserData.TimeReward.List()[timeReward.index] = timeReward;
                        }
                        Main.CacheData.ObservableUserData.TimeReward.Put(timeReward);
                    }
                    // The saved count of new time rewards grows by the number received. For
                    // example, a saved 2 plus 3 rewards gives 5.
                    this.m_resultRequestState = EResultRequestState.Complete;

                    int newTimeRewardNum = AcSave.LoadHomeValue<int>(ESaveId.HomeNewTimeRewardNum);
                    newTimeRewardNum += length;
                    AcSave.SaveHomeValue<int>(ESaveId.HomeNewTimeRewardNum, newTimeRewardNum);
                },
                    e => {
                        ResultException re = e as ResultException;
                        // For the secret-room error, a dialog is shown and its button returns to
                        // Main. The request state stays Requesting, so the finish sequence never
                        // advances.
                        if (re != null && re.Result() == ResultCode.EVENT_SECRETROOM_NOT_ON)
                        {
                            string titleText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, 2069293446);
                            string bodyText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -210874220);
                            string buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -780647004);

                            Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable("BATTLE_NETWORK_ERROR", dialog =>
                            {
                                dialog.TitleText = titleText;
                                dialog.BodyText = bodyText;
                                dialog.AddButton(buttonText, 0, false);
                            }).SelectMany(dialog => dialog.OnReturnAsObservable())
                            .Subscribe(ret =>
                            {
                                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                            });
                        }
                        else
                        {
                            // For any other error, the request counts as complete and
                            // m_battleResult stays unchanged, possibly null; Resulting then falls
                            // back on its null checks.
                            this.m_resultRequestState = EResultRequestState.Complete;
                        }
                    }
                );
        }
        else if (AcBattleController.IsTutorial())
        {
            // The two tutorial IDs sent here are the same ones recorded in the game status after a
            // successful response.
            ReqFinishTutorialBattle req = new ReqFinishTutorialBattle();
            req.tutorialId.Add(100);
            req.tutorialId.Add(1000);

            this.m_resultRequestState = EResultRequestState.Requesting;
            ObservableSocket.Request(req)
                .Subscribe(p =>
                {
                    var length = p.newTimeReward.Count;
                    if (length <= 0)
                    {
                        this.m_resultRequestState = EResultRequestState.Complete;
                        return;
                    }

                    // A fresh result object holding only the received time rewards is built, so
                    // Resulting's reward check sees them. Its user stays empty, and
                    // _adaptBattleResult skips a result whose user is null.
                    this.m_battleResult = new ResFinishBattle();
                    Singleton<AcGameStatus>.Instance.tutorials.Add(100);
                    Singleton<AcGameStatus>.Instance.tutorials.Add(1000);

                    for (int i = 0; i < length; i++)
                    {
                        var timeReward = p.newTimeReward[i];
                        this.m_battleResult.newTimeReward.Add(timeReward);
                        if (timeReward.index < Main.CacheData.ObservableUserData.TimeReward.List().Count)
                        {
                            Main.CacheData.ObservableUserData.TimeReward.List()[timeReward.index] = timeReward;
                        }
                        Main.CacheData.ObservableUserData.TimeReward.Put(timeReward);
                    }

                    this.m_resultRequestState = EResultRequestState.Complete;
                    int newTimeRewardNum = AcSave.LoadHomeValue<int>(ESaveId.HomeNewTimeRewardNum);
                    newTimeRewardNum += length;
                    AcSave.SaveHomeValue<int>(ESaveId.HomeNewTimeRewardNum, newTimeRewardNum);
                },
                    e =>
                    {
                        this.m_resultRequestState = EResultRequestState.Complete;
                    }
                );
        }
        else if (AcBattleController.IsSingle())
        {
            // The result is read before the NeedReportResult check, which can finish the request
            // without any server call.
            BattleResult result = AcBattleController.GetBattleResult();

            if (!AcBattleController.NeedReportResult())
            {
                this.m_resultRequestState = EResultRequestState.Complete;
                return;
            }

            ReqFinishSingleBattle req = new ReqFinishSingleBattle();

            req.result = result;

            AcBattlePlayerScore score = AcBattlePlayerManager.GetBattlePlayerOwner().BattlePlayerScore;
            req.score = score.ToBattleScoreStructure();
            req.heroId = Singleton<AcGameStatus>.Instance.singleGame.heroId;
            req.challengeNo = Singleton<AcGameStatus>.Instance.singleGame.challengNo;
            req.isChallengeSuccess = AcBattleController.IsChallengeSuccess;

            this.m_resultRequestState = EResultRequestState.Requesting;
            ObservableSocket.Request(req)
                .Subscribe(r =>
                {
                    // 全クリした.
                    if (r.newSingleBoard != null && r.newSingleBoard.challengeList[req.challengeNo].state == (structure.SingleChallenge.State)1)
                    {
                        Main.CacheData.ObservableUserData.SetClearedSingleBattle(req.heroId, req.challengeNo);
                    }
                    if(r.user != null)
                    {
                        // The cached user is replaced only when the response carries one.
                        Main.CacheData.ObservableUserData.User = r.user;
                    }

                    this.m_resultRequestState = EResultRequestState.Complete;
                },
                    e =>
                    {
                        // Errors still mark the request complete, so single battles always reach
                        // their result screens.
                        this.m_resultRequestState = EResultRequestState.Complete;
                    }
                );
            return;
        }
        else if (AcBattleController.IsReplay())
        {
            // Replays report nothing and let the finish sequence go on at once.
            this.m_resultRequestState = EResultRequestState.Complete;
        }
        else if (AcBattleController.IsSpectate())
        {
            // As in multiplayer, only the server instance sends the audience request; other
            // spectators are marked complete straight away.
            if (!AcBattleController.IsServer())
            {
                this.m_resultRequestState = EResultRequestState.Complete;
                return;
            }
            // The audience request carries the room and stage fields but no score, cards, winners
            // or land counts, and always sets isHost to false.
            ReqFinishBattle req = new ReqFinishBattle();
            req.isHost = false;
            req.roomId = AcBattleController.RoomId;
            req.isCustomBattle = AcBattleController.IsCustomBattle;
            req.isAudience = true;
            req.suspendCount = AcNetworkController.GetSuspendCount();
            req.stageId = Singleton<AcGameStatus>.Instance.battleRoom.stageId;
            req.battleType = Singleton<AcGameStatus>.Instance.battleRoom.battleType;
            req.eventId = Singleton<AcGameStatus>.Instance.battleRoom.eventId;
            this.m_resultRequestState = EResultRequestState.Requesting;
            ObservableSocket.Request(req)
                .Subscribe(p =>
                {
                    // The response is stored for the result screens, but unlike the multiplayer
                    // branch it does not update rank results or time rewards.
                    this.m_battleResult = p;
                    AcNetworkController.SetHeaderPlayerState(HeaderPlayerState.Help);
                    this.m_resultRequestState = EResultRequestState.Complete;
                },
                    e =>
                    {
                        this.m_resultRequestState = EResultRequestState.Complete;
                    }
                );
        }

    }

    private void _adaptBattleResult()
    {
        // The cached user is overwritten only when a game-status user, a stored result and a user
        // in that result all exist; otherwise the call does nothing.
        if (Singleton<AcGameStatus>.Instance.user == null)
        {
            return;
        }

        if (this.m_battleResult == null)
        {
            return;
        }

        if (this.m_battleResult.user == null)
        {
            return;
        }

        Main.CacheData.ObservableUserData.User = this.m_battleResult.user;
    }
}
