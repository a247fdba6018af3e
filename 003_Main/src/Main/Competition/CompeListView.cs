/*
 * Main content of the competition list screen. BeforeDisplay reloads the master data, enables or
 * disables room creation, asks the server for the room list, fills the list, refreshes the cached
 * joined state and the remaining join count, and emits true. The other public methods patch single
 * rows by roomId in place. The search button replaces the list with search results, and the create
 * button opens the create screen through CompeMenuManager.
 */
using common;
using Main.Common;
using Main.Windows;
using message;
using Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Competition
{
	/// <summary>
	/// 『対戦一覧』画面のメインコンテンツ.
	/// </summary>
	public class CompeListView : MainContentView
	{
		[SerializeField] private CompeInfoList m_compeInfoList;
		[SerializeField] private ScrollRect m_scrollRect;
		[SerializeField] private Button m_btnSearch;
		[SerializeField] private Button m_btnCreate;
		[SerializeField] private Text m_txtNumJoinable;
				
		/// <summary>
		/// A master-data load error goes straight to OnError; a server error first shows an
		/// information dialog and only fails the observable after the dialog closes.
		/// </summary>
		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Create<bool>(
				obs => {
					// 以下をコールすることで確実に最新のマスタを利用できる
					Observable.WhenAll(
						CacheData.ObservableMasterData.Load<AcMasterDataAll>(),
						CacheData.ObservableMasterData.Load<AcMasterDataCompeReward>(),
						CacheData.ObservableMasterData.Load<AcMasterDataReward>(),
						CacheData.ObservableMasterData.Load<AcMasterDataChip>(),
						CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
						CacheData.ObservableMasterData.Load<AcMasterDataNgword>())
						.Subscribe(_ => {
							// 対戦中止中は新規で対戦を開始できないようにする
							AcMasterDataAllRecord record = AcMasterDataAll.GetById("COMPE_DISABLE_SWITCH");
							// Creating is allowed only when the switch record exists and its
							// param3 is 0 or less; a missing record disables the button.
							m_btnCreate.interactable = ( record != null && record.param3 <= 0 );

							ReqGetCompetitionList req = new ReqGetCompetitionList();
							Network.WebSocket.ObservableSocket.Request(req).Subscribe(
								r => {
									_updateCompeList(r.competitionRoomList);
									r.competitionRoomList.ForEach(x => CacheData.ObservableUserData.UpdateJoinCompe(x)); // キャッシュデータの対戦情報を更新する
									// Runs after the cache update because the remaining count is
									// computed from the cached number of joined competitions.
									_updateNumJoinable();
									obs.OnNext(true);
									obs.OnCompleted();
								},
								e => {
									// サーバーエラーが出た場合はインフォメーション表示する
									MainControl.Instance.ShowInfomationDialog(e, () => {
										obs.OnError(e);
									});
								});
						},
						e => {
							obs.OnError(e);
						});

					return Disposable.Empty;
				});
		}

		/// <summary>
		/// Returning to this screen skips the server request and only recomputes the remaining
		/// count.
		/// </summary>
		public override void BeforeDisplayOnBack(MainContentView preview)
		{
			// 対戦チップによっては表示対戦数が変化するので更新処理を行う
			_updateNumJoinable();
		}

		public override bool UseMainArgs()
		{
			return true;
		}

		public void AddAndUpdate(CompetitionRoom aCompeRoom)
		{
			m_compeInfoList.SetData(new List<CompeInfoItem>(){ new CompeInfoItem(aCompeRoom) }, false);
		}

		public void RemoveAndUpdate(int aCompeRoomId)
		{
			// The removal is bracketed by BeginUpdate and EndUpdate, and every room with a
			// matching roomId is removed.
			m_compeInfoList.DataSource.BeginUpdate();
			m_compeInfoList.DataSource.RemoveAll(x => x.CompeRoomInfo.roomId == aCompeRoomId);
			m_compeInfoList.DataSource.EndUpdate();
		}
		public void FinishAndUpdate(int aCompeRoomId)
		{
			CompeInfoItem item = m_compeInfoList.DataSource.FirstOrDefault(x => x.CompeRoomInfo.roomId == aCompeRoomId);
			if ( item != null )
			{
				item.CompeRoomInfo.userStatus = CompeUserStatus.FINISH;
				m_compeInfoList.UpdateItems();
			}
		}

		public void ChangeJoinState(int aCompeRoomId, bool aIsJoin)
		{
			CompeInfoItem item = m_compeInfoList.DataSource.Find(x => x.CompeRoomInfo.roomId == aCompeRoomId);
			// The row is redrawn only when the join flag actually changes.
			if( item != null && item.CompeRoomInfo.isJoined != aIsJoin )
			{
				item.CompeRoomInfo.isJoined = aIsJoin;
				m_compeInfoList.UpdateItems();
			}
		}

		public void UpdateJoinedMemberNum(int aCompeRoomId, int aJoinedMemberNum)
		{
			CompeInfoItem item = m_compeInfoList.DataSource.Find(x => x.CompeRoomInfo.roomId == aCompeRoomId);
			if( item != null )
			{
				item.CompeRoomInfo.joinedUserNum = aJoinedMemberNum;
				m_compeInfoList.UpdateItems();
			}
		}

		protected override void Start()
		{
			base.Start();

			m_btnSearch.OnClickAsObservable().Subscribe(_ => {
				Singleton<WindowsManager>.Instance.Show<CompeSearch, List<CompetitionRoom>>(aSearchResult => { // 検索ウィンドウを開く
					_updateCompeList(aSearchResult);
				});
			});

			m_btnCreate.OnClickAsObservable().Subscribe(_ => {
				CompeMenuManager.Instance.ShowCreate(true);
			});
		}

		private void _updateCompeList(List<CompetitionRoom> aCompeRoomList)
		{
			List<CompeInfoItem> compeList = new List<CompeInfoItem>();
			foreach ( CompetitionRoom room in aCompeRoomList )
			{
				compeList.Add(new CompeInfoItem(room));
			}

			m_compeInfoList.SetData(compeList, true);
			// A vertical normalized position of 1 is the top of a ScrollRect, so each new list is
			// shown from its first row.
			m_scrollRect.verticalNormalizedPosition = 1.0f;
		}

		private void _updateNumJoinable()
		{
			// Limit minus joined count, clamped at zero: a limit of 5 with 3 joined shows 2, and
			// with 6 joined shows 0.
			int numJoinable = (int)AcMasterDataAll.GetById("COMPE_JOIN_LIMIT").param1 -
				CacheData.ObservableUserData.GetNumJoinedCompe();
			numJoinable = Mathf.Max(0, numJoinable);
			m_txtNumJoinable.text = numJoinable.ToString();
		}
	}
}
