/*
 * Runs a battle scene for a viewer who does not play: either a recorded match downloaded from a
 * CDN and replayed, or a live match watched as an audience member. _onStart registers the network
 * callbacks and, depending on the battle mode in AcGameStatus, starts one of two setup coroutines.
 * Both wait for the battle system, obtain a game rule, set up the stage, and create an owner hero
 * (the first player of the first non-empty team) before the other heroes. They then fill the watch
 * UI and play the opening camera production. Each frame _onUpdate advances the countdown or game
 * clock and, while online, shows a network-timeout or game-lost dialog at most once each.
 * _onDestroy removes the same callbacks and resets the network controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using UniRx;

using structure;
using message;
using Network.WebSocket;

/// <summary>
/// Hero creation, stage setup and the On...Callback handlers used here are not declared in this
/// class; this class only decides the order in which a viewer's battle is built and kept running.
/// </summary>
public class AcBattleManagerReplay : AcBattleManagerBase
{
    /// <summary>
    /// Counters used only by CreatePlayerInfoFromBattleReplayPlayer for players whose recorded
    /// playerIndex and groupIndex are both zero. They are pre-incremented, so the first such blue
    /// player gets groupIndex 1. Nothing in this class resets them.
    /// </summary>
    private int m_blueCnt;
    private int m_redCnt;
    /// <summary>
    /// Latched once the game has ended, so UpdateBattle saves the watch settings a single time.
    /// </summary>
    private bool m_bSaveSetting;
    /// <summary>
    /// Latched when the battle controller reports the game as lost, so the "cannot resume" dialog
    /// opens only once. StateWaitNetwork also reads it to replace the timeout dialog.
    /// </summary>
    private bool m_isGameLost;
    /// <summary>
    /// Keeps a second timeout dialog from opening while one is already shown. StateWaitNetwork
    /// clears it after the connection has recovered.
    /// </summary>
    private bool m_isNetworkTimeOut;
    //----------------------------------------------------------
    // リプレイ再生
    //----------------------------------------------------------
    protected void StartReplayBattle(AcGameStatus.ReplayGame aReplayGame)
    {
        // Setup spans many frames, so it runs as a coroutine on this component and ends with it.
        StartCoroutine(StateBattleReplay(aReplayGame));
    }
    //----------------------------------------------------------
    // 観戦視聴
    //----------------------------------------------------------
    protected void StartBattleAudience(AcGameStatus.BattleRoom aRoom)
    {
        StartCoroutine(StateBattleAudience(aRoom));
    }

    /// <summary>
    /// Replay setup. The order matters: _setReplayGameRule must fill m_gameRule before
    /// StateSetupStage reads it. BeginReplay runs after stage setup, and the owner hero is created
    /// before the others so StateCreateHeroes can skip it by user id.
    /// </summary>
    IEnumerator StateBattleReplay(AcGameStatus.ReplayGame aReplayGame)
    {
        // The battle id is the key for both the CDN file name and BeginReplay.
        m_BattleId = aReplayGame.replayInfo.battleId;
        m_playMode = structure.PlayMode.REPLAY;

        // Reinitialises skill range object ids before any hero of this battle is created.
        AcBattleSkillRange.initializeObjId();

        // バトルシステムの準備が出来るまで待つ
        while (!AcBattleController.IsReadySystem())
        {
            // Polls once per frame with no timeout.
            yield return null;
        }

        // リプレイデータの取得
        bool loadResult = false;
        // StartAsCoroutine lets this coroutine wait for the single bool the observable emits. If
        // nothing is emitted, loadResult stays false and the error path runs.
        yield return this.LoadReplayDataFromCdn(m_BattleId, aReplayGame.replayInfo.battleType, aReplayGame.replayInfo.date)
            .StartAsCoroutine(r =>
            {
                loadResult = r;
            });
        // Either the download failed or the network controller refuses the loaded data. The dialog
        // sends the user back to "Main", and yield break ends setup so no stage or heroes are
        // built.
        if (!loadResult || !AcNetworkController.canPlayReplay())
        {
            var titleText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, 791777025);  // 配信の閲覧に失敗
            var bodyText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -113537095);   // 該当の配信が再生できませんでした。更新しても認識できない場合はクエストなど他の画面からやり直してください。
            var buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -1285659257); // 閉じる

            Singleton<CommonDialogManager>.Instance
                .ShowDialogAsObservable("BATTLE_REPLAY_ERROR", dialog =>
                {
                    dialog.TitleText = titleText;
                    dialog.BodyText = bodyText;
                    dialog.AddButton(buttonText);
                })
                .SelectMany(dialog => dialog.OnReturnAsObservable())
                .Subscribe(ret =>
                {
                    Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                });
            yield break;
        }

        // Any player whose groupId is not the blue constant is put in the red list.
        var teamBlue = new List<Player>();
        var teamRed = new List<Player>();
        for (int i = 0; i < aReplayGame.replayInfo.players.Count; i++)
        {
            var replayPlayer = aReplayGame.replayInfo.players[i];
            // The loop index is passed as the fallback playerIndex for players recorded without
            // indexes.
            var player = CreatePlayerInfoFromBattleReplayPlayer(replayPlayer, i);
            if (player.groupId == GROUP_ID_TEAM_BLUE)
            {
                teamBlue.Add(player);
            }
            else
            {
                teamRed.Add(player);
            }
        }

        // The camera owner is the first blue player, or the first red one when blue is empty. At
        // least one player is required: with none, teamRed[0] throws.
        var ownerPlayerInfo = teamBlue.IsNullOrEmptyList() ? teamRed[0] : teamBlue[0];
        m_RoomHostId = ownerPlayerInfo.user.userId;

        // Every player, blue then red, is registered with the network controller before replay
        // starts.
        for (int i = 0; i < teamBlue.Count; i++)
        {
            var player = teamBlue[i];
            AcNetworkController.RegistRealPlayer(player);
        }
        for (int i = 0; i < teamRed.Count; i++)
        {
            var player = teamRed[i];
            AcNetworkController.RegistRealPlayer(player);
        }

        // Sets m_gameRule and m_syncGame, which StateSetupStage and UpdateBattle depend on.
        _setReplayGameRule(aReplayGame.replayInfo);

        yield return StartCoroutine(StateSetupStage(this.m_gameRule));

        // リプレイの開始
        if (aReplayGame.replayInfo.isCustom)
        {
            AcNetworkController.BeginReplay(m_BattleId, aReplayGame.replayInfo.isCustom);
        }
        else
        {
            AcNetworkController.BeginReplay(m_BattleId, aReplayGame.replayInfo.battleType);
        }

        // 自分のヒーローを作る
        // リプレイの場合はセンターのプレイヤーカメラになるヒーローを自分のヒーローとしておく
        AcBattleHeroControl ownerHero = null;
        // The owner is created with EUserType.Owner, so the replay camera follows it.
        yield return StartCoroutine(CreateHero(ownerPlayerInfo, EUserType.Owner, ctrl =>
        {
            ownerHero = ctrl;
        }));
        // The owner goes into m_allPlayerList only, never into m_listOtherPlayer.
        m_allPlayerList.Add(ownerHero);

        // Both calls get the owner's user id so the owner is not created a second time.
        yield return StartCoroutine(this.StateCreateHeroes(ownerPlayerInfo.user.userId, teamBlue));
        yield return StartCoroutine(this.StateCreateHeroes(ownerPlayerInfo.user.userId, teamRed));

        // Orders other heroes by descending PlayerIndex, e.g. indexes 1, 4, 2 become 4, 2, 1.
        m_listOtherPlayer.Sort((AcBattleHeroControl x, AcBattleHeroControl y) =>
        {
            return y.PlayerIndex - x.PlayerIndex;
        });

        // Waits, with no timeout, until the network controller reports the replay data loaded
        // after BeginReplay.
        while (!AcNetworkController.isLoadReplay())
        {
            yield return null;
        }

        // リプレイプレイヤーの登録
        this.RegisterPlayersToReplayUI();

        AcBattleController.EnableLiveArea();

        this.SetGraphicLevel(AcConfigParam.QualityLevel);

        // The owner's group chooses the stage camera and which team's start animation leads.
        yield return StartCoroutine(StateShowProductionCamera(ownerHero.Hero.GroupId, teamBlue, teamRed));

        AcBattleGuiBattleWatch.SetCurrentCameraMode(true);

        Singleton<AcSceneManager>.Instance.PlayOpenTransition();

        // The countdown and start flags come from the replayed stream, so the announcement waits
        // for them.
        while (!IsCountdown && !IsGameStarted)
        {
            yield return null;
        }

        AcBattleGuiController.AnnounceGroup();
        AcBattleGuiGameCallManager.CallStart();
    }

    /// <summary>
    /// Spectator setup. Unlike the replay path, it joins the room as an audience member and
    /// registers players before the battle system is ready. It also asks the server for the game
    /// rule instead of building it locally.
    /// </summary>
    IEnumerator StateBattleAudience(AcGameStatus.BattleRoom aRoom)
    {
        m_BattleId = aRoom.battleId;
        // The host comes from the room, not from the owner player as in the replay path.
        m_RoomHostId = aRoom.hostId;
        m_playMode = structure.PlayMode.REPLAY;

        AcBattleSkillRange.initializeObjId();

        // Same owner choice as the replay path. It throws if both teams are empty.
        var playerInfo = aRoom.team1.IsNullOrEmptyList() ? aRoom.team2[0] : aRoom.team1[0];

        int i = 0;
        {
            Profile audienceInfo = null;
            // Looks up this user's own profile in the room's audience list. If it is absent, the
            // coroutine ends here and the loading indicator set in _onStart stays on.
            for (i = 0; i < aRoom.audiences.Count; i++)
            {
                if (aRoom.audiences[i].userId == UserId)
                {
                    audienceInfo = aRoom.audiences[i];
                    break;
                }
            }

            if (null == audienceInfo)
            {
                yield break;
            }

            {
                bool isEnd = false;
                // Waits for the completion callback. Its result argument is ignored, so setup
                // continues whatever the join outcome.
                yield return AcNetworkController.BeginAudience(audienceInfo, m_BattleId, m_RoomHostId, aRoom.battleType, res =>
                {
                    isEnd = true;
                });

                while (!isEnd)
                {
                    yield return null;
                }
            }
        }

        // Registers team1 then team2, mirroring the replay path.
        for (i = 0; i < aRoom.team1.Count; i++)
        {
            var player = aRoom.team1[i];
            AcNetworkController.RegistRealPlayer(player);
        }
        for (i = 0; i < aRoom.team2.Count; i++)
        {
            var player = aRoom.team2[i];
            AcNetworkController.RegistRealPlayer(player);
        }

        // バトルシステムの準備が出来るまで待つ
        while (!AcBattleController.IsReadySystem())
        {
            yield return null;
        }

        {
            // タイムアウト時間設定
            AcMasterDataAllRecord record = AcMasterDataAll.GetById("PACKET_RESEND_TIMES_LIMIT");
            // A missing master record gives a limit of 0, and param1 is truncated to int.
            AcNetworkController.SetPacketResendTimesLimit(record == null ? 0 : (int)record.param1);
        }

        {
            // Sends ReqGameRule and then resends it each time more than one second has passed,
            // until a response handler sets m_gameRule. There is no retry cap. At 60 fps a resend
            // happens roughly every 61 frames.
            float send_timer = 0.0f;
            AcNetworkController.SendReqGameRule(new ReqGameRule());
            while (null == m_gameRule)
            {
                send_timer += AcGameTimer.System.deltaTime;
                if (send_timer > 1.0f)
                {
                    AcNetworkController.SendReqGameRule(new ReqGameRule());
                    send_timer = 0.0f;
                }

                yield return null;
            }
        }

        // The battle-type flags are checked in the order custom, event, compe, and the matching
        // rule already held in AcGameStatus is used. Only a positive gameSpeed changes the time
        // scale.
        if (Singleton<AcGameStatus>.IsValid)
        {
            AcGameStatus.CustomRule customRule = null;

            if (AcBattleController.IsCustomBattle)
            {
                customRule = Singleton<AcGameStatus>.Instance.customRule;
            }
            else if (AcBattleController.IsEventBattle)
            {
                customRule = Singleton<AcGameStatus>.Instance.eventRule;
            }
            else if (AcBattleController.IsCompeBattle)
            {
                customRule = Singleton<AcGameStatus>.Instance.compeRule;
            }

            if (null != customRule && customRule.gameSpeed > 0f)
            {
                Singleton<AcBattleTimeScaleManager>.Instance.SetCustomRuleSpeedRatio(customRule.gameSpeed);
            }
        }

        yield return StartCoroutine(StateSetupStage(this.m_gameRule));

        // Resets the stage camera timer before heroes are created. StateShowProductionCamera
        // resets it again before counting.
        m_stageCameraTimer = 0;

        AcBattleHeroControl ownerHero = null;
        yield return StartCoroutine(CreateHero(playerInfo, EUserType.Owner,
            (ctrl) => { ownerHero = ctrl; })
        );
        m_allPlayerList.Add(ownerHero);

        // Sets the stage camera early from the owner's group; StateShowProductionCamera sets it
        // again.
        AcBattleController.SetStageCamera(ownerHero.Hero.GroupId);

        yield return StartCoroutine(StateCreateHeroes(playerInfo.user.userId, aRoom.team1));
        yield return StartCoroutine(StateCreateHeroes(playerInfo.user.userId, aRoom.team2));

        // リプレイプレイヤーの登録
        RegisterPlayersToReplayUI();

        AcBattleController.EnableLiveArea();

        // RegisterPlayersToReplayUI orders by PlayerIndex itself, so this sort can follow it
        // without changing the UI slots.
        m_listOtherPlayer.Sort((AcBattleHeroControl x, AcBattleHeroControl y) =>
        {
            return y.PlayerIndex - x.PlayerIndex;
        });

        this.SetGraphicLevel(AcConfigParam.QualityLevel);

        yield return StartCoroutine(StateShowProductionCamera(ownerHero.Hero.GroupId, aRoom.team1, aRoom.team2));

        AcBattleGuiBattleWatch.SetCurrentCameraMode(true);

        Singleton<AcSceneManager>.Instance.PlayOpenTransition();

        while (!IsCountdown && !IsGameStarted)
        {
            yield return null;
        }

        AcBattleGuiController.AnnounceGroup();
        AcBattleGuiGameCallManager.CallStart();
    }

    /// <summary>
    /// Builds the rule locally for a replay, since there is no server to ask. The default time
    /// comes from param2 of "BT_TIME_PARAM", which must exist. A custom rule's positive battleTime
    /// overrides it: with param2 180 and battleTime 300 the time is 300, and with battleTime 0 it
    /// stays 180.
    /// </summary>
    private void _setReplayGameRule(BattleReplayInfo aInfo)
    {
        var gameParameter = AcMasterDataAll.GetById("BT_TIME_PARAM");

        SyncGame syncGame = new SyncGame();
        syncGame.isStarted = false;
        syncGame.isEnded = false;
        syncGame.result = SyncGame.BattleResult.BATTLE_RESULT_NONE;
        syncGame.time = gameParameter.param2;

        if (Singleton<AcGameStatus>.IsValid)
        {
            AcGameStatus.CustomRule customRule = null;

            // The isCustom flag and the CUSTOM type both store the rule as customRule; EVENT and
            // COMPE go to their own slots. Any other type, such as RANK, leaves customRule null,
            // so the default time and speed apply.
            if (aInfo.isCustom)
            {
                customRule = Singleton<AcGameStatus>.Instance.customRule = new AcGameStatus.CustomRule(aInfo.ruleValues.ToArray());
            }
            else if (aInfo.battleType == common.BattleType.CUSTOM)
            {
                customRule = Singleton<AcGameStatus>.Instance.customRule = new AcGameStatus.CustomRule(aInfo.ruleValues.ToArray());
            }
            else if (aInfo.battleType == common.BattleType.EVENT)
            {
                customRule = Singleton<AcGameStatus>.Instance.eventRule = new AcGameStatus.CustomRule(aInfo.ruleValues.ToArray());
            }
            else if (aInfo.battleType == common.BattleType.COMPE)
            {
                customRule = Singleton<AcGameStatus>.Instance.compeRule = new AcGameStatus.CustomRule(aInfo.ruleValues.ToArray());
            }

            // ルールの設定をAcGameRuleに設定する
            if (null != customRule)
            {
                if (customRule.battleTime > 0)
                {
                    syncGame.time = customRule.battleTime;
                }
                if (customRule.gameSpeed > 0f)
                {
                    Singleton<AcBattleTimeScaleManager>.Instance.SetCustomRuleSpeedRatio(customRule.gameSpeed);
                }
            }
        }

        // ruleId is fixed at 1, and the stage and BGM come from the recording.
        structure.GameRule gameRule = new structure.GameRule()
        {
            time = syncGame.time,
            stageId = aInfo.stageId,
            bgmId = aInfo.bgmId,
            ruleId = 1,
        };

        this.m_gameRule = gameRule;
        // One SyncGame object is shared by the push wrapper and m_syncGame, so clock changes made
        // in UpdateBattleSync are seen through both.
        this.m_pshSyncGame.syncGame = this.m_syncGame = syncGame;
    }

    /// <summary>
    /// Loads the team start camera clips and ends the loading screen. It holds the stage view while
    /// the match has not reached team appearance, countdown or start, then plays the team intro
    /// cameras. team1_top_hero is meant to be the hero in the camera's group aGroupId.
    /// </summary>
    IEnumerator StateShowProductionCamera(int aGroupId, List<Player> teamBlue, List<Player> teamRed)
    {
        AcBattleController.SetStageCamera(aGroupId);
        AcBattleHeroControl team1_top_hero = teamBlue.Count <= 0 ? null : GetPlayerHero(teamBlue[0].user.userId);
        AcBattleHeroControl team2_top_hero = teamRed.Count <= 0 ? null : GetPlayerHero(teamRed[0].user.userId);
        // Swaps when the blue top hero is missing or belongs to another group. For example, if
        // aGroupId is red and the blue leader is blue, the red leader becomes team1_top_hero.
        if (null == team1_top_hero || aGroupId != team1_top_hero.Hero.GroupId)
        {
            AcBattleHeroControl tmp_hero = team1_top_hero;
            team1_top_hero = team2_top_hero;
            team2_top_hero = tmp_hero;
        }
        AnimationClip team1_camera_anim = null;
        AnimationClip team2_camera_anim = null;
        if (null != team1_top_hero)
        {
            bool isEnd = false;
            // Clips load one after another. AddTo(this) ties each subscription to this component's
            // lifetime.
            LcAssetBundleLoaderEx.LoadAssetAsObservable("Camera/ch_cam_anim_gamestart_Blue_00", true).Subscribe(obj =>
            {
                team1_camera_anim = obj as AnimationClip;
                isEnd = true;
            }).AddTo(this);

            while (!isEnd)
            {
                yield return null;
            }
        }

        if (null != team2_top_hero)
        {
            bool isEnd = false;
            LcAssetBundleLoaderEx.LoadAssetAsObservable("Camera/ch_cam_anim_gamestart_Red_00", true).Subscribe(obj =>
            {
                team2_camera_anim = obj as AnimationClip;
                isEnd = true;
            }).AddTo(this);

            while (!isEnd)
            {
                yield return null;
            }
        }

        // The event clip is loaded whether or not either team has a top hero.
        AnimationClip event_camera_anim = null;
        {
            bool isEnd = false;
            LcAssetBundleLoaderEx.LoadAssetAsObservable("Camera/ch_cam_anim_gamestart_Blue_Event", true).Subscribe(obj =>
            {
                event_camera_anim = obj as AnimationClip;
                isEnd = true;
            }).AddTo(this);

            while (!isEnd)
            {
                yield return null;
            }
        }

        // ローディング終了
        Singleton<ObservableSocketUI>.Instance.Loading(false);

        if (Singleton<AcMiniGameManager>.IsValid)
        {
            Singleton<AcMiniGameManager>.Instance.SetVisible(Main.Common.FadeType.BACKWARD_OUT);
        }

        // Marks loading as finished; the flag is kept by this object for use outside this method.
        this.m_isLoadingCompleted = true;

        // Holds the loaded scene for one second before checking the game state.
        yield return new WaitForSeconds(1f);

        this.m_stageCameraTimer = 0;

        // If the match has not yet reached team appearance, countdown or start, the stage is shown
        // and m_stageCameraTimer counts how long until it does. The screen is closed again before
        // the team cameras. If it already has, this part is skipped.
        if (!IsGameStarted && !IsCountdown && !IsTeamAppearance)
        {
            Singleton<AcSceneManager>.Instance.PlayOpenTransition();

            while (!Singleton<AcSceneManager>.Instance.IsOpened())
            {
                yield return null;
            }

            while (!IsGameStarted && !IsCountdown && !IsTeamAppearance)
            {
                m_stageCameraTimer += AcGameTimer.System.deltaTime;
                yield return null;
            }

            Singleton<AcSceneManager>.Instance.PlayCloseTransition();

            while (!Singleton<AcSceneManager>.Instance.IsClosed())
            {
                yield return null;
            }
        }

        // Hides the stage and song display before the intro.
        AcBattleGuiStageAndSong.SetIsShow(false);

        // Fog and a start-specific directional light are applied for the intro; the light is
        // restored after the team cameras.
        AcBattleController.AdatpFogDensity();
        AcBattleController.AdaptBattleStartDirectionalLight(false);

        AcBattleGuiPlayerNameManager.StartVisible();

        AcCameraFader.SetStateOut();
        Singleton<AcSceneManager>.Instance.SetStateOpened();

        // Plays the team intro. Either hero may be null when its team has no players.
        yield return StartCoroutine(StateGameStartTeamCamera(team1_top_hero, team2_top_hero, team1_camera_anim, team2_camera_anim, event_camera_anim));

        AcBattleController.RevertDirectionalLightDefault();

        AcCameraFader.Invisible();

        // Ends blacked out; both callers then call PlayOpenTransition.
        Singleton<AcSceneManager>.Instance.SetStateBlackOut();

    }

    /// <summary>
    /// The recorded name goes through the NG word check by reference, so the filtered text is what
    /// gets stored.
    /// </summary>
    User CreateUser(BattleReplayPlayer aReplayPlayer)
    {
        var user = new User();
        user.userId = aReplayPlayer.userId;
        var name = aReplayPlayer.name;
        Singleton<AcMasterDataNgword>.Instance.CheckWord(ref name);
        user.name = name;
        user.battleRank = aReplayPlayer.battleRank;
        user.iconNo = aReplayPlayer.iconId;
        return user;
    }

    /// <summary>
    /// Rebuilds a Player from a recording. CPU level and deck id are fixed at 1. If both recorded
    /// indexes are 0, the team counter supplies groupIndex and aPlayerIdx supplies playerIndex: the
    /// third listed player (aPlayerIdx 2), if it is the first such blue one, gets groupIndex 1 and
    /// playerIndex 2.
    /// </summary>
    Player CreatePlayerInfoFromBattleReplayPlayer(BattleReplayPlayer aReplayPlayer, int aPlayerIdx)
    {
        var player = new Player();

        player.battleDeckInfo = aReplayPlayer.deckInfo;
        player.cpuLevel = 1;
        player.deckId = 1;
        player.groupId = aReplayPlayer.groupId;
        player.heroInfo = new HeroInfo();
        player.heroInfo.heroId = aReplayPlayer.heroId;
        player.heroInfo.costumeNo = aReplayPlayer.costumeNo;
        player.heroInfo.medalList.AddRange(aReplayPlayer.medalList);
        player.isBot = aReplayPlayer.isCpu;
        player.playerIndex = aReplayPlayer.playerIndex;
        player.groupIndex = aReplayPlayer.groupIndex;
        if (0 == player.playerIndex && 0 == player.groupIndex)
        {
            player.groupIndex =  player.groupId == GROUP_ID_TEAM_BLUE ? ++m_blueCnt : ++m_redCnt;
            player.playerIndex = aPlayerIdx;
        }
        player.user = CreateUser(aReplayPlayer);
        return player;
    }

    /// <summary>
    /// Creates the heroes of one list one at a time, skipping the owner. A cpuLevel of 0 becomes AI
    /// level 1. Each created hero goes into both the other-player list and the all-player list.
    /// </summary>
    IEnumerator StateCreateHeroes(int aOwnerUserId, List<Player> aPlayerList)
    {
        int cnt = aPlayerList.Count;
        for (int i = 0; i < cnt; i++)
        {
            var player = aPlayerList[i];

            // オーナーは作らない
            if (player.user.userId == aOwnerUserId)
            {
                continue;
            }

            var aiLevel = player.cpuLevel == 0 ? 1 : player.cpuLevel;
                
            yield return StartCoroutine(CreateHero(player, EUserType.Other, string.Empty, aiLevel, 
                ctrl =>
                {
                    m_listOtherPlayer.Add(ctrl);
                    m_allPlayerList.Add(ctrl);

                    // 最初に受信したフレームから動かす
                    ctrl.IsReceivedFirstSync = false;
                    ctrl.IsReceivedFirstSyncBuff = false;
                }
            ));
        }
    }

    /// <summary>
    /// Fills at most three slots per team in both watch GUIs, in ascending PlayerIndex order;
    /// further players of a team and players of any other group are skipped. Slots left empty are
    /// set to null. With four blue players, slots 0 to 2 get the first three and the fourth is
    /// skipped.
    /// </summary>
    protected void RegisterPlayersToReplayUI()
    {
        int blueIdx = 0;
        int redIdx = 0;
        if (Singleton<AcBattleGuiBattleWatch>.IsValid)
        {
            var ordered = AcBattlePlayerManager.BattlePlayerList.OrderBy(player => player.HeroControlLink.PlayerIndex);
            foreach (var player in ordered)
            {
                if (player.GroupId == GROUP_ID_TEAM_BLUE)
                {
                    if (blueIdx >= 3)
                    {
                        continue;
                    }
                    Singleton<AcBattleGuiBattleWatch>.Instance.BlueTeamInfoList[blueIdx].SetPlayer(player);
                    // Assumes the panel singleton exists whenever the watch singleton is valid.
                    Singleton<AcBattleGuiBattleWatchPanel>.Instance.BlueTeamPlayerInfos[blueIdx].SetPlayer(player);
                    blueIdx += 1;
                }
                else if (player.GroupId == GROUP_ID_TEAM_RED)
                {
                    if (redIdx >= 3)
                    {
                        continue;
                    }
                    Singleton<AcBattleGuiBattleWatch>.Instance.RedTeamInfoList[redIdx].SetPlayer(player);
                    Singleton<AcBattleGuiBattleWatchPanel>.Instance.RedTeamPlayerInfos[redIdx].SetPlayer(player);
                    redIdx += 1;
                }
            }

            // プレイヤー数が足りない場合はnullならべとく
            // ※ 今後防御する場合に備えて明示的に呼んでいるが、
            //    プレイヤー数が足りない場合はBlueTeamInfoListに配列数分の要素を設定する際にfalseとなり、
            //    SetPlayer()が呼ばれることが無いので実際に呼ばれることは殆どない。
            for (int i = blueIdx; i < Singleton<AcBattleGuiBattleWatch>.Instance.BlueTeamInfoList.Length; ++i)
            {
                Singleton<AcBattleGuiBattleWatch>.Instance.BlueTeamInfoList[i].SetPlayer(null);
            }
            for (int i = redIdx; i < Singleton<AcBattleGuiBattleWatch>.Instance.RedTeamInfoList.Length; ++i)
            {
                Singleton<AcBattleGuiBattleWatch>.Instance.RedTeamInfoList[i].SetPlayer(null);
            }
        }

        // Index 0 selects the first blue player. With no blue player, index 2 is chosen; this is
        // also the case when the watch GUI is not valid, because blueIdx stays 0.
        int index = blueIdx <= 0 ? 2 : 0;
        AcBattleGuiBattleWatch.SelectInitialPlayer(index);
    }

    /// <summary>
    /// The CDN host text comes first, then the registration day as eight digits, a folder chosen by
    /// battle type, the battle id and ".zip", with no separator inserted before the day. For id
    /// "abc" and CUSTOM this gives host + day + "/cps_custom_replay_info/abc.zip". RANK, EVENT and
    /// COMPE share one folder.
    /// </summary>
    private string makeReplayUrl(string aBattleId, common.BattleType aBattleType, int registerDate)
    {
        var domain = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, 1624421425); // リプレイCDNのホスト名
        // registerDate is read as Unix time and only its day is used.
        var replayDate = ServerDateTime.FromUnixTime(registerDate).ToString("yyyyMMdd");
        string path;
        switch (aBattleType)
        {
            case common.BattleType.RANK:
            case common.BattleType.EVENT:
            case common.BattleType.COMPE:
                path = "/cps_rank_replay_info/";
                break;
            case common.BattleType.CUSTOM:
                path = "/cps_custom_replay_info/";
                break;
            default:
                path = "/cps_unknown_replay_info/";
                break;
        }

        return domain + replayDate + path + aBattleId + ".zip";
    }

    // CDNからリプレイデータを取得
    private UniRx.IObservable<bool> LoadReplayDataFromCdn(string aBattleId, common.BattleType aBattleType, int registerDate)
    {
        // リセットしてからリプレイデータの取得
        AcNetworkController.clearReplayData();

        // Emits one bool, then completes: true after the data is decompressed, deserialized and
        // handed to the network controller, false if the web request errors. The clear above runs
        // at call time, before any subscription.
        return Observable.Create<bool>(obs =>
        {
            var url = makeReplayUrl(aBattleId, aBattleType, registerDate);

            ObservableUnityWebRequest.GetBytes(url).Subscribe(bytes =>
            {
                // The download is GZip-compressed, so it is expanded before deserialization.
                var replayData = GZipHelper.UncompressBuffer(bytes);

                var replayDataList = ObservableSocket.Deserialize<BattleReplayDataList>(replayData);
                // The list and its count are handed over together for the network controller to
                // replay.
                AcNetworkController.SetReplayData(replayDataList.list, replayDataList.list.Count);

                obs.OnNext(true);
                obs.OnCompleted();
            }, error =>
            {
                obs.OnNext(false);
                obs.OnCompleted();
            });

            return Disposable.Create(() =>
            {
            });
        });
    }

    /// <summary>
    /// Three phases driven by m_syncGame: before start only the countdown runs, during play the
    /// clock advances, and after the end the watch settings are saved once. Nothing happens until a
    /// rule has created m_syncGame, or once the game is lost.
    /// </summary>
    void UpdateBattle(float dt)
    {
        if (null == m_syncGame)
            return;

        if (AcBattleController.IsGameLost())
            return;

        // ゲームが開始していない場合
        if (false == m_syncGame.isStarted)
        {
            // カウントダウンを更新する
            if (CheckBattleStartCountDown())
            {
                UpdateBattleStartCountDown(dt);
            }
        }
        // ゲームが終了していない場合
        else if (false == m_syncGame.isEnded)
        {
            // ゲーム情報を更新する
            UpdateBattleSync(dt);
        }
        // 観戦設定を保存する
        else if (!m_bSaveSetting)
        {
            AcBattleGuiBattleWatch.SaveBattleWatchSetting();
            m_bSaveSetting = true;
        }
    }

    // ゲームプレイ中の定期更新
    void UpdateBattleSync(float dt)
    {
        float gameDelta = AcGameTimer.Game.deltaTime;

        // ゲームを進行
        if(!Singleton<AcBattleTimeScaleManager>.Instance.IsFreezeTime())
            m_syncGame.time = Mathf.Max(m_syncGame.time - gameDelta, 0.0f);

        m_sendGameSyncTimer += dt;

        m_isResultCutting = false;
    }

    private void UpdatePlayerSync(float dt)
    {
    }

    // Awake
    override protected void _onAwake()
    {
        base._onAwake();
    }

    // Use this for initialization
    override protected void _onStart()
    {
        // The loading indicator is turned on first; StateShowProductionCamera turns it off, or the
        // last branch below does when there is nothing to set up.
        Singleton<ObservableSocketUI>.Instance.Loading(true);

        base._onStart();
        Singleton<AcSceneManager>.Instance.SetStateBlackOut();

        // 各コールバックの登録
        AcNetworkController.MltPosCallback += this.OnMltPosCallback;
        AcNetworkController.MltActionCallback += this.OnMltActionCallback;
        AcNetworkController.MltDamageCallback += this.OnMltDamageCallback;
        AcNetworkController.PshGameTeamAppearanceCallback += this.OnPshGameTeamAppearanceCallback;
        AcNetworkController.PshGameCountdownCallback += this.OnPshGameCountdownCallback;
        AcNetworkController.PshGameStartCallback += this.OnPshGameStartCallback;
        AcNetworkController.PshSyncGameCallback += this.OnPshSyncGameCallback;
        AcNetworkController.PshGameEndCallback += this.OnPshGameEndCallback;
        AcNetworkController.ReqGameRuleCallback += this.OnReqGameRuleCallback;
        AcNetworkController.ResGameRuleCallback += this.OnResGameRuleCallback;
        AcNetworkController.MltCaptureLandCallback += this.OnMltCaptureLandCallback;
        AcNetworkController.MltDeadCallback += this.OnMltDeadCallback;
        AcNetworkController.MltSyncPlayerCallback += this.OnMltSyncPlayerCallback;
        AcNetworkController.MltPosSkillRangeObjectCallback += this.OnMltPosSkillRangeObjectCallback;
        AcNetworkController.MltSyncSkillObjectCallback += this.OnMltSyncSkillObjectCallback;
        AcNetworkController.MltCreateSkillObjectCallback += this.OnMltCreateSkillObjectCallback;
        AcNetworkController.MltSyncBattleScoreCallback += this.OnMltSyncBattleScoreCallback;
        AcNetworkController.MltSyncHeroCallback += this.OnMltSyncHeroCallback;
        AcNetworkController.MltSyncHeroBuffCallback += this.OnMltSyncHeroBuffCallback;
        AcNetworkController.ResCheckRoomAliveCallback += this.OnResCheckRoomAliveCallback;

        // A mode with no matching data starts nothing. Either active mode returns to "Main" with a
        // white transition when the config menu's exit fires.
        if (Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Replay && Singleton<AcGameStatus>.Instance.replayGame != null)
        {
            this.StartReplayBattle(Singleton<AcGameStatus>.Instance.replayGame);

            Singleton<AcConfigMenueWindow>.Instance.OnExitAsObservable().Subscribe(_ =>
            {
                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite("Main");
            });
        }
        else if (Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Spectate && Singleton<AcGameStatus>.Instance.battleRoom != null)
        {
            this.StartBattleAudience(Singleton<AcGameStatus>.Instance.battleRoom);

            Singleton<AcConfigMenueWindow>.Instance.OnExitAsObservable().Subscribe(_ =>
            {
                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite("Main");
            });
        }
        else
        {
            Singleton<ObservableSocketUI>.Instance.Loading(false);
        }

    }

    // On destroy
    override protected void _onDestroy()
    {
        // The network controller events are attached in _onStart, so each handler is detached here
        // before Reset clears the controller.
        base._onDestroy();

        // 各コールバックの登録解除
        AcNetworkController.MltPosCallback -= this.OnMltPosCallback;
        AcNetworkController.MltActionCallback -= this.OnMltActionCallback;
        AcNetworkController.MltDamageCallback -= this.OnMltDamageCallback;
        AcNetworkController.PshGameTeamAppearanceCallback -= this.OnPshGameTeamAppearanceCallback;
        AcNetworkController.PshGameCountdownCallback -= this.OnPshGameCountdownCallback;
        AcNetworkController.PshGameStartCallback -= this.OnPshGameStartCallback;
        AcNetworkController.PshSyncGameCallback -= this.OnPshSyncGameCallback;
        AcNetworkController.PshGameEndCallback -= this.OnPshGameEndCallback;
        AcNetworkController.ReqGameRuleCallback -= this.OnReqGameRuleCallback;
        AcNetworkController.ResGameRuleCallback -= this.OnResGameRuleCallback;
        AcNetworkController.MltCaptureLandCallback -= this.OnMltCaptureLandCallback;
        AcNetworkController.MltDeadCallback -= this.OnMltDeadCallback;
        AcNetworkController.MltSyncPlayerCallback -= this.OnMltSyncPlayerCallback;
        AcNetworkController.MltCreateSkillObjectCallback -= this.OnMltCreateSkillObjectCallback;
        AcNetworkController.MltSyncSkillObjectCallback -= this.OnMltSyncSkillObjectCallback;
        AcNetworkController.MltPosSkillRangeObjectCallback -= this.OnMltPosSkillRangeObjectCallback;
        AcNetworkController.MltSyncBattleScoreCallback -= this.OnMltSyncBattleScoreCallback;
        AcNetworkController.MltSyncHeroCallback -= this.OnMltSyncHeroCallback;
        AcNetworkController.MltSyncHeroBuffCallback -= this.OnMltSyncHeroBuffCallback;
        AcNetworkController.ResCheckRoomAliveCallback -= OnResCheckRoomAliveCallback;

        AcNetworkController.Reset();
    }

    override protected void _onUpdate()
    {
        base._onUpdate();

        // Unscaled time is passed in, so the countdown is not slowed or sped up by game speed.
        float dt = AcGameTimer.Game.unscaledDeltaTime;
        this.UpdateBattle(dt);

        // Connection dialogs are checked only while online and before the result cut or game end.
        if (AcNetworkController.IsOnline() && !AcBattleController.IsGameResultCutting && !AcBattleController.IsReceivedGameEnd)
        {
            // The timeout dialog is considered when room alive has timed out and there are either
            // no other heroes or a count that differs from the CPU player count. With three other
            // heroes and three CPU players, no dialog opens.
            if (m_isRoomAliveTimeOut && (m_listOtherPlayer.Count == 0 || m_listOtherPlayer.Count != m_cpuPlayers.Count))
            {
                if (!m_isNetworkTimeOut && !m_isGameLost)
                {
                    m_isNetworkTimeOut = true;

                    var titleText  = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -591986672); // サーバーから応答がありません
                    var bodyText   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -573816630); // サーバーから応答がありません。通信環境の良い場所でゲームを再開してください。
                    var buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -1232660904); // 戻る

                    Singleton<CommonDialogManager>.Instance
                        .ShowDialogAsObservable("BATTLE_NETWORK_ERROR", dialog =>
                        {
                            dialog.TitleText = titleText;
                            dialog.BodyText = bodyText;
                            dialog.AddButton(buttonText);
                        })
                        .SelectMany(dialog =>
                        {
                            // Started by name so the return handler can stop it by the same name.
                            this.StartCoroutine("StateWaitNetwork", dialog);
                            return dialog.OnReturnAsObservable();
                        })
                        .Subscribe(ret =>
                        {
                            if (Singleton<AcMiniGameManager>.IsValid)
                            {
                                Singleton<AcMiniGameManager>.Instance.SetVisible(Main.Common.FadeType.BACKWARD_OUT);
                            }
                            this.StopCoroutine("StateWaitNetwork");
                            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                        });
                }
            }

            // ゲームが終わった
            if (AcBattleController.IsGameLost() && !m_isGameLost)
            {
                m_isGameLost = true;

                {
                    var titleText  = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, 2069293446); // ゲーム再開不能
                    var bodyText   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -210874220); // お手数ですが最初からゲームを開始してください。
                    var buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -780647004); // 閉じる

                    Singleton<CommonDialogManager>.Instance
                        .ShowDialogAsObservable("BATTLE_NETWORK_ERROR", d =>
                        {
                            d.TitleText = titleText;
                            d.BodyText  = bodyText;
                            d.AddButton(buttonText);
                        })
                        .SelectMany(dialog => dialog.OnReturnAsObservable())
                        .Subscribe(ret =>
                        {
                            if (Singleton<AcMiniGameManager>.IsValid)
                            {
                                Singleton<AcMiniGameManager>.Instance.SetVisible(Main.Common.FadeType.BACKWARD_OUT);
                            }
                            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                        });
                }
            }
        }
    }

    // 1秒間復帰が続いたらダイアログを閉じる
    System.Collections.IEnumerator StateWaitNetwork(CommonDialog dialog)
    {
        float timer = 0f;
        
        while (true)
        {
            if (m_isRoomAliveTimeOut)
            {
                timer = 0f;
            }
            else
            {
                timer += Time.unscaledDeltaTime;
                // The epsilon keeps a sum of frame times that lands just under one second from
                // needing another frame.
                if (timer > 1f-Mathf.Epsilon)
                {
                    break;
                }
            }

            yield return null;

            // Checked after each frame. A lost game closes the timeout dialog, then opens the
            // "cannot resume" dialog, which returns to "Main".
            if (m_isGameLost)
            {
                var titleText  = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, 2069293446); // ゲーム再開不能
                var bodyText   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -210874220); // お手数ですが最初からゲームを開始してください。
                var buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, -780647004); // 閉じる

                dialog.CloseAsObservable().Subscribe(_ =>
                {
                    Singleton<CommonDialogManager>.Instance
                        .ShowDialogAsObservable("BATTLE_NETWORK_ERROR", d =>
                        {
                            d.TitleText = titleText;
                            d.BodyText  = bodyText;
                            d.AddButton(buttonText);
                        })
                        .SelectMany(d => d.OnReturnAsObservable())
                        .Subscribe(ret =>
                        {
                            if (Singleton<AcMiniGameManager>.IsValid)
                            {
                                Singleton<AcMiniGameManager>.Instance.SetVisible(Main.Common.FadeType.BACKWARD_OUT);
                            }
                            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                        });
                });

                yield break;
            }
        }

        m_isNetworkTimeOut = false;
        AcNetworkController.ResetHeartbeatTimer();
        dialog.CloseAsObservable().Subscribe(_ => { });
    }
}
