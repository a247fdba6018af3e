/*
 * Lists the user's missions in a scrolling view and handles reward claims.
 * LoadPanelDataAsObservable waits for the master tables, text groups and the user's mission list,
 * and then MakeGroupList rebuilds DataSource grouped by each master record's limit type.
 * lastUpdate records when that last happened, with DateTime.MinValue meaning never. SetVisible
 * reloads on request or on first use, then plays the mission tutorial and updates the home
 * screen's mission indicator. OnTakeReward is called from a row's take button: it sends the claim,
 * updates the cached mission list from the response and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Cute;
using UIWidgets;
using LinqSamples59;
using Main.Common;
using Network.WebSocket;
using Main.Sns.Farm;
using Main.CacheData;

using structure;
using message;

namespace Main.Sns.Mission
{
	public class MissionPanel : CustomListViewHeight<MissionComponent, MissionItem>, SNSPanelView
	{
		/// <summary>
		/// DateTime.MinValue marks that no list has been built yet; ClearItems restores it so the
		/// next SetVisible loads again.
		/// </summary>
		private DateTime lastUpdate = DateTime.MinValue;

		// ミッションはないよ！っていう表示
		[SerializeField] GameObject m_NoData;

		override public UnityEngine.UI.ScrollRect GetScrollRect()
		{
			return ScrollRect;
		}

		public DateTime LastUpdate()
		{
			return lastUpdate;
		}

		public void ClearItems()
		{
			DataSource.Clear();
			lastUpdate = DateTime.MinValue;
		}

		protected override void SetData(MissionComponent component, MissionItem item)
		{
			component.SetData(item);
		}

		/// <summary>
		/// The base scroll handling runs only when row components exist, so an empty panel skips
		/// it.
		/// </summary>
		protected override void ScrollUpdate()
		{
			// 中身があるとき
			if (components.Any())
			{
				base.ScrollUpdate();
			}
		}

		public void SetVisible(bool reload)
		{
			UniRx.IObservable<Unit> obs = null;

			// Reloads when asked or when nothing has been built yet, and clears the cached mission
			// list first so the fetch replaces it.
			if (reload || lastUpdate == DateTime.MinValue)
			{
				ObservableUserData.Mission.Clear();
				obs = LoadPanelDataAsObservable();
			}
			else
			{
				// Without a reload the existing list stays and the chain continues at once.
				obs = Observable.ReturnUnit();
			}

			// The tutorial step runs after loading in both cases, and the home screen is updated
			// only after it emits.
			obs.SelectMany(_ => AcTutorialManager.Instance.PlayTutorialAsObservable(TutorialId.MISSION_1ST, true))
			   .Subscribe
				(
					_ => {
						if (reload)
						{
							// After a reload, the home mission indicator gets the count of
							// completed missions, the ones whose take button is shown.
							Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateMission(0, DataSource.Where(m => m.mission.isCompleted).Count());
						}
						else
						{
							// 確認済みにする
							Singleton<MainControl>.Instance.SNSViewControl.Home.AlreadyReadMission();
						}
					},
					e => {
						// エラーは見せず、アプリが落ちるのを回避
					}
				);
		}

		public UniRx.IObservable<Unit> LoadPanelDataAsObservable()
		{
			// WhenAll emits only once every load and the mission fetch have finished, so
			// MakeGroupList can look up a master record for each mission.
			var obs =
			Observable.WhenAll(
				ObservableMasterData.Load<AcMasterDataReward>(),
				ObservableMasterData.Load<AcMasterDataCard>(),
				ObservableMasterData.Load<AcMasterDataHero>(),
				ObservableMasterData.Load<AcMasterDataExItemIcon>(),
				ObservableMasterData.Load<AcMasterDataMission>(),
				ObservableMasterData.Load<AcMasterDataMissionForAll>(),
				ObservableMasterData.Load<AcMasterDataRandomMission>(),
				ObservableMasterData.Load<AcMasterDataChip>(),
				ObservableMasterData.Load<AcMasterDataTicket>(),
				ObservableMasterData.LoadText(TEXT_GROUP_INDEX.COMMON),
				ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
				ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
				ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT),
				ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MISSION),
				ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
				ObservableUserData.GetMission(true, true)
			);
			return obs.SelectMany(_ => {
				MakeGroupList();
				return Observable.ReturnUnit();
			});
		}
		
		// 一覧用データ作成
		void MakeGroupList()
		{
			// BeginUpdate and EndUpdate bracket the whole rebuild of DataSource.
			DataSource.BeginUpdate();
			DataSource.Clear();

			// Missions are ordered by state, highest first, and ties keep their cached order
			// because OrderByDescending is stable.
			var missions = ObservableUserData.Mission.List()
						.OrderByDescending(m => m.state); // ソート

			if (missions.Any())
			{
				m_NoData.SetActive(false);
				var events = new List<structure.Mission>();
				var tutorials = new List<structure.Mission>();
				var dailys = new List<structure.Mission>();
				var weeklys = new List<structure.Mission>();

				foreach (var mission in missions)
				{
					// A mission whose master record is missing stays LIMIT_NONE and lands in the
					// events group.
					var type = MASTER_MISSION_ID.LIMIT_NONE;
					if (mission.missionType == structure.Mission.Type.MISSION_FOR_ALL)
					{
						var data = Singleton<AcMasterDataMissionForAll>.Instance.GetRecordById(mission.missionId);
						if (data != null)
						{
							type = data.Type;
						}
					}
					else if (mission.missionType == structure.Mission.Type.ACHIEVEMENT)
					{
						var data = Singleton<AcMasterDataMission>.Instance.GetRecordById(mission.missionId);
						if (data != null)
						{
							type = data.Type;
						}
					}
					else if (mission.missionType == structure.Mission.Type.RANDOM)
					{
						var data = Singleton<AcMasterDataRandomMission>.Instance.GetRecordById(mission.missionId);
						if (data != null)
						{
							type = data.Type;
						}
					}

					// Types outside these four cases match no label, so their missions are not
					// listed.
					switch (type)
					{
						case MASTER_MISSION_ID.LIMIT_NONE:
							events.Add(mission);
							break;
						case MASTER_MISSION_ID.LIMIT_TYPE_DAY:
							tutorials.Add(mission);
							break;
						case MASTER_MISSION_ID.LIMIT_TYPE_HOUR:
							dailys.Add(mission);
							break;
						case MASTER_MISSION_ID.CONDITION_RANK:
							weeklys.Add(mission);
							break;
					}
				}

				// Groups are appended as events, tutorials, weeklys, then dailys; in each group
				// the first item gets isTop, which shows the group header, and the last gets
				// isLast. For example, a group of three marks index 0 and index 2, and a single
				// item gets both.
				events.ForEachIdx((m, i) => {
					MissionItem item = new MissionItem();
					item.isTop = i == 0;
					item.mission = m;
					item.isLast = (i == events.Count - 1);
					Add(item);
				});

				tutorials.ForEachIdx((m, i) => {
					MissionItem item = new MissionItem();
					item.isTop = i == 0;
					item.mission = m;
					item.isLast = (i == tutorials.Count - 1);
					Add(item);
				});

				weeklys.ForEachIdx((m, i) => {
					MissionItem item = new MissionItem();
					item.isTop = i == 0;
					item.mission = m;
					item.isLast = (i == weeklys.Count - 1);
					Add(item);
				});

				dailys.ForEachIdx((m, i) => {
					MissionItem item = new MissionItem();
					item.isTop = i == 0;
					item.mission = m;
					item.isLast = (i == dailys.Count - 1);
					Add(item);
				});
			}
			else
			{
				m_NoData.SetActive(true);
			}

			CalculateMaxVisibleItems();

			DataSource.EndUpdate();

			// Stamped with server time, so LastUpdate reports the last rebuild.
			lastUpdate = ServerDateTime.Now();
		}

		/// <summary>
		/// index points into DataSource as it was at the click, and the mission is read before the
		/// list is rebuilt.
		/// </summary>
		public void OnTakeReward(int index)
		{
			// 報酬ボタン処理
			var missionInfo = DataSource[index].mission;
			var req = new ReqTakeMissionReward();

			req.mission = missionInfo;

			ObservableSocket.Request(req)
			.Subscribe(
				r => {
					// When the response's mission list is empty, rewardOverwrite is shown with no
					// reward ids and the cache is left as is. Otherwise the claimed mission's
					// master reward id is passed and the mission is removed from the cache by
					// missionSeq.
					if (r.mission.Count == 0)
					{
						Main.Sns.RewardBox.RewardBoxView.GetReward(r.rewardOverwrite, new List<int>());
					}
					else
					{
						// Stays 0 when missionType matches none of the three types.
						var rewardId = 0;
						{
							if (missionInfo.missionType == structure.Mission.Type.ACHIEVEMENT)
							{
								var mission = Singleton<AcMasterDataMission>.Instance.GetRecordById(missionInfo.missionId);
								rewardId = mission.reward00;

								// チュートリアルミッションの場合
								if (999 == mission.id)
								{
									FoxUtility.foxRecord(FoxUtility.FoxFlg.TUTORIAL);
								}
							}
							else if (missionInfo.missionType == structure.Mission.Type.MISSION_FOR_ALL)
							{
								var mission = Singleton<AcMasterDataMissionForAll>.Instance.GetRecordById(missionInfo.missionId);
								rewardId = mission.reward00;
							}
							else if (missionInfo.missionType == structure.Mission.Type.RANDOM)
							{
								var mission = Singleton<AcMasterDataRandomMission>.Instance.GetRecordById(missionInfo.missionId);
								rewardId = mission.reward00;
							}

							Main.Sns.RewardBox.RewardBoxView.GetReward(r.rewardOverwrite, new List<int> { rewardId });
						}
						ObservableUserData.Mission.Remove(missionInfo.missionSeq);
					}

					// Missions returned as new are added to the cache before the rebuild so they
					// appear in the list.
					if (r.newMission.Count > 0)
					{
						ObservableUserData.Mission.AddAll(r.newMission);
					}

					MakeGroupList();

					// リワードを受けとった場所-1
					if (index-1 >= 0 && index-1 < DataSource.Count)
					{
						// Scrolls to the row above the claimed one if it exists in the rebuilt
						// list; claiming index 0 scrolls nowhere, and index 4 scrolls to 3 when
						// the list still has at least four rows.
						ScrollTo(index - 1);
					}

					// =========================================================
					// チャレンジ実績システム処理
					var list = AcAchievementManager.GetAchievementData(AcAchievementManager.AchievementType.Mission);
					// Unlocks the first Mission-type achievement whose targetId equals the claimed
					// mission's id, if there is one.
					var unlockData = list.FirstOrDefault(i => i.targetId == missionInfo.missionId);
					if( unlockData != null )
					{
						AcAchievementManager.UnlockAchievement(unlockData);
					}

					// The indicator count is recomputed from the rebuilt list.
					Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateMission(0, DataSource.Where(m => m.mission.isCompleted).Count());
				},
				e => {
					// エラーは見せず、アプリが落ちるのを回避
				}
			);
		}
	}

} // end of namespace
