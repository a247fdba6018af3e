/*
 * Shows each account-level record as a row in a scrollable list: RightPanel wraps each record in a
 * RightItem, and the list view passes each item to a RightComponent, which writes that row's
 * level, challenge, reward, slot and exp values to its UI. Reward icons load asynchronously. After
 * filling, the list scrolls to the row for the user's current level.
 */
using Main.CacheData;
using Main.Common;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Account.Account
{
	[Serializable]
	public class RightItem
	{
		public AcMasterDataAccountRecord account;
	}

	public class RightComponent : CustomListViewItem<RightItem>
	{
		[SerializeField]
		private Text txtLevel;

		[SerializeField]
		private Text txtChallenge;

		[SerializeField]
		private Text txtReward;

		[SerializeField]
		private Image imgReward;

		[SerializeField]
		private Text txtTimeRewardSlot;

		[SerializeField]
		private Text txtDeckSlot;

		[SerializeField]
		private Text txtCardExpUp;

		[SerializeField]
		private Text txtPrimeReward;

		[SerializeField]
		private Image imgPrimeReward;

		[SerializeField]
		private GameObject imgDone;

		protected override void Start()
		{
		}

		public override void SetData(RightItem item)
		{
			Item = item;
			txtLevel.text = StringBufferTemporary.Sbt.ToString(item.account.level, -1);
			txtChallenge.text = StringBufferTemporary.Sbt.ToString(item.account.panel, -1);
			AcMasterDataRewardRecord recordById = Singleton<AcMasterDataReward>.Instance.GetRecordById(item.account.reward_id_normal);
			// With no normal reward record, both reward texts are cleared and both icons hidden,
			// so the prime reward is shown only when a normal reward exists.
			if (recordById == null)
			{
				txtReward.text = string.Empty;
				imgReward.gameObject.SetActive(false);
				recordById = Singleton<AcMasterDataReward>.Instance.GetRecordById(item.account.reward_id_prime);
				txtPrimeReward.text = string.Empty;
				imgPrimeReward.gameObject.SetActive(false);
			}
			else
			{
				imgReward.gameObject.SetActive(true);
				imgPrimeReward.gameObject.SetActive(true);
				txtReward.text = recordById.Value();
				// The sprite is assigned in the callback, so the icon changes only when the load
				// emits.
				AcMasterDataUtility.RewardIconDetail(recordById).LoadAssetAsObservable<Sprite>(true).Subscribe(delegate(Sprite obj)
				{
					imgReward.sprite = obj;
				});
				recordById = Singleton<AcMasterDataReward>.Instance.GetRecordById(item.account.reward_id_prime);
				txtPrimeReward.text = recordById.Value();
				AcMasterDataUtility.RewardIconDetail(recordById).LoadAssetAsObservable<Sprite>(true).Subscribe(delegate(Sprite obj)
				{
					imgPrimeReward.sprite = obj;
				});
			}
			txtTimeRewardSlot.text = StringBufferTemporary.Sbt.ToString(item.account.tm_slot, -1);
			txtDeckSlot.text = StringBufferTemporary.Sbt.ToString(item.account.deck_slot, -1);
			// exp_ratio is a multiplier: 1.25 gives 25, formatted without decimals as "25 %UP".
			txtCardExpUp.text = string.Format("{0:f0} %UP", (item.account.exp_ratio - 1f) * 100f);
			// The done marker shows for every level the user has reached, e.g. levels 1 to 5 for a
			// level-5 user.
			imgDone.SetActive(item.account.level <= ObservableUserData.User.Level());
		}
	}

	public class RightPanel : CustomListView<RightComponent, RightItem>
	{
		public void SetData()
		{
			// BeginUpdate and EndUpdate bracket the clear and the refill as one update.
			DataSource.BeginUpdate();
			DataSource.Clear();
			foreach (AcMasterDataAccountRecord current in Singleton<AcMasterDataAccount>.Instance.GetRecordList())
			{
				RightItem item = new RightItem
				{
					account = current
				};
				DataSource.Add(item);
			}
			DataSource.EndUpdate();
			// The row index is the user's level minus one, so level 3 scrolls to index 2.
			float itemPosition = GetItemPosition(ObservableUserData.User.Level() - 1);
			SetScrollValue(itemPosition, true);
		}

		protected override void SetData(RightComponent component, RightItem item)
		{
			component.SetData(item);
		}
	}
}
