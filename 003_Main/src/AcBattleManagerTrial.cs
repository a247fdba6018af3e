/*
 * Sets up a trial battle with no win or time condition. The owner's hero spawns with a skill-gauge
 * auto-charger, each land point gets one CPU hero that walks to a random spot 5 units away and
 * recovers automatically, and land capture areas are switched off. StartGameCoroutine drives the
 * order: wait for the controller, build the player and rule, set up the stage, disable lands,
 * spawn heroes, run the opening transitions, then create a sync state that is already started.
 * Retiring returns to the scene the trial came from, or to Main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class AcBattleManagerTrial : AcBattleManagerBase
{
    //----------------------------
    // Override
    //----------------------------
    protected override void _onStart()
    {
        StartCoroutine(StartGameCoroutine());
    }

    IEnumerator StartGameCoroutine()
    {
        AcBattleSkillRange.initializeObjId();
        
        // メニュー「リタイア」
        Singleton<AcConfigMenueWindow>.Instance.OnExitAsObservable().Subscribe(_ =>
        {
            if (!string.IsNullOrEmpty(Singleton<AcGameStatus>.Instance.trialGame.sourceSceneName))
            {
                 Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite(Singleton<AcGameStatus>.Instance.trialGame.sourceSceneName);
            }
            else
            {
                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite("Main");
            }

        });
        
        // The loading indicator stays on until both the user and the dummy heroes exist.
        Singleton<Network.WebSocket.ObservableSocketUI>.Instance.Loading(true);
        // Stage Fadein
        Singleton<AcSceneManager>.Instance.SetStateBlackOut();
        
        // AcBattleController初期化待ち(inactiveのものを破棄しているため、暫定)
        while (!AcBattleController.IsReadySystem())
        {
            yield return null;
        }

        structure.Player playerInfo = CreatePlayerInfo();

        CreateAndSetGameRule(playerInfo.heroInfo.heroId);

        // Lands come from stage setup, so DisableAllLand and CreateDummyPlayers must run after it.
        yield return StartCoroutine(StateSetupStage(m_gameRule));

        DisableAllLand();

        yield return StartCoroutine(CreateUserPlayer(playerInfo));

        yield return StartCoroutine(CreateDummyPlayers(playerInfo));

        Singleton<Network.WebSocket.ObservableSocketUI>.Instance.Loading(false);

        // 画質設定適応
        SetGraphicLevel(AcConfigParam.QualityLevel);
        
        // 画面外カメラ処理を有効にする
        m_isLoadingCompleted = true;

        AcBattleController.SetStageCamera(playerInfo.groupId);
        
        Singleton<AcSceneManager>.Instance.PlayOpenTransition();
        while (!Singleton<AcSceneManager>.Instance.IsOpened()) yield return null;

        {
            WaitForSeconds waitForSeconds = new WaitForSeconds(2.0f);
            yield return waitForSeconds;
            
            Singleton<AcSceneManager>.Instance.PlayCloseTransition();
            while (!Singleton<AcSceneManager>.Instance.IsClosed()) yield return null;
            AcBattleController.SetPlayerCamera(null);
            AcCameraFader.Invisible();
            AcBattleGuiStageAndSong.SetIsShow(false);
            
            AcBattleController.AdatpFogDensity();
            AcBattleController.AdaptBattleStartDirectionalLight(false);
            
            AcBattleGuiPlayerNameManager.StartVisible();
            waitForSeconds = new WaitForSeconds(1.0f);
            yield return waitForSeconds;

            Singleton<AcSceneManager>.Instance.PlayOpenTransition();
            waitForSeconds = new WaitForSeconds(1.0f);
            yield return waitForSeconds;
        }

        // The time-limit display is turned off, since m_gameRule.time is 0 and the sync state
        // below sets no time.
        Singleton<AcBattleGuiGameTimeLimit>.Instance.enabled = false;

        m_syncGame = new structure.SyncGame();
        // Marked started at once, so the battle is live as soon as the opening finishes.
        m_syncGame.isStarted = true;
        m_syncGame.isEnded = false;
        m_syncGame.result = structure.SyncGame.BattleResult.RESULT_NONE;
        
        m_pshSyncGame.syncGame = m_syncGame;
    }
    
    /// <summary>
    /// 簡易対戦相手作成
    /// </summary>
    IEnumerator CreateDummyPlayers(structure.Player playerInfo)
    {
        List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
        List<AcMasterDataHeroRecord> heroRecords = AcMasterDataHero.GetRecordList();
        // Starts at 2 because the user is player 1.
        int dummyPlayerIndex = 2;

        foreach (AcStageLand land in lands)
        {
            Vector3 position = land.transform.position;
            // Picks a point 5 units from the land's centre in a random horizontal direction by
            // rotating (5, 0, 0) about the up axis by 0 to 360 degrees.
            position += Quaternion.AngleAxis(UnityEngine.Random.Range(0.0f, 360.0f), Vector3.up) * new Vector3(5, 0, 0);
            
            structure.Player dummyPlayerInfo = new structure.Player();
            dummyPlayerInfo.battleDeckInfo = playerInfo.battleDeckInfo;
            dummyPlayerInfo.isBot = true;
            dummyPlayerInfo.deckId = playerInfo.deckId;
            // Post-increment: the first bot gets playerIndex 2 and the counter becomes 3.
            dummyPlayerInfo.playerIndex = dummyPlayerIndex++;
            dummyPlayerInfo.groupId = 2;
            dummyPlayerInfo.groupIndex = 2;

            structure.HeroInfo heroInfo = new structure.HeroInfo();
            heroInfo.heroId = heroRecords[UnityEngine.Random.Range(0, heroRecords.Count)].Id;
            heroInfo.costumeNo = UnityEngine.Random.Range(0, 1);
            dummyPlayerInfo.heroInfo = heroInfo;

            structure.User user = new structure.User();
            // dummyPlayerIndex - 1 is the index just assigned, so the first bot's name uses the
            // TEXT_ID_BATTLE member ending in 2. Enum.Parse throws if no such member exists, which
            // limits how many lands can get a bot.
            user.name = "" + AcMasterDataText.GetText(TEXT_GROUP_INDEX.BATTLE, (int)System.Enum.Parse(typeof(TEXT_ID_BATTLE), "TX_BATTLE_DUMMY_" + (dummyPlayerIndex-1)));
            // Uses the already incremented counter, so with owner id N the first bot gets N + 3.
            user.userId = playerInfo.user.userId + dummyPlayerIndex;
            dummyPlayerInfo.user = user;

            // position is declared inside the loop, so each callback captures its own bot's
            // target. Each bot's creation is awaited before the next begins.
            yield return StartCoroutine(CreateHero(dummyPlayerInfo, EUserType.Cpu, delegate (AcBattleHeroControl ctrl) {

                m_cpuPlayers.Add(ctrl);
                m_listOtherPlayer.Add(ctrl);
                m_allPlayerList.Add(ctrl);
            
                ctrl.SetIsScriptControllableAI(true);
                var script = ctrl.gameObject.AddComponent<AcBattleHeroMoveToPosition>();
                script.TargetPosition = position;

                var autoRecoveryComponent = ctrl.gameObject.AddComponent<AcBattleHeroAutoRecovery>();
            
                ctrl.Warp(position, true);

            }, null));
        }
    }
    
    /// <summary>
    /// Player生成
    /// </summary>
    IEnumerator CreateUserPlayer(structure.Player playerInfo)
    {
        yield return StartCoroutine(CreateHero(playerInfo, EUserType.Owner, delegate (AcBattleHeroControl ctrl){
            m_player = ctrl;
            
            if (Singleton<AcBattleLightEffect>.IsValid)
            {
                AcBattleLightEffect.SetSpecialLightRot(ref m_player.HeroParam.m_specialLightRot);
            }

            m_allPlayerList.Add(m_player);

            ctrl.gameObject.AddComponent<AcBattleHeroAutoChargeSkillGuage>();
        }, null));

    }
    
    
    /// <summary>
    /// デッキ情報作成
    /// </summary>
    structure.Player CreatePlayerInfo()
    {
        structure.Player playerInfo = new structure.Player();
        playerInfo.user = Main.CacheData.ObservableUserData.User;
        playerInfo.playerIndex = 1;
                
        var cpsSerializer = new CpsProtocol.CpsSerializer();
        // When the cache has no hero for the trial hero id, the fallback below builds one from the
        // trial's hero and costume ids.
        playerInfo.heroInfo = cpsSerializer.DeepClone(Main.CacheData.ObservableUserData.Hero.Get(Singleton<AcGameStatus>.Instance.trialGame.heroId)) as structure.HeroInfo;
        
        // データが無い場合を想定する
        if (playerInfo.heroInfo == null)
        {
            playerInfo.heroInfo = new structure.HeroInfo();
            playerInfo.heroInfo.heroId = Singleton<AcGameStatus>.Instance.trialGame.heroId;
            playerInfo.heroInfo.costumeNo = Singleton<AcGameStatus>.Instance.trialGame.costumeId;
        }
        
        playerInfo.battleDeckInfo = Singleton<AcGameStatus>.Instance.trialGame.deckInfo;
        playerInfo.groupId = 1;
        playerInfo.groupIndex = 1;
        playerInfo.deckId = playerInfo.user.mainDeckNo;
        return playerInfo;
    }

    void CreateAndSetGameRule(int heroId)
    {
        // Fixed stage 1, time 0 and BGM 0, with ruleId left at its default.
        m_gameRule = new structure.GameRule();
        m_gameRule.time = 0.0f;
        m_gameRule.stageId = 1;
        m_gameRule.bgmId = 0;
    }

    void DisableAllLand()
    {
        List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
        // A null land list is skipped. Each land's child named CaptureArea is deactivated when
        // present, and the land object itself stays active.
        if (lands != null)
        {
            for (int i = lands.Count - 1; i >= 0; i--)
            {
                Transform cptureArea = lands[i].trans.FindChild("CaptureArea");
                if (cptureArea != null)
                {
                    cptureArea.gameObject.SetActive(false);
                }
            }
        }
    }
}
