/*
 * Lists the user's decks for the hero in the args, and each row shows the deck name, four cards
 * and parameter bars. Pressing a row's select or edit button writes that deck's index into the
 * MainControl args and then fires the matching event. DeckListPanel builds the items from the
 * cached deck list, marks the selected deck, and patches card IDs in place after edits. Each row's
 * SetData then redraws from its item.
 */
using System;
using System.Collections.Generic;
using Main.CacheData;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Rank
{
	[Serializable]
	public class DeckListPanelItem
	{
		public int heroId;
		public structure.DeckInfo deckInfo;
		public bool selected;
		public bool interactable;
	}

	public class DeckListPanelComponent : CustomListViewItem<DeckListPanelItem>
	{
		[SerializeField] private Text deckName;
		[SerializeField] private Button selectButton;
		[SerializeField] private DeckCardList pnlCardList;
		[SerializeField] private Image selected;
		[SerializeField] private Button editDeckButton;
		[SerializeField] private DeckParamPanel deckParam;
		[SerializeField] private UnityEngine.Events.UnityEvent OnSelectDeck;
		[SerializeField] private UnityEngine.Events.UnityEvent OnEditDeck;
		
		protected override void Start()
		{
			base.Start();

			selectButton
				.OnClickAsObservable()
				.Subscribe(x =>
				{
					// Only stores the index and fires OnSelectDeck. The highlight is not changed
					// here; DeckListPanel.SelectDeck reads this args value to move it.
					Singleton<MainControl>.Instance.Args().DeckIndex = Item.deckInfo.index;
					
					//ファイナルデッキ更新
					OnSelectDeck.Invoke();
				});
			
			editDeckButton.OnClickAsObservable()
				.Subscribe(x =>
				{
					//編集中のデッキIDを保持する
					Singleton<MainControl>.Instance.Args().DeckIndex = Item.deckInfo.index;
					
					// デッキ編集へ遷移
					this.OnEditDeck.Invoke();
				});
		}

		public override void SetData(DeckListPanelItem item)
		{
			Item = item;
			// Indexes are zero-based, so index 0 is shown as "DECK 1".
			deckName.text = StringBufferTemporary.Sbt.i + "DECK " + (item.deckInfo.index + 1);

			pnlCardList.SetData(item.deckInfo.index);
			
			selectButton.interactable = item.interactable;
			// A deck with any card slot equal to 0 cannot be selected, whatever item.interactable
			// says.
			if ((item.deckInfo.card1 == 0) ||
				(item.deckInfo.card2 == 0) ||
				(item.deckInfo.card3 == 0) ||
				(item.deckInfo.card4 == 0))
			{
				selectButton.interactable = false;
			}

			selected.gameObject.SetActive(item.selected);

			deckParam.SetData(new DeckParamItem()
			{
				heroId = Item.heroId,
				deckIndex = item.deckInfo.index,
			});
		}
	}
	
	class DeckListPanel : CustomListView<DeckListPanelComponent, DeckListPanelItem>
	{
		public void SetData()
		{
			this.DataSource.BeginUpdate();
			this.DataSource.Clear();
			foreach (structure.DeckInfo deckInfo in ObservableUserData.Deck.List())
			{
				DeckListPanelItem deckItem = new DeckListPanelItem();
				deckItem.heroId = Singleton<MainControl>.Instance.Args().HeroId;
				deckItem.deckInfo = deckInfo;
				// The first selection follows the user's friend deck number, not the args'
				// DeckIndex; SelectDeck switches to the latter.
				deckItem.selected = deckInfo.index == ObservableUserData.User.friendDeckNo;
				deckItem.interactable = true;
				DataSource.Add(deckItem);
			}
			this.DataSource.EndUpdate();
		}

		public void SelectDeck()
		{
			int deckIndex = Singleton<MainControl>.Instance.Args().DeckIndex;
			foreach (DeckListPanelItem item in this.DataSource)
			{
				item.selected = item.deckInfo.index == deckIndex;
			}
			UpdateItems();
		}

		/// <summary>
		/// Copies the card IDs into the item whose index matches. If no index matches, nothing
		/// changes, but UpdateItems still redraws.
		/// </summary>
		public void UpdateData(structure.DeckInfo deckInfo)
		{
			foreach (DeckListPanelItem item in this.DataSource)
			{
				if (item.deckInfo.index != deckInfo.index)
				{
					continue;
				}

				item.deckInfo.card1 = deckInfo.card1;
				item.deckInfo.card2 = deckInfo.card2;
				item.deckInfo.card3 = deckInfo.card3;
				item.deckInfo.card4 = deckInfo.card4;
			}
			UpdateItems();
		}

		protected override void SetData(DeckListPanelComponent component, DeckListPanelItem item)
		{
			component.SetData(item);
		}
	}
}
