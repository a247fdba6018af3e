/*
 * Holds a fixed list of friend deck slots. InitData fills the list with count empty waiting slots.
 * SetFriendDeck then fills the first slot that is still waiting and redraws only that component.
 * InitData has to run first, because SetFriendDeck only walks the existing components and does
 * nothing when none of them is waiting.
 */
using Main.Common;
using structure;
using System.Collections.Generic;

namespace Main.Battle.Custom
{
	internal class FriendDeckListPanel : FixedListPanel<FriendDeckListComponent, FriendDeckListItem>
	{
		public void SetData(List<FriendDeckListItem> items)
		{
			// Replaces the whole list instead of appending to it.
			DataSource.Clear();
			DataSource.AddRange(items);
			UpdateItems();
		}

		protected override void SetData(FriendDeckListComponent component, FriendDeckListItem item)
		{
			component.SetData(item);
		}

		public void InitData(int count)
		{
			var items = new List<FriendDeckListItem>();
			for (int i = 0; i < count; i++)
			{
				var item = new FriendDeckListItem();
				// An empty deck info is created here so SetFriendDeck can assign its fields
				// directly.
				item.frendDeck = new FriendDeckInfo();
				item.waiting = true;
				item.isSelect = false;
				item.isChange = false;
				items.Add(item);
			}
			SetData(items);
		}

		public void SetFriendDeck(User user, HeroInfo hero, BattleDeckInfo deck, bool reqChanging, bool resChanging)
		{
			foreach (var component in components)
			{
				if (component.Item.waiting)
				{
					component.Item.frendDeck.user = user;
					component.Item.frendDeck.heroInfo = hero;
					component.Item.frendDeck.deckInfo = deck;
					component.Item.waiting = false;
					component.Item.isSelect = reqChanging;
					component.Item.isChange = resChanging;
					component.UpdateData();
					// Stops after the first waiting slot, so each call fills at most one slot;
					// with three waiting slots, three calls fill them in component order.
					return;
				}
			}
		}
	}
}
