/*
 * Shows rewards one at a time, with a Next button until the last one and then the Close button.
 * BeforeOpen waits for the master data and text. It then either pops single reward ids from the
 * item's list or, when grouping is on and a template text exists, groups equal ids and shows one
 * entry per id with a total. Close always submits true.
 */
using Main.Common;
using Main.Common.OptionMenu;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uTools;

namespace Main.Windows
{
	/*
	 * ウィンドウ「SimpleRewardGet」
	 */
	public class SimpleRewardGet : BaseWindowCallback<SimpleRewardGet.Item, bool>
	{
		/// <summary>
		/// rewardIdList is a reference, so popping in this window empties the caller's list.
		/// </summary>
		public struct Item
		{
			public bool groupBy;
			public List<int> rewardIdList;

			public static Item Create(List<int> rewardIdList, bool groupBy = false)
			{
				return new Item() {
					rewardIdList = rewardIdList,
					groupBy = groupBy
				};
			}
		}
		[SerializeField]
		private Text txtRewardName;
		[SerializeField]
		private Image imgReward;
		[SerializeField]
		private Text txtRewardInfo;
		[SerializeField]
		private Button btnNext;
		[SerializeField]
		private uTweener tweener;

		/// <summary>
		/// The groups left to show, built once in BeforeOpen and popped on each step.
		/// </summary>
		List<IGrouping<int,int>> groupbys;
		
		/// <summary>
		/// Placeholders in the grouped info template text.
		/// </summary>
		static string KEY_INFO = "$info";
		static string KEY_COUNT = "$count";
		static string KEY_TOTAL = "$total";

		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add(this);

			btnNext.OnClickAsObservable().Subscribe(_ =>
			{
				// OnOpen is invoked again and the tween replayed, so each reward animates in like
				// a fresh opening.
				OnOpen.Invoke();
				tweener.RePlayCustom(uTools.PlayDirection.Forward);
				if( item.groupBy )
				{
					if (groupbys != null && groupbys.Count != 0)
					{
						UpdateGroupByView();
					}
				}
				else
				{
					if (item.rewardIdList != null && item.rewardIdList.Count != 0)
					{
						UpdateView();
					}
				}
				
			});

			gameObject.SetActive(false);
		}

		public override void Close()
		{
			DoSubmitDelegate( true );
			base.Close();
		}
		
		protected override void BeforeOpen(Item item)
		{
			// The icon stays hidden until its sprite loads.
			imgReward.enabled = false;

			// マスタデータを読み込んでから
			Observable.WhenAll(
				CacheData.ObservableMasterData.Load<AcMasterDataReward>(),
				CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
				CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
				CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(),
				CacheData.ObservableMasterData.Load<AcMasterDataChip>(),
				CacheData.ObservableMasterData.Load<AcMasterDataTicket>(),
				CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
				CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
				CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.REWARD),
				CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT),
				CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
				)
			.Subscribe(_ =>
			{
				// グルーピングするかどうかの判定をする
				string text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 56807194);
				// Grouping is forced off when the template text is missing, because
				// UpdateGroupByView needs it.
				if(string.IsNullOrEmpty(text))
				{
					this.item.groupBy = false;
				}

				if( this.item.groupBy )
				{
					// 同じ報酬をまとめる
					groupbys = this.item.rewardIdList.GroupBy(id => id).ToList();
					UpdateGroupByView();
				}
				else
				{
					UpdateView();
				}

			});
		}

		private void UpdateView()
		{
			int rewardId = item.rewardIdList.Pop();

			var record = Singleton<AcMasterDataReward>.Instance.GetRecordById(rewardId);

			txtRewardName.text = record.Name();
			txtRewardInfo.text = record.Info();
			
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(record.Icon(),true).Subscribe(
				obj =>
				{
					imgReward.sprite = obj;
					imgReward.enabled= true;
				}
				);

			// The flag is true while rewards remain. Example: with three ids, the first two views
			// show Next and the third shows Close.
			bool flagAllDone = item.rewardIdList.Count > 0;
			btnNext.gameObject.SetActive( flagAllDone );
			btnClose.gameObject.SetActive(!flagAllDone);
		}

		private void UpdateGroupByView()
		{
			var grouped = groupbys.Pop();
			var record = Singleton<AcMasterDataReward>.Instance.GetRecordById(grouped.Key);

			// Number of identical ids in this group.
			var count = grouped.ToList().Count;
			var num = record.Num();
			var numInt = record.NumInt();
			// Example: NumInt 100 and three identical ids give a total of 300.
			var total = numInt * count;

			string infoText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 56807194);

			txtRewardName.text = record.Name();
			
			// $count takes the record's Num string, not the group count; the count only enters
			// $total.
			txtRewardInfo.text = infoText.Replace(KEY_INFO, record.Info())
				.Replace(KEY_COUNT, num)
				.Replace(KEY_TOTAL, total.ToString());
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(record.Icon(),true).Subscribe(
				obj =>
				{
					imgReward.sprite = obj;
					imgReward.enabled= true;
				}
				);

			bool flagAllDone = groupbys.Count > 0;
			btnNext.gameObject.SetActive( flagAllDone );
			btnClose.gameObject.SetActive(!flagAllDone);
		}
	}
}
