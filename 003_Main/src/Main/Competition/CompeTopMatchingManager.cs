/*
 * Tracks the local player's matching status in a competition room as a single EMatchingState
 * value, and keeps the matching indicator and main button in step with it. Init stores the shared
 * CompeTopState and, while the room has not started, begins a delayed entry. After that, Entry,
 * Reconnect, Stop and Pause move the state through request states while server calls run, and the
 * server's result or error settles it. Each public method returns a cold observable, so nothing
 * happens until it is subscribed. Entry and Reconnect read m_state, so Init must run first.
 * Unsubscribing cancels neither the timer nor any request; _stopWaitEntry and Dispose do that.
 */
using System;
using UniRx;
using UnityEngine;
using Network.WebSocket;
using System.Collections.Generic;
using common;
using message;
using Main.Windows;

namespace Main.Competition
{
	public class CompeTopMatchingManager : MonoBehaviour
	{
		#region Field Inspector

		/// <summary>
		/// Shown only while the state is Entry. It is hidden in Awake and on any settled change to
		/// Stop or Pause.
		/// </summary>
		[SerializeField]
		private GameObject m_goMatching;

		/// <summary>
		/// Redrawn from m_state each time the state settles on Entry, Stop or Pause.
		/// </summary>
		[SerializeField]
		private CompeTopMainButton m_compeMainButton;

		#endregion


		/// <summary> CompeTopState </summary>
		private CompeTopState m_state;

		/// <summary>
		/// Starts as Init, the enum's first value. It is written only through _changeState, so UI
		/// refreshes stay tied to real transitions.
		/// </summary>
		private EMatchingState m_currentState;

		/// <summary>
		/// Subscription of the delayed-entry timer armed by Entry. It is non-null only until the
		/// timer fires or _stopWaitEntry cancels it.
		/// </summary>
		private IDisposable m_disposableWaitEntry;
		/// <summary>
		/// Subscription of the latest leave request sent by Stop or Pause. Only Dispose releases
		/// it.
		/// </summary>
		private IDisposable m_disposableLeave;

		private void Awake()
		{
			m_goMatching.SetActive(false);
		}

		private void OnDestroy()
		{
			// Only the wait timer is cancelled here; a pending leave request is released by
			// Dispose instead.
			_stopWaitEntry();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public UniRx.IObservable<Unit> Init(CompeTopState aState)
		{
			// Emits once and completes. When the room is still BEFORE, Init delegates to Entry
			// with the master-data wait time. Because Entry answers false at once when it only
			// arms a timer, Init completes without waiting for the server, and errors from Entry
			// are passed on.
			return Observable.Create<Unit>
			(
				 (observer) =>
				 {
					 m_state = aState;

					 // Cancels a timer left by an earlier Init so that two delayed entries cannot
					 // run.
					 _stopWaitEntry();
					 // Init is not a settled state, so this change alone does not redraw the
					 // button or the indicator.
					 _changeState(EMatchingState.Init);

					 if (m_state.RoomInfo.competitionState == CompetitionState.BEFORE)
					 {
						 //開始前だった時にマッチング中にする場合は
						 var waitSecond = AcMasterDataAll.GetById("COMPE_UI_WAIT_TIME").param1;
						 Entry(m_state.RoomInfo.roomId, waitSecond).Subscribe(_ =>
						{
							observer.OnNext(Unit.Default);
							observer.OnCompleted();
						}
						, e =>
						{
							observer.OnError(e);
						}
						);
					 }
					 else
					 {
						 observer.OnNext(Unit.Default);
						 observer.OnCompleted();
					 }

					 return Disposable.Empty;
				 }
			);
		}

		/// <summary>
		/// 内戦に参加する
		/// </summary>
		public UniRx.IObservable<bool> Entry(int aRoomId, float aWaitSecond = 0f)
		{
			// Emits true only when an immediate request succeeds; every refusal and the delayed
			// path emit false. Example: with aWaitSecond 3 from Stop, the caller gets false at
			// once and the state is WaitEntry for 3 seconds. The later server result then sets
			// Entry or Stop without reaching this observer.
			return Observable.Create<bool>
			(
				 (observer) =>
				 {
					 // Refuses unless the player has joined, is not an owner who does not battle,
					 // and the room is still BEFORE.
					 if (!_canEntry())
					 {
						 //参加不可能な状態
						 observer.OnNext(false);
						 observer.OnCompleted();
						 return Disposable.Empty;
					 }

					 // Only idle states may start an entry. Entry and every in-flight state fall
					 // to the default case and answer false.
					 switch (m_currentState)
					 {
						 case EMatchingState.Init:
						 case EMatchingState.Stop:
						 case EMatchingState.Pause:
							 //規制処理
							 if (!_checkRegulation(m_state.RoomInfo.regulationList.regulations))
							 {
								 // A failed regulation check has already opened the confirmation
								 // window, so the entry ends here.
								 _changeState(EMatchingState.Stop);

								 observer.OnNext(false);
								 observer.OnCompleted();
							 }
							 else if (aWaitSecond > 0)
							 {
								 //待機
								 _changeState(EMatchingState.WaitEntry);

								 // Stored so that Stop, Pause, OnServerCancelMatching, Init and
								 // OnDestroy can cancel the pending entry.
								 m_disposableWaitEntry = Observable.Timer(TimeSpan.FromSeconds(aWaitSecond)).Subscribe(_ =>
								{
									// Clears the field, so later cancels do not try to dispose a
									// timer that has already fired.
									_stopWaitEntry();

									// The room may have started during the wait, so the BEFORE
									// condition is checked again.
									if (m_state.RoomInfo.competitionState != CompetitionState.BEFORE)
									{
										//開始前じゃなくなった
										_changeState(EMatchingState.Stop);
										return;
									}

									_changeState(EMatchingState.RequestEntry);

									CompeUtility.EntryCompeBattle(aRoomId).Subscribe
									(
										 result =>
										 {
											 // 入っていた場合はエントリーした状態
											 _changeState(result ? EMatchingState.Entry : EMatchingState.Stop);
										 }
									,
										 e =>
										 {
											 // This observer has already completed, so errors here
											 // end as a dialog only. A room-deleted error goes to
											 // TopView's ShowInformationAndRemoveAndBack instead
											 // of the plain dialog.
											 _changeState(EMatchingState.Stop);

											 var resultExcepiton = e as ResultException;
											 //エントリー中に削除された場合は特別なエラー表示&退室
											 if (CompeUtility.IsRoomDeletedError(resultExcepiton))
											 {
												 CompeMenuManager.Instance.TopView.ShowInformationAndRemoveAndBack(e, null);
											 }
											 else
											 {
												 MainControl.Instance.ShowInfomationDialog(e, null);
											 }
										 }
									);

								});

								 // The caller hears false now, before the timer fires.
								 observer.OnNext(false);
								 observer.OnCompleted();
							 }
							 else
							 {
								 //即リクエスト
								 _changeState(EMatchingState.RequestEntry);

								 CompeUtility.EntryCompeBattle(aRoomId).Subscribe
								(
									 result =>
									 {
										 // 入っていた場合はエントリーした状態
										 _changeState(result ? EMatchingState.Entry : EMatchingState.Stop);

										 observer.OnNext(result);
										 observer.OnCompleted();
									 }
								,
									 e =>
									 {
										 _changeState(EMatchingState.Stop);

										 var resultExcepiton = e as ResultException;
										 //エントリー中に削除された場合は特別なエラー表示&退室
										 if (CompeUtility.IsRoomDeletedError(resultExcepiton))
										 {
											 // The error reaches the observer only after the
											 // dialog's callback runs.
											 CompeMenuManager.Instance.TopView.ShowInformationAndRemoveAndBack(e, () =>
											 {
												 observer.OnError(e);
											 }
											 );
										 }
										 else
										 {
											 MainControl.Instance.ShowInfomationDialog(e, () =>
											 {
												 observer.OnError(e);
											 }
											 );
										 }
									 }
								);
							 }
							 break;
						 case EMatchingState.Entry:
						 default:
							 observer.OnNext(false);
							 observer.OnCompleted();
							 break;
					 }
					 return Disposable.Empty;
				 }
			);
		}

		/// <summary>
		/// 退席
		/// </summary>
		/// <param name="aRoomId">内戦ルームのID</param>
		/// <param name="aIsSkipRequest">trueならリクエストを飛ばしてすぐに処理を行う</param>
		public UniRx.IObservable<Unit> Stop(int aRoomId, bool aIsSkipRequest)
		{
			// Stop completes normally in every case except a leave request that fails for a reason
			// other than the room being gone.
			return Observable.Create<Unit>
			(
				 (observer) =>
				 {
					 switch (m_currentState)
					 {
						 // No server call exists in these states, so only the local timer and
						 // state are changed.
						 case EMatchingState.WaitEntry:
						 case EMatchingState.Pause:
							 //待機中および一時退席の場合はクライアントのみ処理を完了する
							 _stopWaitEntry();
							 _changeState(EMatchingState.Stop);

							 observer.OnNext(Unit.Default);
							 observer.OnCompleted();
							 break;
						 case EMatchingState.Entry:
							 // aIsSkipRequest drops the state to Stop without telling the server.
							 if (aIsSkipRequest)
							 {
								 _changeState(EMatchingState.Stop);
								 observer.OnNext(Unit.Default);
								 observer.OnCompleted();
							 }
							 else
							 {
								 // Saved, and always Entry here, so that a failed request can
								 // restore it.
								 var beforeState = m_currentState;
								 _changeState(EMatchingState.RequestStop);

								 var request		= new ReqLeaveCompeBattle();
								 request.compeRoomId	= aRoomId;

								 m_disposableLeave = ObservableSocket.Request(request).Subscribe
								(
									 r =>
									 {
										 _changeState(EMatchingState.Stop);

										 observer.OnNext(Unit.Default);
										 observer.OnCompleted();
									 }
								,
									 e =>
									 {
										 var resultException = e as ResultException;
										 // A missing room leaves nothing to leave, so this error
										 // is treated as success.
										 if (resultException != null && resultException.Result() == result.Code.COMPETITION_INTERNAL_WAR_NOT_EXIST)
										 {
											 _changeState(EMatchingState.Stop);
											 observer.OnNext(Unit.Default);
											 observer.OnCompleted();
										 }
										 else
										 {
											 // Other errors restore Entry and surface through the
											 // dialog, then OnError.
											 _changeState(beforeState);

											 MainControl.Instance.ShowInfomationDialog(e, () =>
											 {
												 observer.OnError(e);
											 }
											 );
										 }

									 }
								);
							 }
							 break;
						 // In-flight states such as RequestStop and RequestEntry are left
						 // unchanged and simply complete.
						 case EMatchingState.Init:
						 case EMatchingState.Stop:
						 case EMatchingState.RequestEntry:
						 default:
							 observer.OnNext(Unit.Default);
							 observer.OnCompleted();
							 break;
					 }
					 return Disposable.Empty;
				 }
			);
		}

		/// <summary>
		/// 一時退席
		/// </summary>
		public UniRx.IObservable<Unit> Pause(int aRoomId)
		{
			return Observable.Create<Unit>
			(
				 (observer) =>
				 {
					 switch (m_currentState)
					 {
						 // Only the timer existed, so no request is sent.
						 case EMatchingState.WaitEntry:
							 _stopWaitEntry();
							 _changeState(EMatchingState.Pause);

							 observer.OnNext(Unit.Default);
							 observer.OnCompleted();
							 break;
						 case EMatchingState.Entry:
							 var beforeState = m_currentState;

							 _changeState(EMatchingState.RequestPause);

							 var request							= new ReqLeaveCompeBattle();
							 request.compeRoomId				= aRoomId;
							 m_disposableLeave				= ObservableSocket.Request(request).Subscribe
							 (
								  r =>
								  {
									  _changeState(EMatchingState.Pause);

									  observer.OnNext(Unit.Default);
									  observer.OnCompleted();
								  }
							 ,
								  e =>
								  {
									  var resultException = e as ResultException;
									  // A missing room settles on Stop rather than Pause.
									  if (resultException != null && resultException.Result() == result.Code.COMPETITION_INTERNAL_WAR_NOT_EXIST)
									  {
										  _changeState(EMatchingState.Stop);
										  observer.OnNext(Unit.Default);
										  observer.OnCompleted();
									  }
									  else
									  {
										  _changeState(beforeState);

										  // When the dialog closes, this observer completes and
										  // Pause starts again from the restored Entry state. Each
										  // failure therefore shows one dialog and sends one more
										  // leave request, until a request succeeds or the room is
										  // gone.
										  MainControl.Instance.ShowInfomationDialog(e, () =>
										  {
											  observer.OnCompleted();
											  Pause(aRoomId).Subscribe();
										  }
										  );

									  }
								  }
							 );
							 break;
						 case EMatchingState.Init:
						 case EMatchingState.Stop:
						 case EMatchingState.Pause:
						 case EMatchingState.RequestEntry:
						 default:
							 observer.OnNext(Unit.Default);
							 observer.OnCompleted();
							 break;
					 }

					 return Disposable.Empty;
				 }
			);
		}

		/// <summary>
		/// 内戦に再接続する
		/// </summary>
		public UniRx.IObservable<bool> Reconnect(int aRoomId)
		{
			// Unlike Entry, Reconnect also accepts Entry as a start state and never waits.
			// Example: from Pause with passing regulations it goes to RequestEntry, then to Entry
			// with true or to Stop with false.
			return Observable.Create<bool>
			(
				 (observer) =>
				 {
					 if (!_canEntry())
					 {
						 //参加不可能な状態
						 observer.OnNext(false);
						 observer.OnCompleted();
						 return Disposable.Empty;
					 }

					 switch (m_currentState)
					 {
						 case EMatchingState.Init:
						 case EMatchingState.Entry:
						 case EMatchingState.Pause:
							 //規制処理
							 if (!_checkRegulation(m_state.RoomInfo.regulationList.regulations))
							 {
								 _changeState(EMatchingState.Stop);

								 observer.OnNext(false);
								 observer.OnCompleted();
							 }
							 else
							 {
								 _changeState(EMatchingState.RequestEntry);

								 CompeUtility.EntryCompeBattle(aRoomId).Subscribe
								(
								result =>
								{
									// 入っていた場合はエントリーした状態
									_changeState(result ? EMatchingState.Entry : EMatchingState.Stop);

									observer.OnNext(result);
									observer.OnCompleted();

								}
								, 
								e =>
								{
										// Here the dialog is shown first for every error, and its
										// callback decides the outcome. A missing room or member
										// ends as false and any other error as OnError; both leave
										// the state at Stop.
										MainControl.Instance.ShowInfomationDialog(e, () =>
										{
											var resultException = e as ResultException;
											if (resultException != null && (resultException.Result() == result.Code.COMPETITION_INTERNAL_WAR_NOT_EXIST || resultException.Result() == result.Code.COMPETITION_INTERNAL_WAR_MEMBER_NOT_EXIST))
											{
												// ルームが消えた又は参加者から削除された
												_changeState(EMatchingState.Stop);
												observer.OnNext(false);
												observer.OnCompleted();
											}
											else
											{
												// その他の理由でエラーになった失敗
												_changeState(EMatchingState.Stop);
												observer.OnError(e);
											}
										}
										);
									}
								);
							 }
							 break;
						 case EMatchingState.Stop:
						 case EMatchingState.WaitEntry:
						 case EMatchingState.RequestStop:
						 case EMatchingState.RequestEntry:
						 case EMatchingState.RequestPause:
						 default:
							 observer.OnNext(false);
							 observer.OnCompleted();
							 break;
					 }
					 return Disposable.Empty;
				 }
			);
		}

		/// <summary>
		/// サーバからマッチングキャンセルの通知を受けた時
		/// </summary>
		public void OnServerCancelMatching()
		{
			// Cancels a pending delayed entry and settles on Stop, whatever the current state is.
			_stopWaitEntry();
			_changeState(EMatchingState.Stop);
		}

		/// <summary>
		/// インゲームボタンを表示するかどうか
		/// </summary>
		public bool IsDisplayMatching()
		{
			// True while entered or on the way in, including while the delay timer runs.
			return (m_currentState == EMatchingState.Entry || m_currentState == EMatchingState.RequestEntry || m_currentState == EMatchingState.WaitEntry);
		}

		/// <summary>
		/// IDisposeの呼出
		/// </summary>
		public void Dispose()
		{
			// Also releases the leave request, which OnDestroy does not.
			_stopWaitEntry();
			_stopLeave();
		}

		/// <summary>
		/// 状態変更
		/// </summary>
		private void _changeState(EMatchingState aState)
		{
			// Only transitions into Entry, Stop or Pause redraw the UI. An unchanged state returns
			// early, so setting Stop twice redraws once.
			var beforeState = m_currentState;
			m_currentState	= aState;

			if (m_currentState == beforeState)
			{
				//ステートが変わってなければ何もしない
				return;
			}

			if (m_currentState == EMatchingState.Entry || m_currentState == EMatchingState.Stop || m_currentState == EMatchingState.Pause)
			{
				m_compeMainButton.UpdateView(m_state);
				m_goMatching.SetActive(m_currentState == EMatchingState.Entry);
			}
		}

		/// <summary>
		/// 参加可能かどうか
		/// </summary>
		private bool _canEntry()
		{
			return (m_state.RoomInfo.isJoined && !m_state.RoomInfo.IsOwnerAndDontBattle() && m_state.RoomInfo.competitionState == CompetitionState.BEFORE);
		}

		/// <summary>
		/// マッチング待機を停止
		/// </summary>
		private void _stopWaitEntry()
		{
			// Safe to call repeatedly, because a second call finds null and does nothing.
			if (m_disposableWaitEntry != null)
			{
				m_disposableWaitEntry.Dispose();
				m_disposableWaitEntry = null;
			}
		}

		/// <summary>
		/// 退席リクエストを停止
		/// </summary>
		private void _stopLeave()
		{
			if (m_disposableLeave != null)
			{
				m_disposableLeave.Dispose();
				m_disposableLeave = null;
			}
		}

		/// <summary>
		/// 規制のメッセージを表示して処理を止めるかどうか
		/// </summary>
		/// <returns>true で止めずに次に進む,false で止める</returns>
		private bool _checkRegulation(List<BattleRegulation> aRegulation)
		{
			// Returns true to continue. A non-empty NG list opens BattleRegulationConfirm with a
			// copy of the room's regulations and the NG types, then returns false so the caller
			// stops.
			var ngList = MainUtility.CheckRegulation(aRegulation);
			if (ngList.Count > 0)
			{
				//NGが存在したら確認ダイアログを表示する
				var context		= new BattleRegulationConfirm.OpenContext();
				context.isCustom		= true;
				context.regulations		= new BattleRegulationList();
				context.regulations.regulations.AddRange(aRegulation);
				context.type			= CacheData.ObservableUserData.EBattleRegulationEditType.Compe;
				context.ngTypes			= new List<BattleRegulation.RegulationType>();
				foreach (var ng in ngList)
				{
					context.ngTypes.Add(ng);
				}

				WindowsManager.Instance.Show<BattleRegulationConfirm, BattleRegulationConfirm.OpenContext>(context);

				return false;
			}
			return true;
		}

		/// <summary>
		/// RequestStop, RequestEntry and RequestPause mark a server call in flight, WaitEntry marks
		/// a pending timer, and Entry, Stop and Pause are the settled states.
		/// </summary>
		private enum EMatchingState
		{
			Init,
			Stop,
			RequestStop,
			Entry,
			RequestEntry,
			WaitEntry,
			Pause,
			RequestPause
		}
	}
}
