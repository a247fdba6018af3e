/*
 * Shows one card of a deck as its image, a rarity star and a level gauge, and lists a deck's four
 * card slots through DeckCardList. IDs with no master record show a blank image with the star and
 * level hidden. Cards the user does not own fall back to a new CardInfo with exp 0 and count 1, so
 * the level lookup still works.
 */
using System;
using Main.CacheData;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Rank
{
	public class DeckCard : FixedListPanelComponent<int>
	{
		[SerializeField] private Image imgCard;
		[SerializeField] private Image imgStar;
		[SerializeField] private Text txtLevel;
		[SerializeField] private Image imgLevel;
		
		public override void SetData(int cardId)
		{
			Item = cardId;
			// Null for IDs with no master record. Such slots show the blank image and return
			// early, leaving the sprites to load asynchronously.
			AcMasterDataCardRecord card = AcMasterDataCard.Instance.GetRecordById(cardId);
			if (card == null)
			{
				string deckImagePath = AcMasterDataCard.Instance.GetFileById(0);		//ブランク画像パス
				deckImagePath.LoadAssetAsObservable<Sprite>()
					.Subscribe(obj => imgCard.sprite = obj);
				
				imgStar.gameObject.SetActive(false);
				txtLevel.gameObject.SetActive(false);
				imgLevel.fillAmount = 0;
				return;
			}

			structure.CardInfo c = ObservableUserData.Card.Get(cardId);
			if (c == null)
			{
				c = new structure.CardInfo();
				c.cardId = cardId;
				c.exp = 0;
				c.count = 1;
			}
			AcMasterDataCardExp.LevelData levelData =
				AcMasterDataCardExp.Instance.GetLevelInfoByExp(card.id, c.count, c.exp, c.limitBreak);

			card.DeckImage().LoadAssetAsObservable<Sprite>()
				.Subscribe(obj => imgCard.sprite = obj);
			
			//レアリティ
			card.ImageRarity().LoadAssetAsObservable<Sprite>()
				.Subscribe(obj => imgStar.sprite = obj);

			// Each number is right-aligned in width 2; for example, level 5 of 40 reads "Lv
			// 5/40".
			txtLevel.text = String.Format("Lv {0,2}/{1,2}", levelData.level, levelData.limitLevel);
			// Guards against a zero limit level. Otherwise, level 5 of 40 fills 0.125 of the
			// gauge.
			if (levelData.limitLevel != 0)
			{
				imgLevel.fillAmount = (float) levelData.level / (float) levelData.limitLevel;
			}
			else
			{
				imgLevel.fillAmount = 0;
			}
		}
	}
	
	class DeckCardList : FixedListPanel<DeckCard, int>
	{
		public void SetData(int deckIndex)
		{
			// deckIndex indexes the cached deck list directly, so it must be in range.
			structure.DeckInfo deck = ObservableUserData.Deck.List()[deckIndex];

			// Always rebuilds exactly four entries in card1 to card4 order, replacing the previous
			// deck's cards.
			DataSource.Clear();
			DataSource.Add(deck.card1);
			DataSource.Add(deck.card2);
			DataSource.Add(deck.card3);
			DataSource.Add(deck.card4);
			UpdateItems();
		}

		protected override void SetData(DeckCard component, int cardId)
		{
			component.SetData(cardId);
		}
	}
}
