/*
 * Routes server push messages for the competition top screen into its views and the shared
 * CompeTopState, and starts the battle when the server says everyone can fight. Awake attaches an
 * ObservableSocketTrigger, and Init stores the state and subscribes to five push streams. Each
 * subscription is kept in a list that _dispose releases on re-registration, on destroy and after
 * leaving the room. Member pushes update the state before the list, tab and circle views read it.
 */
using System;
using UniRx;
using UnityEngine;
using System.Collections.Generic;
using Network.WebSocket;
using message;
using System.Linq;
using structure;
using common;

namespace Main.Competition
{
	public class CompeTopPushManager : MonoBehaviour
	{
		#region Field Inspector

		[SerializeField]
		private CompeTopTabMenu				m_tabMenu;

		[SerializeField]
		private CompeTopEntryCircle			m_entryCircle;

		[SerializeField]
		private CompeTopJustJoinList		m_justJoinList;

		#endregion


		/// <summary> CompeTopState </summary>
		private CompeTopState				m_state;

		/// <summary>
		/// Added in Awake, so Init must run after Awake.
		/// </summary>
		private ObservableSocketTrigger		m_socketTrigger;
		/// <summary>
		/// Every push subscription, so they can all be released together.
		/// </summary>
		private List<IDisposable>			m_socketDisposeList = new List<IDisposable>();

		public void Init(CompeTopState aState)
		{
			m_state = aState;
			_registerSocketTrigger();
		}

		/// <summary>
		/// 退席させる
		/// </summary>
		public UniRx.IObservable<Unit> ReqPushStopAsObservable()
		{
			// Completes with one value whether the leave request succeeds or fails, and stops push
			// handling in both cases.
			return Observable.Create<Unit>
			(
				(observer) =>
				{
					var request = new ReqLeaveCompetitionRoom();
					ObservableSocket.Request(request).Subscribe
					(
					 r =>
						{
							_dispose();

							observer.OnNext(Unit.Default);
							observer.OnCompleted();
						}
					, 
						e =>
						{
							_dispose();

							observer.OnNext(Unit.Default);
							observer.OnCompleted();
						}
					);

					return Disposable.Empty;
				}
			);
		}

		/// <summary>
		/// 参戦者の人数変化のプッシュ
		/// </summary>
		public void UpdateMember(PshMemberListUpdate aMsg)
		{
			// ADD and EXIT change the member list; any other event type only refreshes the views.
			if (aMsg.eventType == PshMemberListUpdate.EventType.ADD)
			{
				m_state.AddMember(aMsg.memberInfo);
			}
			else if (aMsg.eventType == PshMemberListUpdate.EventType.EXIT)
			{
				m_state.RemoveMember(aMsg.memberInfo.userId);
			}

			m_justJoinList.UpdateMember(aMsg);

			m_tabMenu.UpdateMember(aMsg);
			// The circle takes the blue and red team counts straight from the push.
			m_entryCircle.UpdateMember(aMsg.blueMemberSize, aMsg.redMemberSize);
		}

		private void Awake()
		{
			m_socketTrigger = gameObject.AddComponent<ObservableSocketTrigger>();
		}

		private void OnDestroy()
		{
			_dispose();
		}

		private void _registerSocketTrigger()
		{
			// Clearing first keeps a repeated Init from stacking duplicate handlers.
			_dispose();

			//ChannelRecv.PshSendChat
			m_socketDisposeList.Add
			(
				m_socketTrigger.OnSendChatAsObservable().Subscribe
				(
					(msg) =>
					{
						// Pushes are ignored while there is no state.
						if (m_state == null)
						{
							return;
						}

						m_tabMenu.UpdateChat(msg.chatMessageList);
					}
				)
			);

			//ChannelRecv.PshMemberListUpdate
			m_socketDisposeList.Add
			(
				m_socketTrigger.OnMemberListUpdateAsObservable().Subscribe
				(
					(msg) =>
					{
						if (m_state == null)
						{
							return;
						}

						UpdateMember(msg);
					}
				)
			);

			//ChannelRecv.PshCompeBattleLogUpdate
			m_socketDisposeList.Add
			(
				m_socketTrigger.OnCompeBattleLogUpdateAsObservable().Subscribe
				(
					(msg) =>
					{
						if (m_state == null)
						{
							return;
						}

						m_tabMenu.UpdateBattleLog(msg.battleLog);
					}
				)
			);

			//ChannelRecv.PshCompeCommentUpdate
			m_socketDisposeList.Add
			(
				m_socketTrigger.OnCompeCommentUpdateAsObservable().Subscribe
				(
					(msg) =>
					{
						if (m_state == null)
						{
							return;
						}

						// The comment is stored in the shared state before the tab redraws it.
						m_state.RoomInfo.comment = msg.comment;

						m_tabMenu.UpdateComment();
					}
				)
			);

			//ChannelRecv.PshCompeBattle
			//全員対戦可能な状態時
			m_socketDisposeList.Add
			(
				m_socketTrigger.OnCompeBattleAsObservable().Subscribe
				(
					(msg) =>
					{
						if (m_state == null)
						{
							return;
						}


						// FIGHT moves into the game, while ACCEPT clears matching through TopView.
						if (msg.type == PshCompeBattle.EventType.FIGHT)
						{
							// Input is blocked, and the hero model and signal status are cleared
							// before the game scene loads.
							MainControl.Instance.SetBlocking(true);

							//対戦開始
							MainControl.Instance.HeroManager.DestroyHeroModel();

							Singleton<SignalStatus>.Instance.SetActive(false);

							Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Multi;
							// Each team list keeps only its own groupId, 1 for team1 and 2 for
							// team2, so entries with any other group are dropped. The battle room
							// id is passed as a string.
							Singleton<AcGameStatus>.Instance.battleRoom	= new AcGameStatus.BattleRoom
								(
									msg.battleRoomId.ToString(),
									msg.stageId,
									msg.bgmId,
									msg.hostId,
									msg.team1.Where(p => p.groupId == 1).ToList(),
									msg.team2.Where(p => p.groupId == 2).ToList(),
									new List<Profile>(),
									BattleType.COMPETITION,
									m_state.RoomInfo.roomId
								);

								// The pushed regulations are turned into competition rule values
								// and applied before the room info is stored for the game.
								msg.regulationList.ToCompeRuleValue();
								AcGameStatus.ApplyCompeRule();
								Singleton<AcGameStatus>.Instance.compeRoom = m_state.RoomInfo;

								// The top view is disposed before the scene change.
								CompeMenuManager.Instance.TopView.Dispose();
								Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");
						}
						else if (msg.type == PshCompeBattle.EventType.ACCEPT)
						{
							//対戦クリア
							CompeMenuManager.Instance.TopView.OnServerCancelMatching();
						}
					}
				)
			);
		}


		private void _dispose()
		{
			// Each entry is disposed and nulled, then the list is emptied, so calling this twice
			// does nothing more.
			for (var i = 0; i < m_socketDisposeList.Count; i++)
			{
				if (m_socketDisposeList[i]	!= null)
				{
					m_socketDisposeList[i].Dispose();
					m_socketDisposeList[i]		= null;
				}
			}
			m_socketDisposeList.Clear();
		}
	}
}
