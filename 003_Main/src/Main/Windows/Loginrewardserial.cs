/*
 * Pages through a list of serial login reward campaigns, one per page. After master data and text
 * load, BeforeOpen resets to the first page and UpdateView draws the banner, the campaign period,
 * seven day slots and the final reward text. The Next handler and UpdateView share currentPage and
 * items: Next increments the page and redraws. Next is offered only while a later page exists.
 */
using Network.WebSocket;
using System;
using System.Collections.Generic;
using uTools;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
	public class LoginRewardSerial : BaseWindow<List<message.ResGetHighlight.RewardLoginSerial>>
	{
		[SerializeField]
		private RawImage imgBanner;
		[SerializeField]
		private Text txtPeriod;
		[SerializeField]
		private Text txtLastReward;
		[SerializeField]
		private LoginRewardSerial_List componentList;
		[SerializeField]
		private Button btnNext;
		[SerializeField]
		private uTweener tweener;

		/// <summary>
		/// Campaign entries from the server, one per page; set in BeforeOpen once master data has
		/// loaded.
		/// </summary>
		private List<message.ResGetHighlight.RewardLoginSerial> items;

		/// <summary>
		/// Zero-based index into items of the page on screen.
		/// </summary>
		private int currentPage;

		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<LoginRewardSerial>(this);
			btnClose.gameObject.SetActive(true);
			btnNext.gameObject.SetActive(false);
			ObservableExtensions.Subscribe<Unit>(UnityUIComponentExtensions.OnClickAsObservable(btnNext), (Action<Unit>)delegate
			{
				tweeners.ForEach(delegate(uTweener t)
				{
					t.RePlayCustom(PlayDirection.Forward);
				});
				OnOpen.Invoke();
				currentPage++;
				UpdateView();
			});
			base.gameObject.SetActive(false);
		}

		protected override void BeforeOpen(List<message.ResGetHighlight.RewardLoginSerial> items)
		{
			ObservableExtensions.Subscribe<Unit>(Observable.WhenAll(Main.CacheData.ObservableMasterData.Load<AcMasterDataReward>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataChip>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataTicket>(), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.REWARD), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT), Main.CacheData.ObservableMasterData.Load<AcMasterDataRewardSerial>()), (Action<Unit>)delegate
			{
				currentPage = 0;
				this.items = items;
				UpdateView();
			});
		}

		private void UpdateView()
		{
			btnClose.gameObject.SetActive(true);
			btnNext.gameObject.SetActive(false);
			// Past the last page, or when the id has no record, the method returns after showing
			// close and hiding Next, leaving the earlier content in place.
			if (currentPage >= items.Count)
			{
				return;
			}
			message.ResGetHighlight.RewardLoginSerial item = items[currentPage];
			AcMasterDataRewardSerialRecord recordById = Singleton<AcMasterDataRewardSerial>.Instance.GetRecordById(item.id);
			if (recordById == null)
			{
				return;
			}
			// The banner downloads in the background; the error handler is empty, so a failed
			// download leaves the previous banner showing.
			ObservableWWW.GetWWW(MainUtility.ReplaceWebViewURL(TEXT_GROUP_INDEX.REWARD, recordById.banner), (Dictionary<string, string>)null, (UniRx.IProgress<float>)null).Subscribe(delegate(WWW w)
			{
				imgBanner.texture = w.textureNonReadable;
				imgBanner.GetComponent<RawImage>().SetNativeSize();
				imgBanner.enabled = true;
			}, delegate(Exception e)
			{
			});
			string text;
			string text2;
			// Type 0 uses the record's fixed start and end times. Other types run for period days
			// from the player's first_date, so a first_date of day D with period 7 shows D to D+7.
			if (recordById.type == 0)
			{
				text = DateTimeExt.Format09(ServerDateTime.FromUnixTimeTicks(recordById.start));
				text2 = DateTimeExt.Format09(ServerDateTime.FromUnixTimeTicks(recordById.end));
			}
			else
			{
				DateTime dateTime = ServerDateTime.FromUnixTime((int)item.first_date);
				text = DateTimeExt.Format09(dateTime);
				DateTime dateTime2 = dateTime.AddDays(recordById.period);
				text2 = DateTimeExt.Format09(dateTime2);
			}
			txtPeriod.text = string.Format(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1191785049), text, text2);
			componentList.DataSource.Clear();
			// Builds exactly seven slots, mapping index i to the day i+1 reward field, and gives
			// each the same reward_index so each component can mark received, current and upcoming
			// days.
			for (int i = 0; i < 7; i++)
			{
				LoginRewardSerialItem loginRewardSerialItem = new LoginRewardSerialItem();
				loginRewardSerialItem.index = i;
				switch (i)
				{
				case 0:
					loginRewardSerialItem.rewardId = recordById.reward_id_day1;
					break;
				case 1:
					loginRewardSerialItem.rewardId = recordById.reward_id_day2;
					break;
				case 2:
					loginRewardSerialItem.rewardId = recordById.reward_id_day3;
					break;
				case 3:
					loginRewardSerialItem.rewardId = recordById.reward_id_day4;
					break;
				case 4:
					loginRewardSerialItem.rewardId = recordById.reward_id_day5;
					break;
				case 5:
					loginRewardSerialItem.rewardId = recordById.reward_id_day6;
					break;
				case 6:
					loginRewardSerialItem.rewardId = recordById.reward_id_day7;
					break;
				}
				loginRewardSerialItem.currentIndex = item.reward_index;
				componentList.DataSource.Add(loginRewardSerialItem);
			}
			componentList.UpdateItems();
			txtLastReward.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.REWARD, recordById.text);
			// Moves the last-reward text's grandparent to the end of its siblings so it draws
			// above the list.
			txtLastReward.transform.parent.parent.SetAsLastSibling();
			// Example: with 3 campaigns on page 1, 3 > 2 so Next is shown; on page 2, 3 > 3 is
			// false and close appears.
			bool flag = items.Count > currentPage + 1;
			btnClose.gameObject.SetActive(!flag);
			btnNext.gameObject.SetActive(flag);
		}
	}
}
