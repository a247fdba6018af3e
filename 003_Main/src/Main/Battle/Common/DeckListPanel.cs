/*
 * Builds one list item for each deck slot the account has, pairing each cached deck with the hero
 * chosen for the current battle mode; each item is shown by a DeckListPanelComponent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Main.Common;

namespace Main.Battle.Common
{
	internal class DeckListPanel : CustomListView<DeckListPanelComponent, DeckListPanelItem>
	{
		public void SetData()
		{
			DataSource.BeginUpdate();
			DataSource.Clear();
			// The slot count comes from account master data and decks are read by index 0 to
			// slot-1, so the cached deck list must hold at least that many entries.
			var slot = Singleton<AcMasterDataAccount>.Instance.DeckSlot(Main.CacheData.ObservableUserData.User);
			for(int i = 0; i< slot; i++)
			{
				var deck = Main.CacheData.ObservableUserData.Deck.List()[i];

				var item = new DeckListPanelItem();
				// Single mode uses its own hero ID; every other mode uses HeroId.
				if(Singleton<MainControl>.Instance.Args().BattleViewMode == BattleViewMode.SINGLE)
				{
					item.heroId = Singleton<MainControl>.Instance.Args().SingleHeroId;
				}
				else
				{
				item.heroId = Singleton<MainControl>.Instance.Args().HeroId;
				}
				item.deckInfo = deck;
				item.interactable = true;

				DataSource.Add(item);
			}

			DataSource.EndUpdate();
		}

		protected override void SetData (DeckListPanelComponent component, DeckListPanelItem item)
		{
			component.SetData (item);
		}

	}
}
