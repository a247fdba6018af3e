/*
 * Runs the arena room screen. On display it either creates a room as host or joins one by ID. In
 * both cases the device score is sent along, and the screen is reported ready only when the server
 * accepts the request and no lounge rule conflicts come back. After Start, room push messages
 * arrive through a socket trigger and fill or clear deck slots, unlock the invite buttons when the
 * local user's own join arrives, and show the waiting view when the game starts. The roomId field
 * links these paths: it is set by create/join and the join push, and is then reused by the invite,
 * start and leave requests.
 */
using System.Linq;
using Network.WebSocket;
using Main.CacheData;
using Main.Common;
using Main.Windows;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Rank
{
public class ArenaRoomView : MainContentView
{
	[SerializeField] private Text txtRoomId;
	[SerializeField] private Button btnGame;
	[SerializeField] private Button btnLine;
	[SerializeField] private Button btnStart;
	[SerializeField] private FriendDeckListPanel friendDeckListPanel;
	[SerializeField] private WaitingRankMatch waitingRankMatch;

	/// <summary>
	/// Room the local user is in. After a host create it is 0 until the server's JOIN push for the
	/// local user supplies the real ID. When joining, it is taken from the main args.
	/// </summary>
	private int roomId;

	public override bool UseMainArgs()
	{
		return true;
	}

	protected override void Start()
	{
		base.Start();
		
		// Room pushes are handled through a trigger component added to this object, and each case
		// below keys off msg.type. Only a JOIN for the local user changes roomId.
		ObservableSocketTrigger trigger = gameObject.AddComponent<ObservableSocketTrigger>();
		trigger.OnArenaRoomAsObservable().Subscribe(msg =>
		{
			int userId = msg.userId;

			switch (msg.type)
			{
				//入室
				case message.PshArenaRoom.EventType.JOIN:
					// Only the local user's own JOIN carries the room ID to adopt. JOINs for other
					// users just add their slot through SetFriendDeck.
					if (msg.userId == ObservableUserData.User.userId)
					{
						roomId = msg.roomId;
						txtRoomId.text = StringBufferTemporary.Sbt.ToString(roomId, 4);
						//ボタン有効化
						btnGame.interactable = true;
						btnLine.interactable = true;
					}
					// Runs for every JOIN. For the local user it rebuilds the whole team list
					// rather than adding one slot.
					SetFriendDeck(msg);
					break;
				//退室
				case message.PshArenaRoom.EventType.LEAVE:
					UnsetFriendDeck(msg.userId);
					break;
				//ゲーム開始
				case message.PshArenaRoom.EventType.START:
					waitingRankMatch.ShowNoStack();
					break;
				//解散
				case message.PshArenaRoom.EventType.DISSOLUTION:
					//自分以外に解散
					if (userId != ObservableUserData.User.userId)
					{
						//ウインドウを全部閉じる
						WindowsManager.Instance.CloseWindow();
						//フレンドタブを表示させる
						FooterMenu.Instance.OnClickCloseMenuClose();
					}

					break;
			}
		});
		
		//ゲームに招待ボタン
		btnGame
			.OnClickAsObservable()
			.Subscribe(_ =>
			{
				string message;
				// Ranked mode uses invite title 01, and every other mode, including ENJOY, uses
				// title 02.
				if (Singleton<MainControl>.Instance.Args().RankMatchMode == RankMatchMode.RANKED)
				{
					message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ARENA_WAITING_FRIEND_INVITE_TITLE_01);
				}
				else
				{
					message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ARENA_WAITING_FRIEND_INVITE_TITLE_02);
				}
				// The invite carries the room ID as a string, so it is "0" until the local JOIN
				// push has set roomId on the host path.
				WindowsManager.Instance.Show<InviteBattleRoom, Tuple<ETweetType, string, string>>(
					new Tuple<ETweetType, string, string>(ETweetType.InviteArena, this.roomId.ToString(), message));
			});
		
		//開始
		btnStart
			.OnClickAsObservable()
			.Subscribe(_ =>
			{
				// Defaults to RANKED and switches only for ENJOY. The same mapping is repeated in
				// BeforeDisplay and OnBackButton, so a new mode has to be added in each place.
				structure.ArenaType type = structure.ArenaType.RANKED;
				if (Singleton<MainControl>.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
				{
					type = structure.ArenaType.ENJOY;
				}
				
				int arenaId = Singleton<MainControl>.Instance.Args().ArenaId;	//ランクマッチID

				// Asks the server to finish the room using the stored roomId and the mode and
				// arena chosen earlier. The waiting view is shown separately, when a START push
				// arrives.
				message.ReqFinishArenaRoom request = new message.ReqFinishArenaRoom();
				request.roomId = roomId;				//部屋ID
				request.arenaType = type;				//メニューで選んだ種類
				request.arenaId = arenaId;				//ラウンジで選んだランクマッチID
				
				ObservableSocket
					.Request(request)
					.Subscribe(res =>
					{
						// Disabled after success so a second tap cannot send another finish
						// request for the same room.
						btnStart.interactable = false;
					}, e =>
					{
                        MainControl.Instance.ShowInfomationDialog(e);
                    });
			});
	}
	
	public override IObservable<bool> BeforeDisplay(MainContentView preview)
	{
		// Everything starts locked with a placeholder ID. The local JOIN push later fills the ID
		// and re-enables the invite buttons, and SetFriendDeck enables Start only for the host.
		txtRoomId.text = "----";
		btnStart.interactable = false;
		//ボタン無効化
		btnGame.interactable = false;
		btnLine.interactable = false;
		
		// Each outcome below emits one value and then completes: true when the room is ready to
		// show, false on an ENJOY rule conflict or a request error.
		return Observable.Create((IObserver<bool> obs) =>
			{
				// The host path creates a new room; otherwise the user joins the room ID passed in
				// the args.
				if (MainControl.Instance.Args().ArenaRoomHost)
				{
					// Cleared so that invite, start and leave do not reuse an older room's ID
					// before the JOIN push supplies the new one.
					roomId = 0;
					
					structure.ArenaType type = structure.ArenaType.RANKED;
					if (MainControl.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
					{
						type = structure.ArenaType.ENJOY;
					}
					int arenaId = MainControl.Instance.Args().ArenaId;						//ランクマッチID
					int heroId = MainControl.Instance.Args().HeroId;						//部屋に連れてくるヒーローのhero_id
					int deckIndex = MainControl.Instance.Args().DeckIndex;					//デッキ番号
					int variationNo = MainControl.Instance.Args().VariationNo;				//外見ID

					message.ReqCreateArenaRoom request = new message.ReqCreateArenaRoom();
					request.arenaType = type;												//部屋形式
					request.arenaId = arenaId;												//部屋形式で選択したランクマッチの番号
					request.heroId = heroId;												//部屋に連れてくるヒーローのhero_id
					request.deckNo = deckIndex;												//部屋に連れてくるデッキ番号
					request.costumeId = variationNo;										//バリエーション番号

					
					// The device score is fetched first and written into the request inside
					// SelectMany, so the request is sent only after that field is filled.
					ObservableDeviceInfo
						.GetDeviceScore()
						.SelectMany(deviceScore =>
						{
							request.deviceScore = deviceScore;
							return ObservableSocket.Request(request);
						})
						.Subscribe(res =>
						{
							//ラウンジを選んだ時
							if (request.arenaType == structure.ArenaType.ENJOY && res.ngList.Count > 0)
							{
								//ラウンジのルール設定
								var arenaMasterEnjoy = AcMasterDataArenaEnjoyMatch.Instance.GetById(request.arenaId);
								// Stays empty if the lounge master record is missing, so the
								// confirm window still opens with the server's ng list but no
								// rules.
								var regulations =
									new System.Collections.Generic.List<AcMasterDataArenaCustomRuleRecord>();
								if (arenaMasterEnjoy != null)
								{
									regulations.AddRange(AcMasterDataArenaCustomRule.Instance.GetRuleListById(arenaMasterEnjoy.rule_list));
								}

								//警告画面引数作成
								var args = new BattleRegulationConfirm.OpenContext()
								{
									isCustom = true,
									regulations =
										BattleRegulationList_Extensions
											.FromCustomRuleList(new common.BattleRegulationList(), regulations),
									ngTypes = res.ngList,
									type = ObservableUserData.EBattleRegulationEditType.Custom
								};
								
								//警告画面に遷移
								WindowsManager.Instance.Show<BattleRegulationConfirm, BattleRegulationConfirm.OpenContext>(args);

								// Reports failure to the caller after opening the confirm window
								// instead of showing the room.
								obs.OnNext(false);
								obs.OnCompleted();
							}
							else
							{
								//FriendDeckListPanel.DataSourceの３人分追加する
								friendDeckListPanel.InitData(AcMasterDataUtility.BATTLE_ROOM_TEAM_MEMBER_NUM);

								// The team slots were just initialised empty for the team size;
								// the JOIN pushes fill them afterwards.
								obs.OnNext(true);
								obs.OnCompleted();
							}

						}, e =>
						{
							// Request errors show a dialog and still complete with false, so the
							// caller is not left waiting.
							MainControl.Instance.ShowInfomationDialog(e);
							
							obs.OnNext(false);
							obs.OnCompleted();
						});
				}
				else
				{
					structure.ArenaType type = structure.ArenaType.RANKED;
					if (MainControl.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
					{
						type = structure.ArenaType.ENJOY;
					}
					
					int heroId = MainControl.Instance.Args().HeroId;						//部屋に連れてくるヒーローのhero_id
					int deckIndex = MainControl.Instance.Args().DeckIndex;					//デッキ番号
					roomId = MainControl.Instance.Args().ArenaRoomId;						//部屋ID
					int variationNo = MainControl.Instance.Args().VariationNo;				//外見ID

					message.ReqJoinArenaRoom request = new message.ReqJoinArenaRoom();
					request.arenaType = type;												//部屋形式
					request.roomId = roomId;												//部屋ID
					request.heroId = heroId;												//部屋に連れてくるヒーローのhero_id
					request.deckNo = deckIndex;												//部屋に連れてくるデッキ番号
					request.costumeId = variationNo;										//バリエーション番号
					
					ObservableDeviceInfo
						.GetDeviceScore()
						.SelectMany(deviceScore =>
						{
							request.deviceScore = deviceScore;
							return ObservableSocket.Request(request);
						})
						.Subscribe(res =>
						{
							// Unlike the host path, which uses request.arenaId, the join path
							// looks up the lounge rules by res.arenaId, because the join request
							// carries only the room ID.
							if (request.arenaType == structure.ArenaType.ENJOY && res.ngList.Count > 0)
							{
								//ラウンジのルール設定
								var arenaMasterEnjoy = AcMasterDataArenaEnjoyMatch.Instance.GetById(res.arenaId);
								var regulations =
									new System.Collections.Generic.List<AcMasterDataArenaCustomRuleRecord>();
								if (arenaMasterEnjoy != null)
								{
									regulations.AddRange(AcMasterDataArenaCustomRule.Instance.GetRuleListById(arenaMasterEnjoy.rule_list));
								}

								//警告画面引数作成
								var args = new BattleRegulationConfirm.OpenContext()
								{
									isCustom = true,
									regulations =
										BattleRegulationList_Extensions
											.FromCustomRuleList(new common.BattleRegulationList(), regulations),
									ngTypes = res.ngList,
									type = ObservableUserData.EBattleRegulationEditType.Custom
								};
								
								//警告画面に遷移
								WindowsManager.Instance.Show<BattleRegulationConfirm, BattleRegulationConfirm.OpenContext>(args);

								obs.OnNext(false);
								obs.OnCompleted();
							}
							else
							{
								//FriendDeckListPanel.DataSourceの３人分追加する
								friendDeckListPanel.InitData(AcMasterDataUtility.BATTLE_ROOM_TEAM_MEMBER_NUM);

								obs.OnNext(true);
								obs.OnCompleted();
							}

						}, e =>
						{
							MainControl.Instance.ShowInfomationDialog(e);

							obs.OnNext(false);
							obs.OnCompleted();
						});
				}

				// Disposing the outer subscription cancels nothing: the inner device-score and
				// request subscriptions keep running.
				return Disposable.Create(() => { });
			});
	}

	/// <summary>
	/// Sends a leave request for the current roomId before navigating. The previous view is
	/// restored only when the server accepts; on error a dialog is shown and false is emitted.
	/// </summary>
	public override IObservable<bool> OnBackButton(MainContentView preview)
	{
		return Observable.Create((IObserver<bool> obs) =>
			{
				structure.ArenaType type = structure.ArenaType.RANKED;
				if (MainControl.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
				{
					type = structure.ArenaType.ENJOY;
				}
				
				message.ReqLeaveArenaRoom request = new message.ReqLeaveArenaRoom();
				request.arenaType = type;
				request.roomId = roomId;
				
				ObservableSocket
					.Request(request)
					.Subscribe(_ =>
					{
						// Completes with true first, then runs the base back handling to return to
						// the previous view.
						obs.OnNext(true);
						obs.OnCompleted();
						
						//元に戻る
						base.OnBackButton(preview);
					}, e =>
					{
						MainControl.Instance.ShowInfomationDialog(e);

						obs.OnNext(false);
						obs.OnCompleted();
					});

				return Disposable.Create(() => {});
			});
	}


	/// <summary>
	/// For the local user's JOIN, the panel is rebuilt from team1 and Start is enabled only when
	/// the local user is the host. For another user's JOIN, only that player's entry is added.
	/// </summary>
	private void SetFriendDeck(message.PshArenaRoom push)
	{
		int userId = push.userId;
		if (userId == ObservableUserData.User.userId)
		{
			friendDeckListPanel.InitData(AcMasterDataUtility.BATTLE_ROOM_TEAM_MEMBER_NUM);

			push.team1.ForEach(player => 
			friendDeckListPanel.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo));
			
			btnStart.interactable = push.hostId == ObservableUserData.User.userId;
		}
		else
		{
			//上から順に上から空いているところに
			structure.Player player = push.team1.First(p => p.user.userId == userId);
			if (player != null)
			{
				friendDeckListPanel.SetFriendDeck(player.user, player.heroInfo, player.battleDeckInfo);
			}
		}
	}

	/// <summary>
	/// Frees whichever slot the leaving user occupied.
	/// </summary>
	private void UnsetFriendDeck(int userId)
	{
		friendDeckListPanel.UnsetFriendDeck(userId);
	}
}
}
