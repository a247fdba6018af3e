/*
 * Draws one day's slot in the serial login reward list: the 1-based day number, the reward amount,
 * an icon loaded in the background, and one of three status markers chosen by comparing the day's
 * index with the current reward index.
 */
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
	public class LoginRewardSerial_Component : FixedListPanelComponent<LoginRewardSerialItem>
	{
		[SerializeField]
		private Text txtIndex;
		[SerializeField]
		private Image imgReward;
		[SerializeField]
		private Text txtReward;
		[SerializeField]
		private GameObject imgRecieved;
		[SerializeField]
		private GameObject imgRecieve;
		[SerializeField]
		private GameObject imgNotRecieve;
		[SerializeField]
		private GameObject imgAnimation;
		[SerializeField]
		private Color[] colBg;

		protected override void Start()
		{
			base.Start();
		}

		public override void SetData(LoginRewardSerialItem item)
		{
			// Every marker is hidden first so that only the one picked by the branches below stays
			// on, even when SetData runs again on the same component.
			imgRecieved.gameObject.SetActive(false);
			imgRecieve.gameObject.SetActive(false);
			imgNotRecieve.gameObject.SetActive(false);
			imgAnimation.gameObject.SetActive(false);
			base.Item = item;
			txtIndex.text = (item.index + 1).ToString();
			AcMasterDataRewardRecord recordById = Singleton<AcMasterDataReward>.Instance.GetRecordById(item.rewardId);
			txtReward.text = recordById.Num();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgReward.sprite = obj;
			});
			// Example: with currentIndex 2, days 0 and 1 show as received, day 2 gets colBg[1]
			// plus the animation, and days 3 to 6 show as not received; colBg needs at least two
			// entries.
			if (item.index < item.currentIndex)
			{
				GetComponent<Image>().color = colBg[0];
				imgRecieved.gameObject.SetActive(true);
			}
			else if (item.index == item.currentIndex)
			{
				GetComponent<Image>().color = colBg[1];
				imgRecieve.gameObject.SetActive(true);
				imgAnimation.gameObject.SetActive(true);
			}
			else
			{
				GetComponent<Image>().color = colBg[0];
				imgNotRecieve.gameObject.SetActive(true);
			}
		}
	}
}
