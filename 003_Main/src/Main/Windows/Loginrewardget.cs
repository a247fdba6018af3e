/*
 * Shows the login rewards from a highlight response one at a time in a single window. After the
 * needed master tables and text groups have loaded, a nonzero prime reward id is shown first, then
 * the event login reward ids, then today's consecutive-login entries, each step taking one entry
 * from its list with Pop. The Next button continues through the event and consecutive-login
 * entries in the same order. On the prime and event views, Next replaces the close button while
 * either list still has entries. Consecutive-login entries ask the player to pick one of three
 * rewards; submitting sends the choice to the server and copies the returned state into the cached
 * highlight data. It then either shows the next entry or invokes the submit callback and closes.
 */
using message;
using Network.WebSocket;
using structure;
using System;
using System.Collections.Generic;
using System.Linq;
using uTools;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
	public class LoginRewardGet : BaseWindowCallback<ResGetHighlight, int>
	{
		[SerializeField]
		private Text txtTitle;
		[SerializeField]
		private Image imgReward;
		[SerializeField]
		private Text txtReward;
		[SerializeField]
		private GameObject txtLine;
		[SerializeField]
		private GameObject imgReserveReward;
		[SerializeField]
		private Toggle tglSelect0;
		[SerializeField]
		private Toggle tglSelect1;
		[SerializeField]
		private Toggle tglSelect2;
		[SerializeField]
		private Text txtSelect0;
		[SerializeField]
		private Text txtSelect1;
		[SerializeField]
		private Text txtSelect2;
		[SerializeField]
		private Image imgSelect0;
		[SerializeField]
		private Image imgSelect1;
		[SerializeField]
		private Image imgSelect2;
		[SerializeField]
		private GameObject imgLock;
		[SerializeField]
		private Button btnNext;
		[SerializeField]
		private Button btnSubmit;
		[SerializeField]
		private uTweener tweener;

		/// <summary>
		/// Event login reward ids waiting to be shown; each view takes one with Pop, and the
		/// Next/close choice depends on whether any remain.
		/// </summary>
		private IList<int> m_RewardLoginIdList = new List<int>();

		/// <summary>
		/// Holds only today's consecutive-login entries, filtered in BeforeOpen; UpdateRewardView2
		/// shows them in turn.
		/// </summary>
		private IList<RewardLoginStraight> m_RewardLoginStraightList = new List<RewardLoginStraight>();

		/// <summary>
		/// Id of the consecutive-login record whose three reward choices are on screen;
		/// OnClickReserveButton reads it to build the reservation request.
		/// </summary>
		private int m_ReservationId;

		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<LoginRewardGet>(this);
			btnClose.gameObject.SetActive(true);
			btnNext.gameObject.SetActive(false);
			btnSubmit.gameObject.SetActive(false);
			imgReserveReward.SetActive(false);
			// Next skips the prime reward and goes straight to event rewards, then
			// consecutive-login entries, matching the order BeforeOpen uses after the prime view.
			ObservableExtensions.Subscribe<Unit>(UnityUIComponentExtensions.OnClickAsObservable(btnNext), (Action<Unit>)delegate
			{
				OnOpen.Invoke();
				tweener.RePlayCustom(PlayDirection.Forward);
				if (!m_RewardLoginIdList.IsNullOrEmpty())
				{
					UpdateRewardView1_EventLoginBonus();
				}
				else if (!m_RewardLoginStraightList.IsNullOrEmpty())
				{
					UpdateRewardView2_LoginBonus();
				}
			});
			ObservableExtensions.Subscribe<Unit>(UnityUIComponentExtensions.OnClickAsObservable(btnSubmit), (Action<Unit>)delegate
			{
				OnClickReserveButton();
			});
			base.gameObject.SetActive(false);
		}

		protected override void BeforeOpen(ResGetHighlight resLogin)
		{
			// The view methods read these tables and text groups directly through singletons, so
			// nothing is drawn until every load has finished.
			ObservableExtensions.Subscribe<Unit>(Observable.WhenAll(Main.CacheData.ObservableMasterData.Load<AcMasterDataReward>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataRewardLogin>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataRewardLoginStraight>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataChip>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataTicket>(), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT)), (Action<Unit>)delegate
			{
				btnClose.gameObject.SetActive(true);
				btnNext.gameObject.SetActive(false);
				btnSubmit.gameObject.SetActive(false);
				imgReserveReward.SetActive(false);
				// This assigns the response's own list, not a copy, so later Pop calls work on the
				// response object too.
				m_RewardLoginIdList = resLogin.rewardLoginIdList;
				// Today's entries are copied into a new list and then removed from the response,
				// so opening the window again with the same response does not show them twice.
				m_RewardLoginStraightList = resLogin.rewardLoginStraightList.Where((RewardLoginStraight i) => i.isToday).ToList();
				resLogin.rewardLoginStraightList.RemoveAll((RewardLoginStraight i) => i.isToday);
				// The prime reward id is reset to 0 after it is shown, so it appears once per
				// response.
				if (resLogin.loginRewardId != 0)
				{
					UpdateRewardView0_PrimeLoginBonus(resLogin.loginRewardId);
					resLogin.loginRewardId = 0;
				}
				else if (!m_RewardLoginIdList.IsNullOrEmpty())
				{
					UpdateRewardView1_EventLoginBonus();
				}
				else if (!m_RewardLoginStraightList.IsNullOrEmpty())
				{
					UpdateRewardView2_LoginBonus();
				}
			});
		}

		/// <summary>
		/// Shows the prime login reward's description and icon with the title and divider line
		/// hidden.
		/// </summary>
		private void UpdateRewardView0_PrimeLoginBonus(int primeLoginRewardId)
		{
			btnClose.gameObject.SetActive(true);
			btnNext.gameObject.SetActive(false);
			btnSubmit.gameObject.SetActive(false);
			imgReserveReward.SetActive(false);
			AcMasterDataRewardRecord recordById = Singleton<AcMasterDataReward>.Instance.GetRecordById(primeLoginRewardId);
			txtTitle.text = recordById.Name();
			txtReward.text = recordById.Info();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgReward.sprite = obj;
			});
			txtLine.SetActive(false);
			txtTitle.gameObject.SetActive(false);
			// Example: with one event id left and no consecutive-login entries, flag is true, so
			// Next is shown and close is hidden.
			bool flag = !m_RewardLoginIdList.IsNullOrEmpty() || !m_RewardLoginStraightList.IsNullOrEmpty();
			btnNext.gameObject.SetActive(flag);
			btnClose.gameObject.SetActive(!flag);
		}

		/// <summary>
		/// Resolves the next event id through the login reward table to a reward record and shows
		/// its name, description and icon with the title and line visible.
		/// </summary>
		private void UpdateRewardView1_EventLoginBonus()
		{
			btnClose.gameObject.SetActive(true);
			btnNext.gameObject.SetActive(false);
			btnSubmit.gameObject.SetActive(false);
			imgReserveReward.SetActive(false);
			int id = m_RewardLoginIdList.Pop();
			AcMasterDataRewardLoginRecord recordById = Singleton<AcMasterDataRewardLogin>.Instance.GetRecordById(id);
			AcMasterDataRewardRecord recordById2 = Singleton<AcMasterDataReward>.Instance.GetRecordById(recordById.reward_id);
			txtTitle.text = recordById2.Name();
			txtReward.text = recordById2.Info();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById2.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgReward.sprite = obj;
			});
			txtLine.SetActive(true);
			txtTitle.gameObject.SetActive(true);
			bool flag = !m_RewardLoginIdList.IsNullOrEmpty() || !m_RewardLoginStraightList.IsNullOrEmpty();
			btnNext.gameObject.SetActive(flag);
			btnClose.gameObject.SetActive(!flag);
		}

		/// <summary>
		/// Shows today's next consecutive-login entry with its reserved reward, plus three choices
		/// from the record named by reservation_id. Close is hidden, so the player leaves this view
		/// only through submit.
		/// </summary>
		private void UpdateRewardView2_LoginBonus()
		{
			btnClose.gameObject.SetActive(true);
			btnNext.gameObject.SetActive(false);
			btnSubmit.gameObject.SetActive(false);
			// The choice is reset to the first option for each new entry.
			tglSelect0.isOn = true;
			tglSelect1.isOn = false;
			tglSelect2.isOn = false;
			RewardLoginStraight rewardLoginStraight = m_RewardLoginStraightList.Pop();
			AcMasterDataRewardLoginStraightRecord recordById = Singleton<AcMasterDataRewardLoginStraight>.Instance.GetRecordById(rewardLoginStraight.rewardLoginStraightId);
			AcMasterDataRewardRecord recordById2 = Singleton<AcMasterDataReward>.Instance.GetRecordById(rewardLoginStraight.reserveRewardId);
			m_ReservationId = recordById.reservation_id;
			txtTitle.text = recordById2.Name();
			txtReward.text = recordById2.Info();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById2.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgReward.sprite = obj;
			});
			// The choices come from the record at reservation_id, not from the entry's own record,
			// and that same id is kept in m_ReservationId for the request.
			AcMasterDataRewardLoginStraightRecord recordById3 = Singleton<AcMasterDataRewardLoginStraight>.Instance.GetRecordById(recordById.reservation_id);
			AcMasterDataRewardRecord recordById4 = Singleton<AcMasterDataReward>.Instance.GetRecordById(recordById3.reward_id00);
			txtSelect0.text = recordById4.Value();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById4.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgSelect0.sprite = obj;
			});
			AcMasterDataRewardRecord recordById5 = Singleton<AcMasterDataReward>.Instance.GetRecordById(recordById3.reward_id01);
			txtSelect1.text = recordById5.Value();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById5.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgSelect1.sprite = obj;
			});
			AcMasterDataRewardRecord recordById6 = Singleton<AcMasterDataReward>.Instance.GetRecordById(recordById3.reward_id02);
			txtSelect2.text = recordById6.Value();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById6.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgSelect2.sprite = obj;
			});
			// Non-prime players see the lock image over the choices.
			bool flag = Main.CacheData.ObservableUserData.User.IsPrime();
			imgLock.gameObject.SetActive(!flag);
			txtLine.SetActive(false);
			txtTitle.gameObject.SetActive(false);
			imgReserveReward.SetActive(true);
			btnSubmit.gameObject.SetActive(true);
			btnClose.gameObject.SetActive(false);
		}

		/// <summary>
		/// Maps the selected toggle to index 0, 1 or 2 and its reward id from the stored
		/// reservation record, then sends the reservation request.
		/// </summary>
		private void OnClickReserveButton()
		{
			AcMasterDataRewardLoginStraightRecord recordById = Singleton<AcMasterDataRewardLoginStraight>.Instance.GetRecordById(m_ReservationId);
			// If no toggle is on, the request is sent with index -1 and the reward id stays 0.
			int num = -1;
			int rewardId = 0;
			if (tglSelect0.isOn)
			{
				num = 0;
				rewardId = recordById.reward_id00;
			}
			else if (tglSelect1.isOn)
			{
				num = 1;
				rewardId = recordById.reward_id01;
			}
			else if (tglSelect2.isOn)
			{
				num = 2;
				rewardId = recordById.reward_id02;
			}
			ReqReserveLoginReward reqReserveLoginReward = new ReqReserveLoginReward();
			reqReserveLoginReward.rewardLoginStraightId = m_ReservationId;
			reqReserveLoginReward.rewardIndex = num;
			// On success, each returned entry overwrites the matching cached highlight entry,
			// found by id, and ids with no match are skipped. The error handler is empty, so on
			// failure the window stays as it is.
			ObservableExtensions.Subscribe<ResReserveLoginReward>(ObservableSocket.Request(reqReserveLoginReward), delegate(ResReserveLoginReward res)
			{
				res.rewardLoginStraightList.ForEach(delegate(RewardLoginStraight update)
				{
					foreach (RewardLoginStraight rewardLoginStraight in Main.CacheData.ObservableUserData.Highlight.rewardLoginStraightList)
					{
						if (rewardLoginStraight.rewardLoginStraightId == update.rewardLoginStraightId)
						{
							rewardLoginStraight.count = update.count;
							rewardLoginStraight.isToday = update.isToday;
							rewardLoginStraight.lastDate = update.lastDate;
							rewardLoginStraight.reserveDate = update.reserveDate;
							rewardLoginStraight.reserveRewardId = update.reserveRewardId;
							break;
						}
					}
				});
				// While entries for today remain, the next choice screen is shown; otherwise the
				// callback receives the reward id from this last choice and the window closes.
				bool flag = !m_RewardLoginStraightList.IsNullOrEmpty();
				if (flag)
				{
					UpdateRewardView2_LoginBonus();
				}
				else
				{
					DoSubmitDelegate(rewardId);
					Close();
				}
			}, delegate(Exception e)
			{
			});
		}
	}
}
