/*
 * Shows the rewards earned for each level reached, one level per view, with a normal reward and a
 * prime reward side by side. BeforeOpen waits for master data, picks the base or lock image from
 * the player's prime status, and shows the first level. Next shows the following level while any
 * remain. On the last level, non-prime players also get a shop button and a recommendation text.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
	public class LvUpRewardGet : BaseWindow<List<int>>
	{
		[SerializeField]
		private Text txtLevel;
		[SerializeField]
		private Image imgRewardNomal;
		[SerializeField]
		private Text txtRewardNomal;
		[SerializeField]
		private Image imgRewardPrime;
		[SerializeField]
		private Text txtRewardPrime;
		[SerializeField]
		private GameObject imgBase;
		[SerializeField]
		private GameObject imgLock;
		[SerializeField]
		private Button btnNext;
		[SerializeField]
		private Button btnPrime;
		[SerializeField]
		private GameObject txtReccomentPrime;

		protected override void Start()
		{
			base.Start();
			ObservableExtensions.Subscribe<Unit>(UnityUIComponentExtensions.OnClickAsObservable(btnPrime), (Action<Unit>)delegate
			{
				Singleton<MainControl>.Instance.ViewShop.Show();
			});
			ObservableExtensions.Subscribe<Unit>(UnityUIComponentExtensions.OnClickAsObservable(btnNext), (Action<Unit>)delegate
			{
				OnOpen.Invoke();
				// item holds the levels still to show, and UpdateView takes one per call, so this
				// guard keeps it from popping an empty list.
				if (item != null && item.Count != 0)
				{
					UpdateView();
				}
			});
			Singleton<WindowsManager>.Instance.Add<LvUpRewardGet>(this);
			base.gameObject.SetActive(false);
		}

		protected override void BeforeOpen(List<int> levels)
		{
			ObservableExtensions.Subscribe<Unit>(Observable.WhenAll(Main.CacheData.ObservableMasterData.Load<AcMasterDataReward>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataAccount>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataChip>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataTicket>(), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)), (Action<Unit>)delegate
			{
				bool flag = Main.CacheData.ObservableUserData.User.IsPrime();
				imgBase.gameObject.SetActive(flag);
				imgLock.SetActive(!flag);
				UpdateView();
			});
		}

		private void UpdateView()
		{
			// The popped value serves both as the account table id and as the level number
			// displayed.
			int id = item.Pop();
			AcMasterDataAccountRecord recordById = Singleton<AcMasterDataAccount>.Instance.GetRecordById(id);
			AcMasterDataRewardRecord recordById2 = Singleton<AcMasterDataReward>.Instance.GetRecordById(recordById.reward_id_normal);
			AcMasterDataRewardRecord recordById3 = Singleton<AcMasterDataReward>.Instance.GetRecordById(recordById.reward_id_prime);
			txtLevel.text = StringBufferTemporary.Sbt.ToString(id);
			txtRewardNomal.text = recordById2.Value();
			// A reward with empty text hides its whole panel, so a level may show only one of the
			// two rewards.
			txtRewardNomal.transform.parent.gameObject.SetActive(txtRewardNomal.text.Length != 0);
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById2.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgRewardNomal.sprite = obj;
			});
			txtRewardPrime.text = recordById3.Value();
			txtRewardPrime.transform.parent.gameObject.SetActive(txtRewardPrime.text.Length != 0);
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(recordById3.Icon()).Subscribe(delegate(Sprite obj)
			{
				imgRewardPrime.sprite = obj;
			});
			// Example: levels [5, 6] show one level, leave one, and show Next; the second view
			// leaves none and switches to close.
			bool flag = item.Count > 0;
			btnNext.gameObject.SetActive(flag);
			btnClose.gameObject.SetActive(!flag);
			// The shop button appears only on the final view and only for non-prime players, and
			// the recommendation text follows its visibility.
			btnPrime.gameObject.SetActive(!flag && !Main.CacheData.ObservableUserData.User.IsPrime());
			txtReccomentPrime.SetActive(btnPrime.gameObject.activeSelf);
		}
	}
}
