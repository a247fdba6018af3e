/*
 * List panel of DeckCard components; each SetData overload replaces the whole data source with the
 * given cards and then calls UpdateItems, and the protected override forwards each card to its
 * DeckCard.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Main.Common;

namespace Main.Battle.Common
{
	internal class DeckCardList : Main.Common.FixedListPanel<DeckCard, structure.CardInfo>
	{
		public void SetData(List<structure.CardInfo> cardInfoList)
		{
			DataSource.Clear();
            DataSource.AddRange(cardInfoList);

			UpdateItems();
		}
        /// <summary>
        /// Four-card variant; the argument order becomes the display order.
        /// </summary>
        public void SetData(structure.CardInfo card1, structure.CardInfo card2, structure.CardInfo card3, structure.CardInfo card4)
        {
            DataSource.Clear();
            DataSource.Add(card1);
            DataSource.Add(card2);
            DataSource.Add(card3);
            DataSource.Add(card4);
            UpdateItems();
        }
        protected override void SetData(DeckCard component, structure.CardInfo cardInfo)
		{
			component.SetData(cardInfo);
		}
	}
}
