/*
 * Builds and updates the scrollable card list of the deck editor from master card data and the
 * user's cached card, deck, filter and sort state. SetData(int) clears the data source and calls
 * Filter, which selects and sorts card records and adds them to the data source directly as rows
 * of cards, with separator rows when the sort type is NONE. Each cell records which of the deck's
 * four slots holds its card. UpdateOtherRow resizes rows as a card edit window opens or closes,
 * and ScrollUpdate reuses row components while scrolling and shows or hides a scroll guide image.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using UniRx;
using UniRx.Triggers;
using UIWidgets;
using Main.Common;

using Main.Account.SimpleInfo;
using Main.Lobby.Card;
using structure;

/** ----------------------------------------------------------------------------**/
//Custom List View Using Variable Height Class
/** ----------------------------------------------------------------------------**/

namespace Main.Account.DeckEdit
{

    /// <summary>
    /// Row heights come from each CardRowItem.Height, so separator rows and rows with an open edit
    /// window can have their own heights.
    /// </summary>
    public class CardList : CustomListViewHeight<CardRow, CardRowItem>
	{
        /// <summary>
        /// Filter reads this value from CacheData.ObservableUserData.SortType; only NONE gives the
        /// grouped layout with rank and event separators.
        /// </summary>
        public enum SortType
        {
            NONE,   //番号順
            LEVEL,  //レベル順
            RARITY, //レアリティ順
            ATTACK, //攻撃力順
            GUARD,  //防御力順
            LIFE,   //LIFE順
            COUNT,   //取得枚数
            ACQUISITION,   //取得日時
        }

		[SerializeField]
        private Text txtNoFilter;
        [SerializeField]
        private Text txtFiltered;
        /// <summary>
        /// Hidden in Start, then shown by ScrollUpdate while the content still reaches below the
        /// panel.
        /// </summary>
        [SerializeField]
        private GameObject imgGuideScroll;

		/// <summary>
		/// Number of cards that pass the filters and that the user holds with a count above zero;
		/// set again by every Filter call.
		/// </summary>
		private int ownCardCount = 0;
		/// <summary>
		/// Number of filtered card records, owned or not; this is not the number of rows.
		/// </summary>
		private int displayCardCount = 0;

		public int OwnCardCount {
			get {
				return this.ownCardCount;
			}
		}
        public int DisplayCardCount {
            get {
                return this.displayCardCount;
            }
        }

        /// <summary>
        /// Makes only the first SetData call jump to the top, so later rebuilds keep the scroll
        /// position.
        /// </summary>
        private bool showFirst = true;

        #region override
        /// <summary>
        /// A second call to Start returns early, so base.Start runs only once.
        /// </summary>
        public bool IsStartedCardList
        {
            get;
            protected set;
        }

        public override void Start()
        {
            if (IsStartedCardList) {
                return;
            }
            IsStartedCardList = true;
            base.Start();
            imgGuideScroll.SetActive(false);
        }

		protected override void SetData(CardRow component, CardRowItem item) {
			component.SetData(item);
		}

		/// <summary>
		/// Filter adds rows to DataSource itself and its return value is not used here.
		/// blockSizeChanged stays true across the whole rebuild and is reset after EndUpdate;
		/// CalculateMaxVisibleItems runs after the new rows exist.
		/// </summary>
		public void SetData(int deckIndex) {
			blockSizeChanged = true;
			DataSource.BeginUpdate();
			DataSource.Clear();
		
			Filter(deckIndex);
			CalculateMaxVisibleItems();
			DataSource.EndUpdate();
			
			blockSizeChanged = false;

            if (showFirst) {
                scrollRect.verticalNormalizedPosition = 1.0f;
                showFirst = false;
            }
		}
        #endregion

        #region filter
        /// <summary>
        /// display_type 10 hides a card and 20 always shows it. 30 shows it only when the cached
        /// card count is above zero, and any other value hides it. Example: type 30 with count 0
        /// gives false.
        /// </summary>
        private bool IsDisplay(AcMasterDataCardRecord card)
        {
            //show never
            if (card.display_type == 10)
            {
                return false;
            }

            //show always
            if (card.display_type == 20)
            {
                return true;
            }

            //show if got card
            if (card.display_type == 30)
            {
                var cardInfo = CacheData.ObservableUserData.Card.Get(card.id);
                if (cardInfo != null)
                {
                    if (0 < cardInfo.count)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

		private IEnumerable<AcMasterDataCardRecord> Filter(int deckIndex) {
			DeckInfo deck = Main.CacheData.ObservableUserData.Deck.Get (deckIndex);
			
			IEnumerable<AcMasterDataCardRecord> record;
			record = Singleton<AcMasterDataCard>.Instance.GetAllRecords();
			// The query is deferred, so it runs again each time record is enumerated: in the
			// ownership count, in each grouping pass and in Count().
			record = record.Where(c =>
			                      {
				var skill = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(c.skill_id);
							
				// A card passes when a filter list is empty or does not contain the card's value,
				// so these lists hold values to leave out. Example: FillterRare holding 5 removes
				// every card with star_max 5.
				bool filterAttr = CacheData.ObservableUserData.FillterAttrType.IsNullOrEmpty() || !CacheData.ObservableUserData.FillterAttrType.Contains(c.attr_type);
				bool filterRare = CacheData.ObservableUserData.FillterRare.IsNullOrEmpty() || !CacheData.ObservableUserData.FillterRare.Contains(c.star_max);
				bool filterSkill = CacheData.ObservableUserData.FillterSkillType.IsNullOrEmpty() || !CacheData.ObservableUserData.FillterSkillType.Contains(skill.skill_sort_type);
				bool filterDisplay = IsDisplay(c);
				
				if (!filterAttr || !filterRare || !filterSkill || !filterDisplay) return false;
				return true;
			});
			
			// Counted before sorting; only cards that pass the filter and have a count above zero
			// add to it.
			this.ownCardCount = 0;
			foreach (var card in record) {
				CardInfo cardInfo = CacheData.ObservableUserData.Card.Get (card.id);
				if (cardInfo != null) {
					if (cardInfo.count > 0) {
						this.ownCardCount++;
					}
				}
			}
			
			// Every sort other than NONE is descending on its key, with display_order as the
			// tie-break. For LEVEL, COUNT and ACQUISITION an unowned card gets key 0, so it sinks
			// below owned cards with positive keys.
			switch (CacheData.ObservableUserData.SortType) {
			case SortType.NONE:
				record = record.OrderBy(c => c.display_order);
				break;
			case SortType.LEVEL:
				record = record.OrderByDescending(c => 
				                                  {
					int level = 0;
					CardInfo cardInfo = CacheData.ObservableUserData.Card.Get(c.id);
					if (cardInfo != null) {
						level = Singleton<AcMasterDataCardExp>.Instance.GetLevelByExp(c.id, cardInfo.exp);
					}
					return level;
				}).ThenBy(c => c.display_order);
				break;
			case SortType.RARITY:
				record = record.OrderByDescending(c => c.star_max).ThenBy(c => c.display_order);
				break;
			case SortType.ATTACK:
				record = record.OrderByDescending(c =>
				                                  {
					// GetParam scores an unowned card as count 1, exp 0, so it still gets a real
					// attack value.
					return GetParam(c).Attack;
				}).ThenBy(c => c.display_order);
				break;
			case SortType.GUARD:
				record = record.OrderByDescending(c =>
				                                  {
					return GetParam(c).Defence;
				}).ThenBy(c => c.display_order);
				break;
			case SortType.LIFE:
				record = record.OrderByDescending(c =>
				                                  {
					return GetParam(c).Life;
				}).ThenBy(c => c.display_order);
				break;
			case SortType.COUNT:
				record = record.OrderByDescending(c =>
				                                  {
					int acquiredCount = 0;
					CardInfo cardInfo = CacheData.ObservableUserData.Card.Get(c.id);
					if (cardInfo != null) {
						// Sorts on acquiredCount from the level data, not on the raw
						// cardInfo.count.
						AcMasterDataCardExp.LevelData data = Singleton<AcMasterDataCardExp> .Instance.GetLevelInfoByExp(c.id, cardInfo.count, cardInfo.exp, cardInfo.limitBreak);
						acquiredCount = data.acquiredCount;
					}
					return acquiredCount;
					
				}).ThenBy(c => c.display_order);
				break;
			case SortType.ACQUISITION:
				record = record.OrderByDescending(c => {
					var acquisitionDate = 0;
					CardInfo cardInfo = CacheData.ObservableUserData.Card.Get(c.id);
					if (cardInfo != null) {
						acquisitionDate = cardInfo.acquisitionDate;
					}
					return acquisitionDate;
				}).ThenBy(c => c.display_order);
				break;
			}

			// GroupBy keeps keys in the order they first appear in the sorted sequence, so rank
			// groups follow display_order. All event cards come after all rank groups.
			if (CacheData.ObservableUserData.SortType == SortType.NONE)
			{
				var recordGroupByRank = from c in record
										where c.is_event == 0
										group c by c.get_rank;

				foreach (var groupRecord1 in recordGroupByRank)
				{
					int rankKey = groupRecord1.Key;
					List<AcMasterDataCardRecord> dataBuffer = groupRecord1.ToList<AcMasterDataCardRecord>();
					int countRowRank = 0;

					// Each buffer from Buffer(4) becomes one card row.
					foreach (var buffer in dataBuffer.Buffer<AcMasterDataCardRecord>(4))
					{
						CardRowItem item = new CardRowItem();
						item.separaterValue = rankKey;

						// Rank 0 gets no separator. Any other rank puts a separator row before its
						// first card row. Example: rank 2 with six cards gives a separator, a row
						// of four and a row of two.
						if (rankKey != 0 && countRowRank == 0)
						{
							//create separater
							item.rankSeparater = true;
							item.separaterIsActive = true;
							item.items = new List<CardListCellItem>();
							// A separator row has an empty items list, so the card id searches in
							// the methods below never match it.
							DataSource.Add(item);

							//add new row
							item = new CardRowItem();
							item.separaterValue = rankKey;
						}

						List<CardListCellItem> itemCells = new List<CardListCellItem>();
						item.cardEditWindowIsActive = false;

						foreach (var cell in buffer)
						{
							CardListCellItem itemCell = new CardListCellItem();
							itemCell.deckIndex = deckIndex;
							itemCell.cardId = cell.id;

							// deckPos is 1 to 4 for the deck slot holding the card and 0
							// otherwise. When the deck is null it keeps its default of 0.
							if (deck != null)
							{
								if (deck.card1 == cell.id)
								{
								 	itemCell.deckPos = 1;
								}
								else if (deck.card2 == cell.id)
								{
									itemCell.deckPos = 2;
								}
								else if (deck.card3 == cell.id)
								{
									itemCell.deckPos = 3;
								}
								else if (deck.card4 == cell.id)
								{
									itemCell.deckPos = 4;
								}
								else
								{
									itemCell.deckPos = 0;
								}
							}

							itemCells.Add(itemCell);
						}

						item.items = itemCells;
						DataSource.Add(item);
						countRowRank++;
					}
				}

				// Every event group starts with a separator, including group keys that only rank
				// groups would skip. rankSeparater false marks it as an event separator.
				var recordGroupByEvent = from c in record
										 where c.is_event != 0
										 group c by c.is_event;

				foreach (var groupRecord2 in recordGroupByEvent)
				{
					int is_event = groupRecord2.Key;
					List<AcMasterDataCardRecord> dataBuffer = groupRecord2.ToList<AcMasterDataCardRecord>();
					int countRowEvent = 0;

					foreach (var buffer in dataBuffer.Buffer<AcMasterDataCardRecord>(4))
					{
						CardRowItem item = new CardRowItem();
						item.separaterValue = is_event;
						if (countRowEvent == 0)
						{
							//create separater
							item.separaterIsActive = true;
							item.rankSeparater = false; //isEvent 
							item.items = new List<CardListCellItem>();
							DataSource.Add(item);

							//add new row
							item = new CardRowItem();
							item.separaterValue = is_event;
						}

						List<CardListCellItem> itemCells = new List<CardListCellItem>();
						item.cardEditWindowIsActive = false;

						foreach (var cell in buffer)
						{
							CardListCellItem itemCell = new CardListCellItem();
							itemCell.deckIndex = deckIndex;
							itemCell.cardId = cell.id;

							if (deck != null)
							{
								if (deck.card1 == cell.id)
								{
									itemCell.deckPos = 1;
								}
								else if (deck.card2 == cell.id)
								{
									itemCell.deckPos = 2;
								}
								else if (deck.card3 == cell.id)
								{
									itemCell.deckPos = 3;
								}
								else if (deck.card4 == cell.id)
								{
									itemCell.deckPos = 4;
								}
								else
								{
									itemCell.deckPos = 0;
								}
							}

							itemCells.Add(itemCell);
						}

						item.items = itemCells;
						DataSource.Add(item);
						countRowEvent++;
					}
				}
			} 
			else 
			{
				// Sorted by anything but NONE, cards are laid out as plain rows with no
				// separators.
				foreach (var buffer in record.Buffer<AcMasterDataCardRecord>(4))
				{
					CardRowItem item = new CardRowItem();
					List<CardListCellItem> itemCells = new List<CardListCellItem>();
					item.cardEditWindowIsActive = false;

					foreach (var cell in buffer)
					{
						CardListCellItem itemCell = new CardListCellItem();
						itemCell.deckIndex = deckIndex;
						itemCell.cardId = cell.id;

						if (deck != null) {
							if (deck.card1 == cell.id)
							{
								itemCell.deckPos = 1;
							} 
							else if (deck.card2 == cell.id)
							{
								itemCell.deckPos = 2;
							} 
							else if (deck.card3 == cell.id)
							{
								itemCell.deckPos = 3;
							} 
							else if (deck.card4 == cell.id)
							{
								itemCell.deckPos = 4;
							}
							else
							{
								itemCell.deckPos = 0;
							}
						}

						itemCells.Add(itemCell);
					}

					item.items = itemCells;
					DataSource.Add(item);
				}
			}

			// Count() enumerates the deferred query once more.
			displayCardCount = record.Count ();
			return record;
		}

		/// <summary>
		/// Looks up the card's level from count, exp and limit break, then uses it as the first
		/// index into the card's parameter table; the second index is always 0.
		/// </summary>
		private AcMasterDataCard.CardParam GetParam(AcMasterDataCardRecord card) {
			CardInfo cardInfo = CacheData.ObservableUserData.Card.Get (card.id);
			bool hasCard = cardInfo != null;
			
			int num = 1;
			int exp = 0;
			int limitFlag = 0;
			if (hasCard) {
				num = cardInfo.count;
				exp = cardInfo.exp;
				limitFlag = cardInfo.limitBreak;
			}
			AcMasterDataCardExp.LevelData levelData = Singleton<AcMasterDataCardExp> .Instance.GetLevelInfoByExp(card.id, num, exp, limitFlag);
			AcMasterDataCard.CardParam[,] cards = Singleton<AcMasterDataCard> .Instance.GetParamById(card.id);
			return cards[levelData.level, 0];
		}
        #endregion

        #region update layout
		/// <summary>
		/// The row holding cardId gains cardEditWindowHeight when the window opens, unless it was
		/// already open, and loses it on close if it was open. Every other open row shrinks, has
		/// its cells deselected and its component window closed. Example: row 2 open and opening a
		/// card in row 5 gives row 2 -= h, row 5 += h, then a scroll to row 5.
		/// </summary>
		public void UpdateOtherRow(int cardId, bool cardEditWindowIsActive, float cardEditWindowHeight)
		{
			/** 対象のタブ外を処理(スクロール) **/
			int i = 0;
			int persistIndex = -1;
			bool persist = false;

			foreach (var row in DataSource)
			{
				if (row.items.Any(x => x.cardId == cardId))
				{
					if (cardEditWindowIsActive)
					{
						if (!row.cardEditWindowIsActive)
						{
							row.cardEditWindowIsActive = cardEditWindowIsActive;
							row.Height += cardEditWindowHeight;
						}
						else
						{
							// The window was already open on this row, so the scroll below is
							// skipped.
							persist = true;
						}

						persistIndex = i;
					}
					else
					{
						if (row.cardEditWindowIsActive)
						{
							row.cardEditWindowIsActive = cardEditWindowIsActive;
							row.Height -= cardEditWindowHeight;
						}
					}
				}
				else
				{
					if (row.cardEditWindowIsActive)
					{
						row.cardEditWindowIsActive = false;
						row.Height -= cardEditWindowHeight;

						//タブ以下の選択状態をクリアする
						foreach (var item in row.items) {
							item.isSelected = false;
						}

						// Uses the row's first card id to find the component showing that row.
						CloseCardEditWindow(row.items[0].cardId);
					}
				}
				i++;
			}

			/** 対象のタブをスクロール位置へ移動 **/
			if (cardEditWindowIsActive && persistIndex > -1)
			{
				if (!persist)
				{
					ScrollToAnim(persistIndex);
				}
			}
		}

		/// <summary>
		/// Searches only the existing row components, not DataSource, so a row with no component
		/// has only its data changed by UpdateOtherRow.
		/// </summary>
		private void CloseCardEditWindow(int cardId)
		{
			foreach (var row in components)
			{
				if (row.Item.items.Any(x => x.cardId == cardId))
				{
					row.CloseEditWindow();
				}
			}
		}

        /// <summary>
        /// Closes windows on components whose item flag is set; the row heights in DataSource are
        /// left as they are.
        /// </summary>
        public void CloseCardEditWindow()
        {
            foreach (var row in components)
            {
                if(row.Item.cardEditWindowIsActive)
                {
                    row.CloseEditWindow();
                }
            }
        }

		public void UpdateCardListRow()
		{
			foreach (var row in components)
			{
				row.UpdateItemsCardListRow();
			}
		}

		/// <summary>
		/// Recomputes deckPos in place without rebuilding rows, then redraws the components. Unlike
		/// Filter, a null deck leaves the old positions as they are.
		/// </summary>
		public void UpdateCardUsing(int deckIndex) {
			DeckInfo deck = Main.CacheData.ObservableUserData.Deck.Get (deckIndex);
			
			foreach (var row in DataSource) {
				foreach (var item in row.items) {
                    if (deck != null)
					{
						if (deck.card1 == item.cardId)
						{
                            item.deckPos = 1;
						}
						else if (deck.card2 == item.cardId)
						{
                            item.deckPos = 2;
						}
						else if (deck.card3 == item.cardId)
						{
                            item.deckPos = 3;
						}
						else if (deck.card4 == item.cardId)
						{
                            item.deckPos = 4;
						}
						else
						{
                            item.deckPos = 0;
						}
					}
				}
			}

			UpdateCardListRow();
		}
		#endregion

        #region move row
		/// <summary>
		/// The loop does not stop at a match, so ScrollTo runs for every row holding the card.
		/// doClick is not read here.
		/// </summary>
		public void ScrollToCardRow(int cardId, bool doClick)
		{
			for (int i = 0; i < DataSource.Count; i++)
			{
				var row = DataSource[i];
				if (row.items.Any(x => x.cardId == cardId))
				{
					int itemIndex = -1;
					for (int j = 0; j < row.items.Count; j++ )
					{
						if (row.items[j].cardId == cardId)
						{
							itemIndex = j;
						}
					}
					if (itemIndex != -1)
					{
						//add animation
						ScrollTo(i);

						//for hold animation
                        ScrollRect.StopMovement();
					}
				}
			}
		}
                
        public void MoveToCardRow(int cardId)
        {
            for (int i = 0; i < DataSource.Count; i++)
            {
                var row = DataSource[i];
                if (row.items.Any(x => x.cardId == cardId))
                {
                    int itemIndex = -1;
                    for (int j = 0; j < row.items.Count; j++ )
                    {
                        if (row.items[j].cardId == cardId)
                        {
                            itemIndex = j;
                        }
                    }
                    if (itemIndex != -1)
                    {
                        break;
                    }
                }
            }           
        }

        /// <summary>
        /// Same search as ScrollToCardRow, but without stopping the ScrollRect's movement
        /// afterwards.
        /// </summary>
        public void ScrollToCardRowWithoutClick(int cardId)
        {
            for (int i = 0; i < DataSource.Count; i++)
            {
                var row = DataSource[i];
                if (row.items.Any(x => x.cardId == cardId))
                {
                    int itemIndex = -1;
                    for (int j = 0; j < row.items.Count; j++ )
                    {
                        if (row.items[j].cardId == cardId)
                        {
                            itemIndex = j;
                        }
                    }
                    if (itemIndex != -1)
                    {
						//add animation
                        ScrollTo(i);
                    }
                }
            }
        }
        #endregion

        #region scroll content update
		/// <summary>
		/// Compares the previous and new count of hidden top rows. A change of one moves a single
		/// component between the ends, and a larger jump reassigns every component that falls out
		/// of the visible range.
		/// </summary>
		protected override void ScrollUpdate()
		{
			float diff = 0f;
			int hiddenTopItemsLast = topHiddenItems;

			topHiddenItems = GetFirstVisibleIndex(false);
			// Clamped at zero, since near the end visibleItems plus topHiddenItems can exceed the
			// row count.
			bottomHiddenItems = Mathf.Max(0, DataSource.Count - visibleItems - topHiddenItems);

			if (hiddenTopItemsLast == topHiddenItems)
			{
			}
			else if (hiddenTopItemsLast == (topHiddenItems + 1))
			{
				// Scrolling up by one: the last component moves to the front to show row
				// topHiddenItems. Example: top 10 to 9 shows row 9 on the component that held the
				// bottom row.
				var firstComponent = components[components.Count - 1];
				float componentHeight = DataSource[firstComponent.Index].Height;
				float dataSourceHeight = DataSource[topHiddenItems].Height;
				// When the reused component's old row and the new row differ in height, diff
				// carries the gap into the top filler below.
				if (componentHeight != dataSourceHeight)
				{
					diff = dataSourceHeight - componentHeight;
				}
					
				components.RemoveAt(components.Count - 1);
				components.Insert(0, firstComponent);
					
				firstComponent.transform.SetAsFirstSibling();
				firstComponent.Index = topHiddenItems;
				SetData(firstComponent, DataSource[topHiddenItems]);
				Coloring(firstComponent);
			}
			else if (hiddenTopItemsLast == (topHiddenItems - 1))
			{
				// Scrolling down by one: the first component moves to the end and shows row
				// topHiddenItems + visibleItems - 1.
				var firstComponent = components[0];
				components.RemoveAt(0);
				components.Add(firstComponent);
				
				firstComponent.transform.SetAsLastSibling();
				firstComponent.Index = topHiddenItems + visibleItems - 1;
				SetData(firstComponent, DataSource[topHiddenItems + visibleItems - 1]);
				Coloring(firstComponent);
			}
			else
			{
				var indices = components.Convert<CardRow, int>(GetComponentIndex);
				var new_visible_range = Enumerable.Range(topHiddenItems, visibleItems).ToArray();

				var indices_to_show = Enumerable.Except(new_visible_range, indices).ToList();
				// Components whose Index lies outside the new range are popped one by one and
				// given the indices that are not shown yet.
				var components_to_change = new Stack<CardRow>(components.Where(x => !new_visible_range.Contains(x.Index)));
				indices_to_show.ForEach(index => 
				                        {
					var component = components_to_change.Pop();
					component.Index = index;
					SetData(component, DataSource[index]);
					Coloring(component);
				});

                //https://msdn.microsoft.com/ja-jp/library/w56d4y5z(v=vs.110).aspx
				components.Sort(ComponentsComparer);
				components.ForEach(SetComponentAsLastSibling);
			}
			
			if (LayoutBridge != null)
			{
				LayoutBridge.SetFiller(CalculateTopFillerSize() + diff, CalculateBottomFillerSize());
				LayoutBridge.UpdateLayout();
			}

            var cardPanelRectTransform = GetComponent<RectTransform>(); 
            // The guide shows while the content is taller than the panel and its bottom still lies
            // below the panel. Example: panel 600, content 1000 at y 300 gives 1000 > 900, shown;
            // at y 400 it is hidden.
            if (cardPanelRectTransform.rect.height < ScrollRect.content.rect.height && ScrollRect.content.rect.height > cardPanelRectTransform.rect.height + ScrollRect.content.anchoredPosition.y) {
                imgGuideScroll.gameObject.SetActive(true);
            } else {
                imgGuideScroll.gameObject.SetActive(false);
            }
            // The flag makes each crossing of a vertical speed of 10 start one tween instead of
            // one every frame. The two tweens pass their last two arguments in reverse order.
            if (!isHideScrollguide) {
                if (Mathf.Abs(ScrollRect.velocity.y) > 10.0f) {
                        isHideScrollguide = true;
                        uTools.uTweenAlpha.Begin(imgGuideScroll.gameObject, 0.25f, 0.0f, 1.0f, 0.0f);
                }
            }
            if (isHideScrollguide) {
                if (Mathf.Abs(ScrollRect.velocity.y) <= 10.0f) {
                        isHideScrollguide = false;
                        uTools.uTweenAlpha.Begin(imgGuideScroll.gameObject, 0.25f, 0.0f, 0.0f, 1.0f);
                }
            }
		}
        /// <summary>
        /// True after fast scrolling has started the fade-out tween, until the speed drops to 10 or
        /// below again.
        /// </summary>
        bool isHideScrollguide = false;
        #endregion
	}

	/// <summary>
	/// Data for one card cell: the deck being edited, the card, its slot from 0 to 4, and a
	/// selection flag that UpdateOtherRow clears when it closes a row.
	/// </summary>
	[Serializable]
	public class CardListCellItem
	{
		public int deckIndex = 0;
		public int cardId = 0;
		public int deckPos = 0;
		public bool isSelected = false;
		public Action<int, int> OnClickCard;
	}
}
