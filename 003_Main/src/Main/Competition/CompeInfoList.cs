/*
 * Feeds the competition room list: SetData works out each item's start, end and result times
 * before adding it, RemoveData drops rows by room id, and a one-second timer refreshes the
 * time-left display of every component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using UniRx;
using UIWidgets;

namespace Main.Competition {
	public class CompeInfoList : Main.Common.CustomListView<CompeInfoComponent, CompeInfoItem> {
		public CompeInfoList() {
		}
		
		public override void Start() {
			base.Start();

			//タイムリミット表示
			Observable.Interval(TimeSpan.FromSeconds(1.0)).Subscribe(_ => {
				foreach (CompeInfoComponent comp in components) {
					comp.UpdateTimeLeft();
				}
			}).AddTo(this);
		}

		protected override void SetData(CompeInfoComponent component, CompeInfoItem item) {
			component.SetData(item);
		}

		public void SetData(List<CompeInfoItem> itemList, bool aIsClearAndSet) {
			// Items are changed in place. Example: a 60-minute term and a master param1 of 10 put
			// EndData at start+60 and ResultData at start+70 minutes.
			itemList.ForEach(item => {
				item.StartData = Network.WebSocket.ServerDateTime.FromUnixTime(item.CompeRoomInfo.competitionStartTime);
				item.EndData = item.StartData.AddMinutes(item.CompeRoomInfo.competitionTermMinutes);
				//マスターから結果集計終了分を取る
				item.ResultData = item.EndData.AddMinutes(AcMasterDataAll.GetById("COMPE_AGGREGATE_TIME").param1);
			});

			DataSource.BeginUpdate();

			if (aIsClearAndSet) {
				DataSource.Clear();
				DataSource.AddRange(itemList);
			}
			else {
				// Without clearing, the new batch goes in front of the existing rows and keeps its
				// own order.
				DataSource.InsertRange(0, itemList);
			}

			DataSource.EndUpdate();
		}

		public void RemoveData(int aRoomId) {
			DataSource.BeginUpdate();

			DataSource.RemoveAll(x => x.CompeRoomInfo.roomId == aRoomId);

			DataSource.EndUpdate();
		}
	}
}
