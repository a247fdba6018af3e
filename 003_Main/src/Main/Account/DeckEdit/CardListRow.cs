/*
 * Holds one horizontal row of card cells. SetData swaps in the row's items and redraws them.
 * UpdateSelection marks only items matching the given id, and 0 clears every mark.
 */
namespace Main.Account.DeckEdit
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using UniRx;
	using Main.Common;

	public class CardListRow : FixedListPanel<CardListCell, CardListCellItem>
	{
		[SerializeField] CardRow m_CardRow;

		public void SetData(List<CardListCellItem> items)
		{
			DataSource = items;
			UpdateItems();
		}

		protected override void SetData(CardListCell component, CardListCellItem item)
		{
			component.SetData(item);
		}

		public void UpdateSelection(int cardId = 0)
		{
			DataSource.ForEach(x => {
				x.isSelected = (x.cardId == cardId);
			});
			UpdateItems();
		}
	}
}
