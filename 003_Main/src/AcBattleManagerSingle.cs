/*
 * Runs a single-player challenge battle. StateSingleBattle loads the challenge record for the
 * chosen hero and challenge number, builds the rule and sync state from it, spawns the owner, any
 * support bots or friend CPUs and three enemy bots, then opens the scene. After
 * CloseChallengeStart marks the game started, each _onUpdate ticks UpdateBattle. UpdateBattle
 * counts the timer down, recomputes the rule's progress value for the GUI, and checks for land
 * wipe-out or timeout. At the end the result is mapped from the winning group, and progress is
 * compared with the record's target to set IsChallengeSuccess.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UniRx;
using CpsProtocol;
using ProtoBuf;

public class AcBattleManagerSingle : AcBattleManagerBase
{
    /// <summary>
    /// Challenge record chosen in StateSingleBattle. It stays null until the master data is ready
    /// and the lookup succeeds, which is why RuleText guards it.
    /// </summary>
    AcMasterDataSingleChallengeRecord m_mdBoardChallenge;
    // 対戦Manager 生成用デバッグ情報
    [SerializeField]
    private int m_debugAddCpuBotId =1;
    [HideInInspector]
    private bool m_reportResult = true;
    
    /// <summary>
    /// Hero position at the previous progress sample. _getChallengeProgress measures each frame's
    /// travel against it for the distance rules.
    /// </summary>
    private Vector3 m_prevTransform = new Vector3();
    /// <summary>
    /// Set once in CheckBattleEndCondition when the game ends, and false before then.
    /// </summary>
    private bool m_isChallengeSuccess;
    
    //=================================================
    // AcBattleManagerBase Interfaces
    //=================================================
    public override bool NeedReportResult()
    {
        // Nothing in this class changes the flag, so it stays true here.
        return m_reportResult;
    }

    public override bool IsChallengeSuccess
    {
        get { return m_isChallengeSuccess; }
    }
    
    public override string RuleText
    {
        get 
        {
            if (m_mdBoardChallenge == null)
            {
                return string.Empty;
            }
            
            return m_mdBoardChallenge.GetRuleText();
        }
    }
    
    /// <summary>
    /// バトル開幕演出用の開始
    /// </summary>
    public override void CloseChallengeStart()
    {
        // UpdateBattle returns early until isStarted is true, so the timer and end checks begin
        // only from this call.
        m_syncGame.isStarted = true;
        m_isTeamAppearance = false;
        m_isCountdown = false;
        
        AcBattleController.NotifyGameStart();
    }
    
    //=================================================
    // Initialize, interact with Network
    //=================================================
    protected void StartSingleBattle(int aHeroId, int aCostumeId, int aChallengeNo)
    {
        StartCoroutine(StateSingleBattle(aHeroId, aCostumeId, aChallengeNo));
    }
    
    IEnumerator StateSingleBattle(int aHeroId, int aCostumeId, int aChallengeNo)
    {
        m_playMode = structure.PlayMode.Single;
        m_RoomHostId = Main.CacheData.ObservableUserData.User.userId;
        
        AcBattleSkillRange.initializeObjId();

        // Waits one frame at a time, because the master-data request and stage setup below need
        // the controller system ready.
        while (!AcBattleController.IsReadySystem())
        {
            yield return null;
        }
        
        AcMasterDataText.RequestLoad(TEXT_GROUP_INDEX.CHALLENGE);

        while (!Singleton<AcMasterDataSingleChallenge>.Instance.IsReady())
        {
            yield return null;
        }

        m_mdBoardChallenge = Singleton<AcMasterDataSingleChallenge>.Instance.GetRecordByKey(aHeroId, aChallengeNo);
        // With no record for this hero and challenge number, setup stops here, and this coroutine
        // creates no sync state or heroes.
        if (m_mdBoardChallenge == null)
        {
            yield break;
        }
        m_syncGame = new structure.SyncGame();
        m_syncGame.isStarted = false;
        m_syncGame.isEnded = false;
        // rule_param_1 is the time limit for both the sync timer and the game rule. rule_param_2
        // is the progress target, and rule_param_3 is the ability id for rule 12.
        m_syncGame.time = m_mdBoardChallenge.rule_param_1;
        m_pshSyncGame.syncGame = m_syncGame;
        
        m_gameRule = new structure.GameRule();
        m_gameRule.time = m_mdBoardChallenge.rule_param_1;
        m_gameRule.stageId = m_mdBoardChallenge.stage_id;
        m_gameRule.ruleId = m_mdBoardChallenge.rule_id;
        m_gameRule.bgmId = _getHeroBgmId(aHeroId);
        
        yield return StartCoroutine(StateSetupStage(m_gameRule));

        AcBattleController.SetupGuiSingleChallengeCond(m_mdBoardChallenge);
        
        structure.Player ownerPlayer = new structure.Player();
        ownerPlayer.user = Main.CacheData.ObservableUserData.User;
        
        structure.P2P p2p = new structure.P2P();
        p2p.ip = 0;
        p2p.port = Singleton<AcGameStatus>.Instance.GameServerPort;
        ownerPlayer.p2p = p2p;
        
        CpsSerializer cpsSerializer = new CpsSerializer();
        // Hero data comes from the cached user data via DeepClone, and the selected costume is
        // then written onto the result.
        ownerPlayer.heroInfo = cpsSerializer.DeepClone(Main.CacheData.ObservableUserData.Hero.Get(aHeroId)) as structure.HeroInfo;
        ownerPlayer.heroInfo.costumeNo = aCostumeId;
        // The owner is player 1 in group 1. CheckBattleEndCondition treats group 1 winning as
        // RESULT_WIN.
        ownerPlayer.playerIndex = 1;
        ownerPlayer.groupId = 1;
        ownerPlayer.groupIndex = 1;
        ownerPlayer.deckId = ownerPlayer.user.mainDeckNo;
        ownerPlayer.battleDeckInfo = Singleton<AcGameStatus>.Instance.singleGame.deckInfo;
        
        AcBattleHeroControl ownerHero = null;
        // The callback stores the created control in both m_player and the local ownerHero, which
        // the light-effect setup and the player list use right after.
        yield return StartCoroutine(CreateHero(ownerPlayer, EUserType.Owner, delegate (AcBattleHeroControl ctrl) {
            m_player = ownerHero = ctrl;
        }, null));
        if (Singleton<AcBattleLightEffect>.IsValid)
        {
            AcBattleLightEffect.SetSpecialLightRot(ref ownerHero.HeroParam.m_specialLightRot);
        }
        m_allPlayerList.Add(ownerHero);

        // 相棒(フレンド/サポートシーリング)
        if (m_mdBoardChallenge.support_type == 3)
        {
            if (m_mdBoardChallenge.support_bot_id_1 > 0)
            {
                AddBotPlayer(m_mdBoardChallenge.support_bot_id_1, ownerPlayer.playerIndex, ownerPlayer.playerIndex + 1);
            }
            if (m_mdBoardChallenge.support_bot_id_2 > 0)
            {
                AddBotPlayer(m_mdBoardChallenge.support_bot_id_2, ownerPlayer.playerIndex, ownerPlayer.playerIndex + 2);
            }
        }
        else if (m_mdBoardChallenge.support_type == 2)
        {
            AddFriendCpuPlayer(Singleton<AcGameStatus>.Instance.singleGame.friendList[0], ownerPlayer.playerIndex, ownerPlayer.playerIndex + 1);
            AddFriendCpuPlayer(Singleton<AcGameStatus>.Instance.singleGame.friendList[1], ownerPlayer.playerIndex, ownerPlayer.playerIndex + 2);
        }
        
        // 敵CPU
        AddBotPlayer(m_mdBoardChallenge.enemy_bot_id_1, ownerPlayer.playerIndex + 1, 1);
        AddBotPlayer(m_mdBoardChallenge.enemy_bot_id_2, ownerPlayer.playerIndex + 1, 2);
        AddBotPlayer(m_mdBoardChallenge.enemy_bot_id_3, ownerPlayer.playerIndex + 1, 3);

        // Other heroes appear asynchronously as their creation finishes, and OnAddPlayerCallback
        // adds them to m_listOtherPlayer, so this waits until the list reaches m_cpuCount.
        while (m_listOtherPlayer.Count < m_cpuCount)
        {
            yield return null;
        }
        
        // Sorts by PlayerIndex in descending order, so indexes 2 and 3 end up as 3, 2.
        m_listOtherPlayer.Sort((x, y) => y.PlayerIndex - x.PlayerIndex);
        
        SetGraphicLevel(AcConfigParam.QualityLevel);
        // Reads m_player, so it can only run after the owner hero is created above.
        initializeChallengeCond();
        
        AcBattleController.SetPlayerCamera(null);
        AcCameraFader.Invisible();
        AcBattleGuiStageAndSong.SetIsShow(false);
        AcBattleGuiPlayerNameManager.StartVisible();
        
        m_isLoadingCompleted = true;
        
        WaitForSeconds waitForSeconds = new WaitForSeconds(2.0f);
        yield return waitForSeconds;
        
        AcBattleController.AdatpFogDensity();
        AcBattleController.AdaptBattleStartDirectionalLight(false);
        
        Singleton<AcSceneManager>.Instance.PlayOpenTransition();
        while (!Singleton<AcSceneManager>.Instance.IsOpened())
        {
            yield return null;
        }
        AcBattleGuiController.NotifyOpenChallengeStart();
    }
    
    private int _getHeroBgmId(int aHeroId)
    {
        // Falls back to 0 when the hero has no master record.
        AcMasterDataHeroRecord heroRecord = AcMasterDataHero.GetById(aHeroId);
        if (heroRecord != null)
        {
            return heroRecord.bgm_id;
        }
        return 0;
    }
    
    protected override void OnAddPlayerCallback(structure.Player aPlayerInfo)
    {
        // Heroes from other players start with both first-sync flags cleared. They join both the
        // full list and the other-player list that StateSingleBattle counts while waiting.
        StartCoroutine(CreateHero(aPlayerInfo, EUserType.Other,
            delegate(AcBattleHeroControl ctrl)
            {
                ctrl.IsReceivedFirstSync = false;
                ctrl.IsReceivedFirstSyncBuff = false;
            
                m_allPlayerList.Add(ctrl);
                m_listOtherPlayer.Add(ctrl);
            }, null));
    }
    
    void UpdateBattle(float dt)
    {
        // Three guards: no sync state yet, not started, or already ended. The isEnded guard also
        // keeps CheckBattleEndCondition from ending the game twice.
        if (m_syncGame == null)
        {
            return;
        }

        if (!m_syncGame.isStarted)
        {
            return;
        }

        if (m_syncGame.isEnded)
        {
            return;
        }

        // The timer ticks before the end check, so a frame that reaches zero ends the game on that
        // same frame.
        UpdateGameTimer(dt);
        UpdateChallengeProgress();
        CheckBattleEndCondition();
    }
    
    void UpdateGameTimer(float dt)
    {
        // Clamped at zero. With 0.01 s left and dt 0.02, max(-0.01, 0) = 0, and the Epsilon check
        // in CheckBattleEndCondition treats that as timeout.
        m_syncGame.time = Mathf.Max(m_syncGame.time - dt, 0.0f);
    }
    
    /// <summary>
    /// Resets every challenge counter and seeds the baselines from the owner hero, so m_player must
    /// already exist.
    /// </summary>
    void initializeChallengeCond(){
        m_killCountMyTeam = 0;
        m_killCountOtherTeam = 0;
        m_skillKillCountMyTeam = 0;
        m_skillKillCountOtherTeam = 0;
        m_spSkillKillCountMyTeam = 0;
        m_spSkillKillCountOtherTeam = 0;
    
        
        m_spSkillUseCount = 0;
        m_killCount = 0;
        m_skillKillCount = 0;
        m_spSkillKillCount = 0;
        m_landCaptureCount = 0;
        m_moveDistance = 0;
        m_dashDistance = 0;
        m_heroActionCount = 0;
        m_prevAttribute = m_player.BattlePlayer.BattleHeroReal.GetCurrentAttributeType();
        m_changeAttr = 0;
        m_attackCount = 0;
        m_attackAdvantage = 0;
        m_attackDash = 0;
        m_landExtend = 0.0f;
        
        // Without this seed, the first distance sample would measure from the origin. A hero
        // spawned at (30, 0, 0) would gain 30 m at once.
        m_prevTransform = m_player.transform.position;
    }
    
    void CheckBattleEndCondition()
    {
        m_isResultCutting = false;
        bool isGameEnd = false;
        int winnerId = 0;

        // Checked in priority order: IsAllLandDestroyed(1) gives winnerId 1, then
        // IsAllLandDestroyed(2) gives 2, then timeout asks the controller for the winning group.
        // If none applies, the game continues.
        if (AcBattleController.IsAllLandDestroyed(1))
        {
            isGameEnd = true;
            winnerId = 1;
        }
        else if (AcBattleController.IsAllLandDestroyed(2))
        {
            isGameEnd = true;
            winnerId = 2;
        }
        else if (m_syncGame.time < Mathf.Epsilon)
        {
            // Timeout → 占領地数の比較
            isGameEnd = true;
            winnerId =  AcBattleController.CalcWinnerGroup();
        }
        
        if (isGameEnd)
        {
            // Progress is read before isEnded is set. The success check below runs only after the
            // result is assigned, because rule 1 depends on both isEnded and result.
            int challengeProgress = _getChallengeProgress(); 
            m_syncGame.isEnded = true;
            
            AcBattleController.NotifyGameEnd(winnerId);
            
            // The result comes from the controller's WinnerGroupId after NotifyGameEnd, not from
            // winnerId directly. Group 1, the owner's, is a win, 2 is a loss, and anything else is
            // a draw.
            switch (AcBattleController.WinnerGroupId)
            {
                case 1:
                    m_syncGame.result = structure.SyncGame.BattleResult.RESULT_WIN;
                    break;
                    
                case 2:
                    m_syncGame.result = structure.SyncGame.BattleResult.RESULT_LOSE;
                    break;
                
                default:
                    m_syncGame.result = structure.SyncGame.BattleResult.RESULT_DRAW;
                    break;
            }

            m_isChallengeSuccess = _isCompleteChallengeCond(challengeProgress);
            StartCoroutine(StateGameResult());
        }
    }

    /// <summary>
    /// 挑戦条件をクリアしているかを判定
    /// </summary>
    private bool _isCompleteChallengeCond(int progress)
    {
        // Rule 1 needs a finished, won game. Rules 2 to 17 need progress at or above rule_param_2;
        // for example, rule 4 with rule_param_2 = 5 succeeds at the fifth kill. Unknown rule ids
        // never succeed.
        switch (RuleId)
        {
            case 1:
                // ゲーム勝利でクリア
                return m_syncGame.isEnded && m_syncGame.result == structure.SyncGame.BattleResult.RESULT_WIN;

            case 2: // SPアビリティをX回撃つ
            case 3: // ノーマルアビリティをX回撃つ
            case 4: // X人倒す
            case 5: // X人SPアビリティで倒す
            case 6: // X人をアビリティで倒す
            case 7: // 領地をX個占拠する
            case 8: // 総スコアがX点以上
            case 9: // X.0メートル移動する
            case 10: // X.0メートルダッシュする
            case 11: // プレイヤーアクション回数  ダブルタップ 画面タッチ スワイプ スワイプ
            case 12: // 指定のアビリティを撃つ
            case 13: // 属性切替
            case 14: // 攻撃X回
            case 15: // ダッシュ攻撃X回
            case 16: // 属性有利攻撃X回
            case 17: // 領地更新数
                return progress >= m_mdBoardChallenge.rule_param_2;
            default:
                return false;
        }

    }

    private void UpdateChallengeProgress()
    {
        int progress = _getChallengeProgress();
        _updateChallengeProgress(progress);
        
        // 挑戦クリア演出トリガー
        if (!AcBattleController.IsGuiSingleChallengeComplete() && _isCompleteChallengeCond(progress))
        {
            AcBattleController.SetGuiSingleChallengeComplete();
        }
    }
    
    private void _updateChallengeProgress(int progress)
    {
        int current = AcBattleController.GetGuiSingleChallengeProgress();
        // Writes to the GUI only when the value changed, so an unchanged counter causes no update
        // each frame.
        if (progress != current)
        {
            AcBattleController.SetGuiSingleChallengeProgress(progress);
        }
    }
    
    private int _getChallengeProgress()
    {
        int result = 0;
        // Maps the rule id to its counter, and rule 1 and unknown ids give 0. Most counters are
        // only read here, but rules 9 and 10 accumulate distance inside this method, so each call
        // also samples movement.
        switch (RuleId)
        {
            case 1:
                // ゲーム勝利でクリア
                break;
            case 4: // X人倒す
                result = m_killCount;
                break;
            case 6: // X人をアビリティで倒す
                result = m_skillKillCount;
                break;
            case 5: // X人SPアビリティで倒す
                result = m_spSkillKillCount;
                break;
            case 3: // ノーマルアビリティをX回撃つ
                result = AcBattleUtility.GetSkillUseCount(m_player.BattlePlayer);
                break;
            case 2: // SPアビリティをX回撃つ
                 result = m_spSkillUseCount;
                break;
            case 7: // 領地をX個占拠する
                result = m_landCaptureCount;
                break;
            case 8: // 総スコアがX点以上   
                result = m_player.BattlePlayer.BattlePlayerScore.BattleScore;
                break;
            case 9: // X.0メートル移動する
            case 10: // X.0メートルダッシュする
                // Travel since the last sample counts only while _isMovingState holds, and it also
                // adds to dash distance while dash input is held. The baseline moves on every call
                // either way.
                if (_isMovingState(m_player))
                {
                    float dist = Vector3.Distance(m_player.transform.position, m_prevTransform);
                    m_moveDistance += dist;
                    if(m_player.IsInputDash){
                        m_dashDistance += dist;
                    } 
                }
                m_prevTransform = m_player.transform.position;
                if(RuleId == 10){
                    // Floored to whole metres, so 49.8 m becomes 49, still short of a target of
                    // 50.
                    result = Mathf.FloorToInt(m_dashDistance);
                }else{
                    result = Mathf.FloorToInt(m_moveDistance);
                }
                break;
            case 11: // プレイヤーアクション回数  ダブルタップ 画面タッチ スワイプ スワイプ
                result = m_heroActionCount;
                break;
            case 12: // 指定のアビリティを撃つ
                // Rule 12 counts uses of the single ability whose id is rule_param_3.
                int abailityId = m_mdBoardChallenge.rule_param_3;
                result = AcBattleUtility.GetSkillUseCount(m_player.BattlePlayer, abailityId);
                break;
            case 13: // 属性切替
                     result = m_changeAttr;
                break;
            case 14: // 攻撃X回
                result = m_attackCount;
                break;
            case 15: // ダッシュ攻撃X回
                result = m_attackDash;
                break;
            case 16: // 属性有利攻撃X回
                result = m_attackAdvantage;
                break;
            case 17: // 領地更新数
                 // The land counter is truncated to an int before the comparison.
                 result = (int)m_landExtend;
                break;
        }
        return result;
    }
    
    bool _isMovingState(AcBattleHeroControl ctrl)
    {
        AcBattleHero battleHero = ctrl.Hero;
        // ダッシュ、ダッシュジャンプ
        if (battleHero.IsMoving() || battleHero.IsDashing() || battleHero.IsDashJump())
        {
             return true;
        }
        
        // ジャンプ、落下
        if (battleHero.IsJump() || battleHero.IsAir())
        {
            return true;
        }
        
        // 通常移動(走り)
        if (battleHero.IsGround())
        {
            return true;
        }
        return false;
    }
    
    //=================================================
    // Callbacks
    //=================================================
    protected override void _onStart()
    {
        base._onStart();

        // The screen is blacked out before setup, so loading stays hidden until PlayOpenTransition
        // in StateSingleBattle.
        Singleton<AcSceneManager>.Instance.SetStateBlackOut();
        
        // メニュー「リタイア」
        Singleton<AcConfigMenueWindow>.Instance.OnExitAsObservable().Subscribe(_ =>
        {
            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite("Main");
        });
        
        StartSingleBattle(Singleton<AcGameStatus>.Instance.singleGame.heroId, 
            Singleton<AcGameStatus>.Instance.singleGame.costumeId, 
            Singleton<AcGameStatus>.Instance.singleGame.challengNo);
    }
    
    protected override void _onDestroy()
    {
        base._onDestroy();
        DebugMenu.Unregist(gameObject.name);

        // Releases the challenge text group requested in StateSingleBattle.
        AcMasterDataText.RequestRelease(TEXT_GROUP_INDEX.CHALLENGE);
        
        AcNetworkController.Reset();
    }

    protected override void _onUpdate()
    {
        base._onUpdate();

        // Uses the game timer's delta time, so countdown and progress follow that clock rather
        // than Unity's frame time.
        float dt = AcGameTimer.Game.deltaTime;

        UpdateBattle(dt);
    }
}
