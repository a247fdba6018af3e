/*
 * Fills one friend slot in the arena room. When item.waiting is set it shows the waiting image;
 * otherwise it shows the user's name, prime badge, icon and rank, and the hero's name, portrait
 * and type icon.
 */
using System;
using Main.CacheData;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Rank
{
	[Serializable]
	public class FriendDeckListItem
	{
		/// <summary>
		/// Read only when waiting is false; holds the user and hero info of the slot's occupant.
		/// </summary>
		public structure.FriendDeckInfo frendDeck;
		public bool waiting;
	}
	
	public class FriendDeckListComponent : FixedListPanelComponent<FriendDeckListItem>
	{
		[SerializeField] private Text txtUserName;
		[SerializeField] private GameObject imgPrimeIcon;
		[SerializeField] private Image imgUserIcon;
		[SerializeField] private Image imgUserRank;
		[SerializeField] private Image imgHero;
		[SerializeField] private Text txtHeroName;
		[SerializeField] private Image imgHeroType;
		[SerializeField] private GameObject imgWaiting;
		
		public override void SetData(FriendDeckListItem item)
		{
			Item = item;

			// The waiting image and the hero-name group are toggled opposite each other, so
			// exactly one of them shows. The hero-name group is hidden as a whole through the
			// text's parent.
			imgWaiting.SetActive(item.waiting);
			txtHeroName.transform.parent.gameObject.SetActive(!item.waiting);

			if (!item.waiting)
			{
				txtUserName.text = item.frendDeck.user.Name();
				imgPrimeIcon.SetActive(item.frendDeck.user.IsPrime());

				// Each sprite is assigned when its asynchronous load delivers, not before SetData
				// returns.
				item.frendDeck.user.IconPath()
					.LoadAssetAsObservable<Sprite>()
					.Subscribe(obj => imgUserIcon.sprite = obj);
				item.frendDeck.user.battleRank.RankPath()
					.LoadAssetAsObservable<Sprite>()
					.Subscribe(obj => imgUserRank.sprite = obj);

				// Master record for the occupant's hero ID, supplying both the name and the two
				// hero images.
				AcMasterDataHeroRecord hero = AcMasterDataHero.GetById(item.frendDeck.heroInfo.heroId);
				
				txtHeroName.text = hero.Name;
				hero.UiManMenu().LoadAssetAsObservable<Sprite>()
					.Subscribe(obj => imgHero.sprite = obj);
				hero.UiIcon().LoadAssetAsObservable<Sprite>()
					.Subscribe(obj => imgHeroType.sprite = obj);
			}
		}
	}
	
}
