/*
 * Fans server push packets out to one Subject per packet type. Awake subscribes to
 * ObservableSocket.Push() for the component's lifetime and, for each packet, forwards every
 * non-null rpc field to its Subject in declaration order. Subjects are created lazily by the
 * On…AsObservable accessors, so a packet type nobody has asked for is dropped, not buffered.
 * Subscribers only see packets that arrive after they subscribe. On destroy, every Subject that
 * was created is completed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx.Triggers;
using UniRx;

namespace Network.WebSocket {
	/// <summary>
	/// サーバーから送られるメッセージパケットを拾うコンポーネントです
	/// </summary>
	/// <remarks>
	/// メッセージパケットを追加する場合は、パケット毎に Subject と
	/// On～AsObservable メソッドを用意し、Awake と RaiseOnCompletedOnDestroy に処理を追加してください。
	/// </remarks>
	[DisallowMultipleComponent]
	public class ObservableSocketTrigger : ObservableTriggerBase
	{
		// messageToClientのサブルーチンpacket毎の定義
		#region packet.push.custom

		// PshAnnounce
		private Subject<message.PshAnnounce> onPshAnnounce;
		// PshArenaRoom
		private Subject<message.PshArenaRoom> onPshArenaRoom;
		// PshCompeBattle
		private Subject<message.PshCompeBattle> onPshCompeBattle;
		// PshCompeBattleLogUpdate
		private Subject<message.PshCompeBattleLogUpdate> onPshCompeBattleLogUpdate;
		// PshCompeCommentUpdate
		private Subject<message.PshCompeCommentUpdate> onPshCompeCommentUpdate;
		// PshCustomRoom
		private Subject<message.PshCustomRoom> onPshCustomRoom;
		// PshDbgCompeServerRestart
		private Subject<message.PshDbgCompeServerRestart> onPshDbgCompeServerRestart;
		// PshLobbyRoom
		private Subject<message.PshLobbyRoom> onPshLobbyRoom;
		// PshMemberListUpdate
		private Subject<message.PshMemberListUpdate> onPshMemberListUpdate;
		// PshRankMatch
		private Subject<message.PshRankMatch> onPshRankMatch;
		// PshSendChat
		private Subject<message.PshSendChat> onPshSendChat;
		#endregion packet.push.custom

		public UniRx.IObservable<message.PshAnnounce> OnAnnounceAsObservable()
		{
			// Creates the Subject on the first call; later calls return the same instance, so all
			// subscribers share one hot stream, and anything pushed before the first call is lost.
			return onPshAnnounce ?? (onPshAnnounce = new Subject<message.PshAnnounce>());
		}
		public UniRx.IObservable<message.PshArenaRoom> OnArenaRoomAsObservable()
		{
			return onPshArenaRoom ?? (onPshArenaRoom = new Subject<message.PshArenaRoom>());
		}
		public UniRx.IObservable<message.PshCompeBattle> OnCompeBattleAsObservable()
		{
			return onPshCompeBattle ?? (onPshCompeBattle = new Subject<message.PshCompeBattle>());
		}
		public UniRx.IObservable<message.PshCompeBattleLogUpdate> OnCompeBattleLogUpdateAsObservable()
		{
			return onPshCompeBattleLogUpdate ?? (onPshCompeBattleLogUpdate = new Subject<message.PshCompeBattleLogUpdate>());
		}
		public UniRx.IObservable<message.PshCompeCommentUpdate> OnCompeCommentUpdateAsObservable()
		{
			return onPshCompeCommentUpdate ?? (onPshCompeCommentUpdate = new Subject<message.PshCompeCommentUpdate>());
		}
		public UniRx.IObservable<message.PshCustomRoom> OnCustomRoomAsObservable()
		{
			return onPshCustomRoom ?? (onPshCustomRoom = new Subject<message.PshCustomRoom>());
		}
		public UniRx.IObservable<message.PshDbgCompeServerRestart> OnDbgCompeServerRestartAsObservable()
		{
			return onPshDbgCompeServerRestart ?? (onPshDbgCompeServerRestart = new Subject<message.PshDbgCompeServerRestart>());
		}
		public UniRx.IObservable<message.PshLobbyRoom> OnLobbyRoomAsObservable()
		{
			return onPshLobbyRoom ?? (onPshLobbyRoom = new Subject<message.PshLobbyRoom>());
		}
		public UniRx.IObservable<message.PshMemberListUpdate> OnMemberListUpdateAsObservable()
		{
			return onPshMemberListUpdate ?? (onPshMemberListUpdate = new Subject<message.PshMemberListUpdate>());
		}
		public UniRx.IObservable<message.PshRankMatch> OnRankMatchAsObservable()
		{
			return onPshRankMatch ?? (onPshRankMatch = new Subject<message.PshRankMatch>());
		}
		public UniRx.IObservable<message.PshSendChat> OnSendChatAsObservable()
		{
			return onPshSendChat ?? (onPshSendChat = new Subject<message.PshSendChat>());
		}

		/// <summary>
		/// Awake can subscribe before any accessor has been called, because the Subject checks
		/// happen per packet rather than at subscription time.
		/// </summary>
		private void Awake()
		{

			// AddTo(this) ties disposal of this subscription to the component being destroyed.
			Network.WebSocket.ObservableSocket.Push().Subscribe(gp =>
			{
				// A packet with no rpc is ignored. One rpc may carry several fields, and each
				// field that is present is forwarded separately.
				if (gp != null && gp.rpc != null)
				{
					// The Subject null check skips packet types whose accessor has not been called
					// yet; this is where early packets are dropped.
					if (gp.rpc.pshAnnounce != null && this.onPshAnnounce != null)
						this.onPshAnnounce.OnNext(gp.rpc.pshAnnounce);
					if (gp.rpc.pshArenaRoom != null && this.onPshArenaRoom != null)
						this.onPshArenaRoom.OnNext(gp.rpc.pshArenaRoom);
					if (gp.rpc.pshCompeBattle != null && this.onPshCompeBattle != null)
						this.onPshCompeBattle.OnNext(gp.rpc.pshCompeBattle);
					if (gp.rpc.pshCompeBattleLogUpdate != null && this.onPshCompeBattleLogUpdate != null)
						this.onPshCompeBattleLogUpdate.OnNext(gp.rpc.pshCompeBattleLogUpdate);
					if (gp.rpc.pshCompeCommentUpdate != null && this.onPshCompeCommentUpdate != null)
						this.onPshCompeCommentUpdate.OnNext(gp.rpc.pshCompeCommentUpdate);
					if (gp.rpc.pshCustomRoom != null && this.onPshCustomRoom != null)
						this.onPshCustomRoom.OnNext(gp.rpc.pshCustomRoom);
					if (gp.rpc.pshDbgCompeServerRestart != null && this.onPshDbgCompeServerRestart != null)
						this.onPshDbgCompeServerRestart.OnNext(gp.rpc.pshDbgCompeServerRestart);
					if (gp.rpc.pshLobbyRoom != null && this.onPshLobbyRoom != null)
						this.onPshLobbyRoom.OnNext(gp.rpc.pshLobbyRoom);
					if (gp.rpc.pshMemberListUpdate != null && this.onPshMemberListUpdate != null)
						this.onPshMemberListUpdate.OnNext(gp.rpc.pshMemberListUpdate);
					if (gp.rpc.pshRankMatch != null && this.onPshRankMatch != null)
						this.onPshRankMatch.OnNext(gp.rpc.pshRankMatch);
					if (gp.rpc.pshSendChat != null && this.onPshSendChat != null)
						this.onPshSendChat.OnNext(gp.rpc.pshSendChat);
				}
			}).AddTo(this);
		}
		// MonoBehaviour.OnDestroyの後呼び出し
		protected override void RaiseOnCompletedOnDestroy()
		{
			// Only Subjects that were created are completed; completion ends each subscriber's
			// stream, so no further push reaches them.
			if (this.onPshAnnounce != null) this.onPshAnnounce.OnCompleted();
			if (this.onPshArenaRoom != null) this.onPshArenaRoom.OnCompleted();
			if (this.onPshCompeBattle != null) this.onPshCompeBattle.OnCompleted();
			if (this.onPshCompeBattleLogUpdate != null) this.onPshCompeBattleLogUpdate.OnCompleted();
			if (this.onPshCompeCommentUpdate != null) this.onPshCompeCommentUpdate.OnCompleted();
			if (this.onPshCustomRoom != null) this.onPshCustomRoom.OnCompleted();
			if (this.onPshDbgCompeServerRestart != null) this.onPshDbgCompeServerRestart.OnCompleted();
			if (this.onPshLobbyRoom != null) this.onPshLobbyRoom.OnCompleted();
			if (this.onPshMemberListUpdate != null) this.onPshMemberListUpdate.OnCompleted();
			if (this.onPshRankMatch != null) this.onPshRankMatch.OnCompleted();
			if (this.onPshSendChat != null) this.onPshSendChat.OnCompleted();
		}
	}
}
