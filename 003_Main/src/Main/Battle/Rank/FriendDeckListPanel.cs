/*
 * Keeps a fixed list of friend-deck slots, each either waiting or filled with a user, hero and
 * deck. InitData builds the given number of empty waiting slots and passes them to SetData, which
 * replaces the data source and refreshes the components. SetFriendDeck fills the first waiting
 * component, and UnsetFriendDeck empties the one holding a given user id. Both edit the
 * component's item in place and redraw it through UpdateData, so they rely on SetData having given
 * the components their items.
 */
using System.Collections.Generic;
using Main.Common;
using structure;

namespace Main.Battle.Rank
{
    class FriendDeckListPanel : FixedListPanel<FriendDeckListComponent, FriendDeckListItem>
    {
        public void SetData(List<FriendDeckListItem> items)
        {
            // Clearing before AddRange makes the list hold only the new items.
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
            List<FriendDeckListItem> items = new List<FriendDeckListItem>();
            for (int i = 0; i < count; ++ i)
            {
                FriendDeckListItem item = new FriendDeckListItem();
                item.frendDeck = new FriendDeckInfo();
                item.waiting = true;
                items.Add(item);
            }
            SetData(items);
        }

        /// <summary>
        /// Only the first waiting slot is filled; when no slot is waiting the call changes nothing
        /// and this friend is not shown.
        /// </summary>
        public void SetFriendDeck(User user, HeroInfo hero, BattleDeckInfo deck)
        {
            foreach (FriendDeckListComponent component in components)
            {
                if (component.Item.waiting)
                {
                    component.Item.frendDeck.user = user;
                    component.Item.frendDeck.heroInfo = hero;
                    component.Item.frendDeck.deckInfo = deck;
                    component.Item.waiting = false;
                    component.UpdateData();
                    break;
                }
            }
        }

        /// <summary>
        /// Only slots with a user set are compared, and only the first match is reset to a waiting
        /// slot.
        /// </summary>
        public void UnsetFriendDeck(int userId)
        {
            foreach (FriendDeckListComponent component in components)
            {
                if (component.Item.frendDeck.user != null && component.Item.frendDeck.user.userId == userId)
                {
                    component.Item.frendDeck.user = null;
                    component.Item.frendDeck.heroInfo = null;
                    component.Item.frendDeck.deckInfo = null;
                    component.Item.waiting = true;
                    component.UpdateData();
                    break;
                }
            }
        }
    }
}
