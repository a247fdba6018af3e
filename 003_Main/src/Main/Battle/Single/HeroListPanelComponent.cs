/*
 * Fills one hero tile with the hero and type images, a progress bar of finished challenges, and a
 * lock when the player does not own the hero. Pressing the tile writes the hero's id into the
 * shared args, where the challenge and battle screens read it as SingleHeroId.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using ExSpan = ExtensionSpan;
using SliderEx = ES2.SliderEx;

namespace Main.Battle.Single
{
	//SV_HeroListのデータ
	[System.Serializable]
	public class HeroListPanelItem
	{
		public AcMasterDataHeroRecord record;
		public bool interactable;
	}
	public class HeroListPanelComponent : CustomListViewItem<HeroListPanelItem>
	{
		[SerializeField]
		Button selectButton;
		[SerializeField]
		Image imgHero;
		[SerializeField]
		Image imgTypeIcon;
		[SerializeField]
		Image imgProgress;
		[SerializeField]
		Text txtProgress;
		[SerializeField]
		GameObject imgLock;
		[SerializeField]
		GameObject imgClear;

		protected override void Start()
		{
			base.Start();

			// コールバックの登録
			selectButton.OnClickAsObservable()
				.Subscribe(x =>
				{
					// Argsに保存
					MainControl.Instance.Args().SingleHeroId = Item.record.id;
				});
		}

		//データセット
		// コマをセットする.
		override public void SetData(HeroListPanelItem item)
		{
			this.Item = item;

			string fileName = Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(item.record.id);

			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(fileName, true)
				.Subscribe(
					obj =>
					{
						imgHero.sprite = obj;
					});

			fileName = Singleton<AcMasterDataHero>.Instance.GetTypeFileByHeroType(item.record.id);
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(fileName, true)
				.Subscribe(
					obj =>
					{
						imgTypeIcon.sprite = obj;
					});

			selectButton.interactable = item.interactable;

			// プログレスバーのデータローディング
			int clearCount = 0;
			structure.SingleBoard board = CacheData.ObservableUserData.SingleBoard.Get(item.record.id);
			if (board == null)
			{
				clearCount = 0;
			}
			else
			{
				board.challengeList.ForEach(
					x =>
					{
						// Relies on the order of the State enum: every state at or above ANALYZE
						// counts.
						if (x.state >= structure.SingleChallenge.State.ANALYZE)
						{
							clearCount++;
						}
					});
			}

			// プログレスバーのセット
			txtProgress.text = StringBufferTemporary.Sbt.ToString(clearCount);
			// Progress is measured against 16 challenges, so 4 counted gives a fill of 0.25.
			imgProgress.fillAmount = ((float)clearCount / 16);

			structure.HeroInfo heroInfo = CacheData.ObservableUserData.Hero.Get(item.record.id);
			// This replaces the interactable value set earlier from the item, so the button
			// depends only on whether the player owns the hero.
			selectButton.interactable = heroInfo != null;
			imgLock.SetActive(heroInfo == null);
			imgClear.SetActive(false);
		}
	}
}
