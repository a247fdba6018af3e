/*
 * Runs the custom-battle room screen. When shown, it creates or joins a room with one WebSocket
 * request, choosing a player or audience variant from the main args, and reports success as the
 * single bool that BeforeDisplay emits. After that, server pushes drive the screen: this user's
 * CREATE or JOIN push stores the room id and rules and enables the buttons, every room push
 * redraws the two team panels through SetFriendDeck, FINISH hands players and rules to the game
 * status and loads the Game scene, and BREAK closes the window. roomId and joinAsAudience are
 * written in BeforeDisplay and read later by the push handler, the buttons and OnBackButton. A
 * second view fills a rule panel with preset rules, and a serializable item holds one friend deck
 * entry with three flags.
 */
using structure;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Main.Windows;
using Main.CacheData;
using Main.Actions;
using Main.Common;
using message;

// カスタム対戦
namespace Main.Battle.Custom
{
    /// <summary>
    /// Screen for one custom room; BeforeDisplay, the push subscription made in Start, the button
    /// handlers and OnBackButton share roomId, joinAsAudience and battleRegulationList, and the
    /// serialized references are assigned in the Unity scene.
    /// </summary>
    public class CustomRoomView : Main.Common.MainContentView
    {
        [SerializeField]
        private Button btnChangeTeamReq;
        [SerializeField]
        private Button btnChangeTeamRes;
        [SerializeField]
        private Button btnChangeTeamCancel;
        [SerializeField]
        private GameObject imgChangeTeam;
        [SerializeField]
        private GameObject objAudienceText;
        [SerializeField]
        private Text txtAudienceNum;
        [SerializeField]
        private Text txtMaxAudienceNum;
        [SerializeField]
        private Text txtRoomId;
        [SerializeField]
        private Button btnViewRule;
        [SerializeField]
        private Button btnGame;
        [SerializeField]
        private Button btnStart;
        [SerializeField]
        private Button btnStartForce;
        [SerializeField]
        private FriendDeckListPanel friendDeckListPanel1;
        [SerializeField]
        private FriendDeckListPanel friendDeckListPanel2;
        // ルールエディタ
        [SerializeField]
        private EditRuleView editRuleView;
        /// <summary>
        /// Room id sent by every request this screen makes; the host path sets it to 0 before
        /// creating, and it holds the real id only once this user's CREATE push arrives, while
        /// joiners take it from the main args.
        /// </summary>
        private int roomId;
        /// <summary>
        /// Set in BeforeDisplay from JoinRoomAsAudience; it picks spectate or multi mode on FINISH,
        /// hides team-change controls in SetFriendDeck and selects which leave request OnBackButton
        /// sends.
        /// </summary>
        private bool joinAsAudience;
        // 対戦ルール
        private common.BattleRegulationList battleRegulationList;

        /// <summary>
        /// Returns true; BeforeDisplay reads the host flag, hero, costume, deck, stage and room id
        /// from Singleton&lt;MainControl&gt;.Instance.Args().
        /// </summary>
        public override bool UseMainArgs() { return true; }
        
        /// <summary>
        /// Subscriptions are made once here, while BeforeDisplay runs each time the screen is
        /// shown, so the handlers read whatever room state the latest BeforeDisplay and pushes have
        /// left in the fields.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Adds the socket trigger component to this GameObject; the custom-room push stream is
            // taken from it.
            Network.WebSocket.ObservableSocketTrigger trigger = this.gameObject.AddComponent<Network.WebSocket.ObservableSocketTrigger>();
            // プッシュ通知
            trigger.OnCustomRoomAsObservable().DelayFrame(10).Subscribe(msg =>
                {
                    // Because of DelayFrame(10), each push is handled ten frames after the trigger
                    // emits it; the raw int type is cast to the push enum, and types with no case
                    // below are ignored.
                    PshCustomRoom.EventType eventtype = (PshCustomRoom.EventType)msg.type;
                    int userId = msg.userId;

                    switch (eventtype)
                    {
                        // 部屋を作成した
                        case PshCustomRoom.EventType.CREATE:
                            // Only the user named in the push takes over the room id, rules and
                            // button state; everyone else in the room just redraws the team panels
                            // below.
                            if (msg.userId == Main.CacheData.ObservableUserData.User.userId)
                            {
                                roomId = msg.roomId;
                                txtRoomId.text = StringBufferTemporary.Sbt.ToString(roomId, 4);
                                btnViewRule.interactable = true;
                                btnGame.interactable = true;
                                // The creator never sees the audience text, while a joiner does.
                                objAudienceText.SetActive(false);
                                txtMaxAudienceNum.text = StringBufferTemporary.Sbt.ToString(msg.maxAudienceNum);
                                // Stores the rule list that the rule button and FINISH read; it
                                // stays null after BeforeDisplay until this user's own CREATE or
                                // JOIN push arrives.
                                battleRegulationList = msg.regulationList;
                            }
                            // Runs for every CREATE push, whether or not it names this user, so
                            // all members see the current line-up.
                            SetFriendDeck(msg);
                            break;
                        // 部屋に参加した
                        case PshCustomRoom.EventType.JOIN:
                            if (msg.userId == Main.CacheData.ObservableUserData.User.userId)
                            {
                                roomId = msg.roomId;
                                txtRoomId.text = StringBufferTemporary.Sbt.ToString(roomId, 4);
                                btnViewRule.interactable = true;
                                btnGame.interactable = true;
                                objAudienceText.SetActive(true);
                                // The audience text is shown for a joiner, and each of its
                                // children is shown only when this user is not the room's host;
                                // all children get the same value and the index is unused.
                                objAudienceText.GetChildren().ForEachIdx((o, i) => { o.SetActive((CacheData.ObservableUserData.User.userId != msg.hostId)); });
                                txtMaxAudienceNum.text = StringBufferTemporary.Sbt.ToString(msg.maxAudienceNum);
                                battleRegulationList = msg.regulationList;
                            }
                            SetFriendDeck(msg);
                            break;
                        // チーム変更申請
                        case PshCustomRoom.EventType.CHANGE_TEAM_REQUEST:
                            // Request, response and cancel pushes each carry the full player list
                            // and changeTeamId, so SetFriendDeck alone decides which team-change
                            // controls to show from that state.
                            SetFriendDeck(msg);
                            break;
                        // チーム変更承認
                        case PshCustomRoom.EventType.CHANGE_TEAM_RESPONSE:
                            SetFriendDeck(msg);
                            break;
                        // チーム変更キャンセル
                        case PshCustomRoom.EventType.CHANGE_TEAM_CANCEL:
                            SetFriendDeck(msg);
                            break;
                        // 部屋が完成した
                        case PshCustomRoom.EventType.FINISH:
                            // Before leaving the room screen, input is blocked, the hero model is
                            // destroyed and the signal status is turned off, then the battle mode
                            // is chosen from joinAsAudience.
                            Singleton<MainControl>.Instance.SetBlocking(true);
                            Singleton<MainControl>.Instance.HeroManager.DestroyHeroModel();
                            Singleton<Network.WebSocket.SignalStatus>.Instance.SetActive(false);
                            if (joinAsAudience)
                            {
                                Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Spectate;
                            }
                            else
                            {
                                Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Multi;
                            }
                            // Players are split by groupId into a team-1 list and a team-2 list;
                            // for example groupIds 1, 2, 1, 2 give two players per team, and a
                            // player with any other groupId is in neither list.
                            Singleton<AcGameStatus>.Instance.battleRoom = new AcGameStatus.BattleRoom(msg.battleId, msg.stageId, msg.bgmId, msg.hostId, msg.player.Where(p => p.groupId == 1).ToList(), msg.player.Where(p => p.groupId == 2).ToList(), msg.audiences, common.BattleType.CUSTOM, 0);
                            // Converts the stored rule list and then calls ApplyCustomRule, in
                            // that order; battleRegulationList is filled only by this user's own
                            // CREATE or JOIN push, so FINISH depends on one of those having
                            // arrived first.
                            battleRegulationList.ToCustomRuleValue();
                            AcGameStatus.ApplyCustomRule();
                            // バトルシーンへ
                            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");
                            break;
                        // 部屋が解散状態になった
                        case PshCustomRoom.EventType.BREAK:
                            // Only users other than the one in the push close the current window
                            // and the footer menu; for the user named in the push nothing happens
                            // here.
                            if (userId != Main.CacheData.ObservableUserData.User.userId)
                            {
                                Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();
                                Singleton<FooterMenu>.Instance.OnClickCloseMenuClose();
                            }
                            break;
                    }
                });
            // ボタン設定
            btnGame.OnClickAsObservable().Subscribe(_ =>
                {
                    // Opens the invite window with the invite type, the plain roomId.ToString()
                    // and a title text from the master data loaded in BeforeDisplay.
                    string text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_CUSTOM_WAITING_INVITE_TITLE_01);
                    // 招待文章
                    Singleton<Main.Windows.WindowsManager>.Instance.Show<Main.Windows.InviteBattleRoom, UniRx.Tuple<ETweetType, string, string>>(new UniRx.Tuple<ETweetType, string, string>(ETweetType.InviteCustom, roomId.ToString(), text));
                });
            // Sends the finish request for roomId; on success both start buttons are disabled so
            // it cannot be sent again, and on error a dialog is shown and the buttons keep their
            // state.
            btnStart.OnClickAsObservable().Subscribe(_ =>
                {
                    ReqFinishCustomRoom msg = new ReqFinishCustomRoom();
                    msg.roomId = roomId;
                    Network.WebSocket.ObservableSocket.Request<ResFinishCustomRoom>(msg).Subscribe(res =>
                        {
                            // 部屋の完成リクエストが受け付けられた
                            btnStart.interactable = false;
                            btnStartForce.interactable = false;
                        }, e =>
                        {
                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                        });
                });
            // Builds the same finish request as btnStart; the two buttons differ only in when
            // SetFriendDeck shows and enables them, a full room for btnStart and at least one
            // player for this one.
            btnStartForce.OnClickAsObservable().Subscribe(_ =>
                {
                    ReqFinishCustomRoom msg = new ReqFinishCustomRoom();
                    msg.roomId = roomId;
                    Network.WebSocket.ObservableSocket.Request<ResFinishCustomRoom>(msg).Subscribe(res =>
                        {
                            // 部屋の完成リクエストが受け付けられた
                            btnStart.interactable = false;
                            btnStartForce.interactable = false;
                        }, e =>
                        {
                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                        });
                });
            // ThrottleFirstFrame(10) lets the first click through and drops further clicks during
            // the next ten frames; the response is ignored, and the screen changes only when a
            // team-change push is handled.
            btnChangeTeamReq.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe(_ =>
                {
                    ReqChangeCustomUserState req = new ReqChangeCustomUserState();
                    req.roomId = roomId;
                    req.changeTeam = true;
                    Network.WebSocket.ObservableSocket.Request<ResChangeCustomUserState>(req).Subscribe(res =>
                        {
                        }, e =>
                        {
                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                        });
                });
            // Sends the same request body as the request button, roomId with changeTeam = true,
            // without throttling; success does nothing here and errors show a dialog.
            btnChangeTeamRes.OnClickAsObservable().Subscribe(_ =>
                {
                    ReqChangeCustomUserState req = new ReqChangeCustomUserState();
                    req.roomId = roomId;
                    req.changeTeam = true;
                    Network.WebSocket.ObservableSocket.Request<ResChangeCustomUserState>(req).Subscribe(res =>
                        {
                        }, e =>
                        {
                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                        });
                });
            // Also sends roomId with changeTeam = true; what the screen shows afterwards comes
            // only from the next team-change push.
            btnChangeTeamCancel.OnClickAsObservable().Subscribe(_ =>
                {
                    ReqChangeCustomUserState req = new ReqChangeCustomUserState();
                    req.roomId = roomId;
                    req.changeTeam = true;
                    Network.WebSocket.ObservableSocket.Request<ResChangeCustomUserState>(req).Subscribe(res =>
                        {
                        }, e =>
                        {
                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                        });
                });
            // Opens the rule confirmation with an empty ngTypes list, so no rule is flagged; the
            // button is made interactable only by this user's CREATE or JOIN push, which also sets
            // battleRegulationList.
            btnViewRule.OnClickAsObservable().Subscribe(_ =>
                {
                    var context = new BattleRegulationConfirm.OpenContext();
                    context.isCustom = true;
                    context.regulations = battleRegulationList;
                    context.ngTypes = new List<common.BattleRegulation.RegulationType>();
                    context.type = ObservableUserData.EBattleRegulationEditType.Custom;
                    Singleton<Main.Windows.WindowsManager>.Instance.Show<BattleRegulationConfirm, BattleRegulationConfirm.OpenContext>(context);
                });
        }
        /// <summary>
        /// Resets the screen to its no-room state, then emits exactly one bool and completes: true
        /// when the room request succeeds, false when the rules conflict, a request fails or the
        /// text load fails.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            // Cleared so rules from a previous room are never shown or applied before the new
            // CREATE or JOIN push arrives.
            battleRegulationList = null;
            btnChangeTeamReq.gameObject.SetActive(false);
            btnChangeTeamRes.gameObject.SetActive(false);
            btnChangeTeamCancel.gameObject.SetActive(false);
            btnViewRule.interactable = false;
            btnGame.interactable = false;
            imgChangeTeam.SetActive(false);
            btnStartForce.interactable = false;
            btnStart.interactable = false;
            // Force start is shown and normal start hidden, both disabled, until SetFriendDeck
            // sets them from the host's player count.
            btnStartForce.gameObject.SetActive(true);
            btnStart.gameObject.SetActive(false);
            txtRoomId.text = "----";
            objAudienceText.SetActive(false);
            // Both team panels are emptied to the per-team member count so no players from an
            // earlier room remain.
            friendDeckListPanel1.InitData(AcMasterDataUtility.BATTLE_ROOM_TEAM_MEMBER_NUM);
            friendDeckListPanel2.InitData(AcMasterDataUtility.BATTLE_ROOM_TEAM_MEMBER_NUM);
            return Observable.Create<bool>(obs =>
                {
                    // WhenAll wraps a single source, so the room request is sent only after the
                    // main text group has loaded.
                    var loadAllObservable = Observable.WhenAll(
                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
                    );
                    loadAllObservable.Subscribe(_ =>
                        {
                            // 部屋で一緒に戦うメンバーをセットするためにホストかどうか取得
                            if (Singleton<MainControl>.Instance.Args().CustomRoomHost)
                            {
                                // The host has no room id yet; the real one comes with the CREATE
                                // push.
                                roomId = 0;
                                int stageId = Singleton<MainControl>.Instance.Args().StageId;
                                int heroId = Singleton<MainControl>.Instance.Args().HeroId;
                                int costumeId = Singleton<MainControl>.Instance.Args().VariationNo;
                                int deckIndex = Singleton<MainControl>.Instance.Args().DeckIndex;
                                var regulationList = new common.BattleRegulationList();
                                // The room's rules are a new list copied from either the official
                                // master-data set or the user's own saved regulations.
                                if (Singleton<MainControl>.Instance.Args().UseOfficialBattleRegulation)
                                {
                                    regulationList.regulations.AddRange(Singleton<AcMasterDataCustomRule>.Instance.GetOfficialBattleRegulationList());
                                }
                                else
                                {
                                    regulationList.regulations.AddRange(ObservableUserData.BattleRegulationList);
                                }
                                // 観戦可能人数
                                var record1 = ObservableUserData.GetBattleRegulationByType((int)common.BattleRegulation.RegulationType.CUSTOM_AUDIENCE);
                                // Uses the user's CUSTOM_AUDIENCE regulation value when it is
                                // enabled, else the master default cast to int; for example an
                                // enabled record with valueInt 5 gives 5.
                                int maxAudienceNum;
                                if (record1.enabled == true)
                                    maxAudienceNum = record1.valueInt;
                                else
                                    maxAudienceNum = (int)Singleton<AcMasterDataCustomRule>.Instance.GetRecordByType(common.BattleRegulation.RegulationType.CUSTOM_AUDIENCE).DefaultValue();
                                // Host joining the room as a player, which needs hero, costume and
                                // deck.
                                if (!Singleton<MainControl>.Instance.Args().JoinRoomAsAudience)
                                {
                                    joinAsAudience = false;
                                    // 部屋を作成したときの挙動
                                    ReqCreateCustomRoom msg = new ReqCreateCustomRoom();
                                    msg.stageId = stageId;
                                    msg.maxAudienceNum = maxAudienceNum;
                                    // Rule values are copied from AcGameStatus.customRuleValue
                                    // alongside the regulation list built above.
                                    msg.ruleValue.AddRange(Singleton<AcGameStatus>.Instance.customRuleValue);
                                    msg.heroId = heroId;
                                    msg.deckNo = deckIndex;
                                    msg.costumeId = costumeId;
                                    msg.regulationList = regulationList;
                                    // A non-empty ngList means the server rejected some rules: the
                                    // confirmation window opens with the local list and the
                                    // flagged types, and false is emitted; on an error this branch
                                    // emits false without showing a dialog.
                                    Network.WebSocket.ObservableSocket.Request<ResCreateCustomRoom>(msg).Subscribe(res =>
                                        {
                                            // ルールに問題がなければバトル開始へ進む
                                            if (res.ngList.Count > 0)
                                            {
                                                // ルールを表示し調整を促す
                                                var context = new BattleRegulationConfirm.OpenContext();
                                                context.isCustom = true;
                                                context.regulations = regulationList;
                                                context.ngTypes = res.ngList;
                                                context.type = ObservableUserData.EBattleRegulationEditType.Custom;
                                                Singleton<Main.Windows.WindowsManager>.Instance.Show<BattleRegulationConfirm, BattleRegulationConfirm.OpenContext>(context);
                                                obs.OnNext(false);
                                                obs.OnCompleted();
                                            }
                                            else
                                            {
                                                obs.OnNext(true);
                                                obs.OnCompleted();
                                            }
                                        }, e => {
                                            obs.OnNext(false);
                                            obs.OnCompleted();
                                        });
                                }
                                else
                                {
                                    // Audience host: only stage, audience limit and rules are
                                    // sent, with no hero or deck, and the response has no ngList
                                    // check.
                                    joinAsAudience = true;
                                    // 部屋を作成したときの挙動(観戦扱い)
                                    ReqCreateCustomRoomAsAudience msg = new ReqCreateCustomRoomAsAudience();
                                    msg.stageId = stageId;
                                    msg.maxAudienceNum = maxAudienceNum;
                                    msg.regulationList = regulationList;
                                    Network.WebSocket.ObservableSocket.Request<ResCreateCustomRoomAsAudience>(msg).Subscribe(res =>
                                        {
                                            obs.OnNext(true);
                                            obs.OnCompleted();
                                        }, e => {
                                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                                            obs.OnNext(false);
                                            obs.OnCompleted();
                                        });
                                }
                            }
                            else
                            {
                                // 部屋に入ったときの挙動
                                if (!Singleton<MainControl>.Instance.Args().JoinRoomAsAudience)
                                {
                                    // Joining an existing room as a player, using the room id from
                                    // the main args.
                                    joinAsAudience = false;
                                    int heroId = Singleton<MainControl>.Instance.Args().HeroId;
                                    int deckIndex = Singleton<MainControl>.Instance.Args().DeckIndex;
                                    int costumeId = Singleton<MainControl>.Instance.Args().VariationNo;
                                    roomId = Singleton<MainControl>.Instance.Args().CustomRoomId;
                                    ReqJoinCustomRoom msg = new ReqJoinCustomRoom();
                                    msg.roomId = roomId;
                                    msg.heroId = heroId;
                                    msg.deckNo = deckIndex;
                                    msg.costumeId = costumeId;
                                    Network.WebSocket.ObservableSocket.Request<ResJoinCustomRoom>(msg).Subscribe(res =>
                                        {
                                            // ルールに問題がなければバトル開始へ進む
                                            if (res.ngList.Count > 0)
                                            {
                                                // ルールを表示し調整を促す
                                                var context = new BattleRegulationConfirm.OpenContext();
                                                context.isCustom = true;
                                                // Unlike the host path, the confirmation shows the
                                                // regulation list returned by the server for the
                                                // room, with the server's flagged types.
                                                context.regulations = res.regulationList;
                                                context.ngTypes = res.ngList;
                                                context.type = ObservableUserData.EBattleRegulationEditType.Custom;
                                                Singleton<Main.Windows.WindowsManager>.Instance.Show<BattleRegulationConfirm, BattleRegulationConfirm.OpenContext>(context);
                                                obs.OnNext(false);
                                                obs.OnCompleted();
                                            }
                                            else
                                            {
                                                obs.OnNext(true);
                                                obs.OnCompleted();
                                            }
                                        }, e => {
                                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                                            obs.OnNext(false);
                                            obs.OnCompleted();
                                        });
                                }
                                else
                                {
                                    // Joining as audience sends only the room id, and any success
                                    // emits true.
                                    joinAsAudience = true;
                                    roomId = Singleton<MainControl>.Instance.Args().CustomRoomId;
                                    // 部屋に入ったときの挙動(観戦扱い)
                                    ReqJoinCustomRoomAsAudience msg = new ReqJoinCustomRoomAsAudience();
                                    msg.roomId = roomId;
                                    Network.WebSocket.ObservableSocket.Request<ResJoinCustomRoomAsAudience>(msg).Subscribe(res =>
                                        {
                                            obs.OnNext(true);
                                            obs.OnCompleted();
                                        }, e => {
                                            Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                                            obs.OnNext(false);
                                            obs.OnCompleted();
                                        });
                                }
                            }
                        }, e =>
                        {
                            // A text load failure emits false without a dialog.
                            obs.OnNext(false);
                            obs.OnCompleted();
                        });
                    // The returned disposable does nothing, so unsubscribing does not cancel a
                    // request already sent.
                    return Disposable.Create(() =>
                        {
                        });
                });
        }
        /// <summary>
        /// Sends the leave request that matches joinAsAudience; on success it emits true and then
        /// calls base.OnBackButton, whose returned observable is discarded, and on error it shows a
        /// dialog and emits false.
        /// </summary>
        public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
                {
                    if (!joinAsAudience)
                    {
                        ReqLeaveCustomRoom req = new ReqLeaveCustomRoom();
                        req.roomId = roomId;
                        Network.WebSocket.ObservableSocket.Request<ResLeaveCustomRoom>(req).Subscribe(res =>
                            {
                                obs.OnNext(true);
                                obs.OnCompleted();
                                base.OnBackButton(preview);
                            }, e =>
                            {
                                Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                                obs.OnNext(false);
                                obs.OnCompleted();
                            });
                    }
                    else
                    {
                        ReqLeaveCustomRoomAsAudience req = new ReqLeaveCustomRoomAsAudience();
                        req.roomId = roomId;
                        Network.WebSocket.ObservableSocket.Request<ResLeaveCustomRoomAsAudience>(req).Subscribe(res =>
                            {
                                obs.OnNext(true);
                                obs.OnCompleted();
                                base.OnBackButton(preview);
                            }, e =>
                            {
                                Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                                obs.OnNext(false);
                                obs.OnCompleted();
                            });
                    }

                    return Disposable.Create(() =>
                        {
                        });
                });
        }
        // フレンドデッキをセットする
        private void SetFriendDeck(PshCustomRoom push)
        {
            // Only the host's start buttons change: force start needs at least one player, normal
            // start needs exactly BATTLE_ROOM_MEMBER_NUM players, and exactly one of the two is
            // visible; with zero players force start is visible but disabled.
            if(push.hostId == Main.CacheData.ObservableUserData.User.userId)
            {
                btnStartForce.interactable = (push.player.Count > 0);
                btnStart.interactable = (push.player.Count == AcMasterDataUtility.BATTLE_ROOM_MEMBER_NUM);
                btnStart.gameObject.SetActive(btnStart.interactable);
                btnStartForce.gameObject.SetActive(!btnStart.interactable);
            }
            // Both panels are emptied before being refilled, so a player missing from this push
            // disappears from the screen.
            friendDeckListPanel1.InitData(AcMasterDataUtility.BATTLE_ROOM_TEAM_MEMBER_NUM);
            friendDeckListPanel2.InitData(AcMasterDataUtility.BATTLE_ROOM_TEAM_MEMBER_NUM);
            // Players who joined as audience skip all team-change logic; the response and cancel
            // buttons and imgChangeTeam stay as BeforeDisplay left them.
            if (!joinAsAudience)
            {
                // プレイヤーモードの場合
                if (push.changeTeamId == 0)
                {
                    // チーム変更要求がないので自分は変更要求所ができる
                    btnChangeTeamReq.gameObject.SetActive(true);
                    btnChangeTeamRes.gameObject.SetActive(false);
                    btnChangeTeamCancel.gameObject.SetActive(false);
                    imgChangeTeam.SetActive(false);
                    // With no pending change, every player in group 1 or 2 is drawn with both
                    // flags false; players in any other group are not drawn.
                    push.player.ForEach(player =>
                    {
                        if(player.groupId == 1)
                        {
                            friendDeckListPanel1.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, false, false);
                        }
                        else if(player.groupId == 2)
                        {
                            friendDeckListPanel2.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, false, false);
                        }
                    });
                }
                else if (push.changeTeamId == Main.CacheData.ObservableUserData.User.userId)
                {
                    // 自分がチーム変更要求中
                    btnChangeTeamReq.gameObject.SetActive(false);
                    btnChangeTeamRes.gameObject.SetActive(false);
                    btnChangeTeamCancel.gameObject.SetActive(true);
                    imgChangeTeam.SetActive(false);
                    // This user's own group, left at 0 if the user is not in the player list.
                    int myteanno = 0;
                    push.player.ForEach(player =>
                    {
                        if(player.user.userId == Main.CacheData.ObservableUserData.User.userId)
                        {
                            myteanno = player.groupId;
                        }
                    });
                    push.player.ForEach(player =>
                    {
                        bool reqFlag = (player.user.userId == Main.CacheData.ObservableUserData.User.userId);
                        // reqFlag is true only for this user, who made the request, and sameflag
                        // is true for players outside this user's group; for example, with this
                        // user in group 1 every group-2 player gets true.
                        bool sameflag = (player.groupId != myteanno);
                        if(player.groupId == 1)
                        {
                            friendDeckListPanel1.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, reqFlag, sameflag);
                        }
                        else if(player.groupId == 2)
                        {
                            friendDeckListPanel2.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, reqFlag, sameflag);
                        }
                    });
                }
                else
                {
                    // 他人がチーム変更要求中
                    btnChangeTeamReq.gameObject.SetActive(false);
                    btnChangeTeamRes.gameObject.SetActive(true);
                    btnChangeTeamCancel.gameObject.SetActive(false);
                    // Groups of this user and of the requester, each 0 if not found among the
                    // players.
                    int myteanno = 0;
                    int reqteamno = 0;
                    push.player.ForEach(player =>
                    {
                        if(player.user.userId == Main.CacheData.ObservableUserData.User.userId)
                        {
                            myteanno = player.groupId;
                        }
                        if(player.user.userId == push.changeTeamId)
                        {
                            reqteamno = player.groupId;
                        }
                    });
                    // The response button is enabled and imgChangeTeam shown only when the
                    // requester is on the other team; for example, requester in group 2 and this
                    // user in group 1 enables it, and both in group 1 disables it.
                    if(myteanno == reqteamno)
                    {
                        btnChangeTeamRes.interactable = false;
                        imgChangeTeam.SetActive(false);
                    }
                    else
                    {
                        btnChangeTeamRes.interactable = true;
                        imgChangeTeam.SetActive(true);
                    }
                    push.player.ForEach(player =>
                    {
                        // reqFlag marks the requesting player, and sameflag is true for players
                        // outside the requester's group.
                        bool reqFlag = (player.user.userId == push.changeTeamId);
                        bool sameflag = (reqteamno != player.groupId);
                        if(player.groupId == 1)
                        {
                            friendDeckListPanel1.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, reqFlag, sameflag);
                        }
                        else if(player.groupId == 2)
                        {
                            friendDeckListPanel2.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, reqFlag, sameflag);
                        }
                    });
                }
            }
            else
            {
                // ギャラリーモードの場合
                btnChangeTeamReq.gameObject.SetActive(false);
                // Audience members see both teams with no flags and never get the change-request
                // button.
                push.player.ForEach(player =>
                    {
                        if (player.groupId == 1)
                        {
                            friendDeckListPanel1.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, false, false);
                        }
                        else if (player.groupId == 2)
                        {
                            friendDeckListPanel2.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo, false, false);
                        }
                    });
            }
            // Shows the audience count from the push's audience list size, for players and
            // audience alike.
            txtAudienceNum.text = StringBufferTemporary.Sbt.ToString(push.audiences.Count);
        }
    }

    /// <summary>
    /// Rule editor: its two buttons load the competition or the default rules into the panel, and
    /// GetRules reads the panel's current rules back.
    /// </summary>
    public class EditRuleView : Main.Common.MainContentView
    {
        [SerializeField]
        private RulePanel panel;
        [SerializeField]
        private Button btnCompetitionRule;
        [SerializeField]
        private Button btnDefaultRule;

        protected override void Start()
        {
            base.Start();
            btnCompetitionRule.OnClickAsObservable().Subscribe(_ =>
            {
                panel.SetCompetitionRule();
            });
            btnDefaultRule.OnClickAsObservable().Subscribe(_ =>
            {
                panel.SetDefaultRule();
            });
        }

        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            // The panel is filled before the base display step runs, so it shows data when the
            // view opens.
            panel.SetData();
            return base.BeforeDisplay(preview);
        }

        public List<RuleItem> GetRules()
        {
            return panel.GetRules();
        }
    }

    /// <summary>
    /// Plain serializable record for one friend deck entry with waiting, selected and change flags;
    /// the fields are public so Unity can serialize them.
    /// </summary>
    [Serializable]
    public class FriendDeckListItem
    {
        public FriendDeckInfo frendDeck;
        public bool waiting;
        public bool isSelect;
        public bool isChange;
    }
}
