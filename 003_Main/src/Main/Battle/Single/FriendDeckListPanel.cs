/*
 * A list view of friend-deck rows that passes each item to its row component and can count how
 * many rows are marked selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using ExSpan = ExtensionSpan;
using SliderEx = ES2.SliderEx;
using structure;

namespace Main.Battle.Single
{
	class FriendDeckListPanel : CustomListView<FriendDeckListComponent, FriendDeckListItem>
	{
		/// <summary>
		/// データをまとめてセットする方法.
		/// SetItemsだとFriendDeckListViewに余計な処理がかかり終わってしまうので.
		/// </summary>
		/// <param name="items">Item list.</param>
		public void SetData(List<FriendDeckListItem> items)
		{
			// The Clear and AddRange sit between BeginUpdate and EndUpdate, so the list is swapped
			// as one update rather than item by item.
			DataSource.BeginUpdate();
			DataSource.Clear();
			DataSource.AddRange(items);
			DataSource.EndUpdate();
		}

		//アイテムを更新する
		protected override void SetData(FriendDeckListComponent component, FriendDeckListItem item)
		{
			component.SetData(item);
		}

		//選択済みのデッキを取得
		public int GetSelectedCount()
		{
			// An empty DataSource gives 0.
			int count = 0;
			foreach (FriendDeckListItem item in DataSource)
			{
				if (item.selected)
				{
					count++;
				}
			}
			return count;
		}
	}
}
