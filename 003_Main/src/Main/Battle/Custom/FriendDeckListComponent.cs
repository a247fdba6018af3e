/*
 * Shows one friend deck slot in a fixed list. While the item is waiting, only the waiting marker
 * is shown. Once the slot is filled, it shows the user's name, level and rank icon and the hero's
 * images, and the select and change markers follow the item's flags. Each sprite loads
 * asynchronously and is assigned to its image when the load emits.
 */
using common.battleInfo;
using Main.Common;
using MiniJSONx;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Custom
{
	public class FriendDeckListComponent : FixedListPanelComponent<FriendDeckListItem>
	{
		[SerializeField] private Text txtUserName;
		[SerializeField] private Text txtUserLevel;
		[SerializeField] private Image imgUserRank;
		[SerializeField] private Image imgHero;
		[SerializeField] private Image imgHeroType;
		[SerializeField] private GameObject imgWaiting;
		[SerializeField] private GameObject imgSelect;
		[SerializeField] private GameObject imgChange;

		public override void SetData(FriendDeckListItem item)
		{
			Item = item;
			imgWaiting.SetActive(item.waiting);
			// Hides the select marker's parent object while waiting, so every widget under that
			// parent is hidden with it.
			imgSelect.transform.parent.gameObject.SetActive(!item.waiting);
			if (false == item.waiting)
			{
				txtUserName.text = item.frendDeck.user.Name();
				txtUserLevel.text = StringBufferTemporary.Sbt.ToString(item.frendDeck.user.Level());
				item.frendDeck.user.battleRank.RankPath().LoadAssetAsObservable<Sprite>(true).Subscribe(obj => imgUserRank.sprite = obj);

				var hero = AcMasterDataHero.GetById(item.frendDeck.heroInfo.heroId);
				hero.UiManMenu().LoadAssetAsObservable<Sprite>(true).Subscribe(obj => imgHero.sprite = obj);
				hero.UiIcon().LoadAssetAsObservable<Sprite>(true).Subscribe(obj => imgHeroType.sprite = obj);
				imgSelect.SetActive(item.isSelect);
				imgChange.SetActive(item.isChange);
			}
		}
	}
}
