/*
 * Builds the competition prize list, where title rows and prize rows share one variable-height
 * list view. Each prize row expands a reward master record into up to five reward options with
 * costs, and tracks the selected option and whether the prize is checked. The component lets the
 * user toggle the prize and step the selection up or down, reporting each change through
 * OnChangePrize. CompePrizeList sums the checked rows' costs, turns them into CompetitionReward
 * entries, and overrides scrolling so that recycled rows of different heights keep their place.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UniRx;
using UIWidgets;

namespace Main.Competition {
	[Serializable]
	public class CompePrizeItem : IItemHeight {
		public bool IsTitle;
		public string Title;
		public bool IsLock;
		public bool Editable;
		public bool IsChangeableCheck;
		public bool IsCheck;
		public string PrizeName;
		public AcMasterDataCompeRewardRecord CompeRewardRecord;
		public CompePrizeItemRewardInfo SelectedReward;
		public List<CompePrizeItemRewardInfo> RewardInfoList;
		public Action OnChangePrize;

		public CompePrizeItem() {
		}

		public CompePrizeItem(string aTitle, bool aIsLock) {
			IsTitle = true;
			Title = aTitle;
			IsLock = aIsLock;
		}

		/// <summary>
		/// Editable shows the toggle and the up/down buttons, aIsChangebleCheck decides whether the
		/// toggle accepts input, and aIsCheck is the starting checked state.
		/// </summary>
		public CompePrizeItem(bool aEditable, bool aIsChangebleCheck, bool aIsCheck, int aPrizeId, int aSelectedRewardId, Action aOnChangePrize) {
			IsTitle = false;
			Editable = aEditable;
			IsChangeableCheck = aIsChangebleCheck;
			IsCheck = aIsCheck;
			OnChangePrize = aOnChangePrize;
			CompeRewardRecord = Singleton<AcMasterDataCompeReward>.Instance.GetRecordById(aPrizeId);
			PrizeName = CompeRewardRecord.Name();
			//報酬数３～５個の不定
			RewardInfoList = new List<CompePrizeItemRewardInfo>() {
				{ new CompePrizeItemRewardInfo(0, CompeRewardRecord.reward01, CompeRewardRecord.cost01) },
				{ new CompePrizeItemRewardInfo(1, CompeRewardRecord.reward02, CompeRewardRecord.cost02) },
				{ new CompePrizeItemRewardInfo(2, CompeRewardRecord.reward03, CompeRewardRecord.cost03) },
				{ new CompePrizeItemRewardInfo(3, CompeRewardRecord.reward04, CompeRewardRecord.cost04) },
				{ new CompePrizeItemRewardInfo(4, CompeRewardRecord.reward05, CompeRewardRecord.cost05) },
			};
			
			// Slots with a reward id of 0 or below are dropped. Each remaining option keeps its
			// original slot number in Index, and GetCompeRewardList sends that as rewardIndex.
			RewardInfoList.RemoveAll(x => x.RewardId <= 0);
			//選択報酬に一致したか、無かったら最初
			SelectedReward = RewardInfoList.FirstOrDefault(x => x.RewardId == aSelectedRewardId);
			if (SelectedReward == null) {
				SelectedReward = RewardInfoList.FirstOrDefault();
			}
		}

		/// <summary>
		/// The same row as CompeSelectPrize names its arguments: selectedRewardCost 0 selects the first reward,
		/// and a hidden prize name leaves PrizeName empty.
		/// </summary>
		public CompePrizeItem(int compeRewardId, bool isSelectable, bool isPrizeNameVisible, bool isChangeableCheck, int selectedRewardCost, Action onChangePrize)
			: this(isSelectable, isChangeableCheck, false, compeRewardId, selectedRewardCost, onChangePrize) {
			// The chained constructor always starts the row unchecked, so it costs nothing until
			// it is toggled. PrizeName is cleared only after the name has been read from the
			// master record.
			if (!isPrizeNameVisible) PrizeName = string.Empty;
		}

		/// <summary>
		/// Builds a display-only row with one fixed reward and no option list; IsCheck stays false,
		/// so Cost returns 0.
		/// </summary>
		public CompePrizeItem(int aPrizeId, int aRewardId) {
			IsTitle = false;
			CompeRewardRecord = Singleton<AcMasterDataCompeReward>.Instance.GetRecordById(aPrizeId);
			PrizeName = CompeRewardRecord.Name();
			SelectedReward = new CompePrizeItemRewardInfo(0, aRewardId, 0);
		}

		[SerializeField]
		public float Height { get; set; }
		
		/// <summary>
		/// Unchecked rows, titles included, add nothing; a checked row costs its selected option's
		/// Cost.
		/// </summary>
		public int Cost() {
			if (IsCheck == false) {
				return 0;
			}
			else {
				return SelectedReward.Cost;
			}
		}
	}

	public class CompePrizeItemRewardInfo {
		public int Index;
		public int RewardId;
		public int Cost;

		public CompePrizeItemRewardInfo(int aIndex, int aRewardId, int aCost) {
			Index = aIndex;
			RewardId = aRewardId;
			Cost = aCost;
		}

		/// <summary>
		/// Copy constructor; a null source leaves all three fields at 0.
		/// </summary>
		public CompePrizeItemRewardInfo(CompePrizeItemRewardInfo aSrc) {
			if (aSrc != null) {
				Index = aSrc.Index;
				RewardId = aSrc.RewardId;
				Cost = aSrc.Cost;
			}
		}
	}

	public class CompePrizeComponent : Main.Common.CustomListViewItem<CompePrizeItem>, IListViewItemHeight {
		[SerializeField]
		private RectTransform m_itemRectTrans;

		[SerializeField]
		private GameObject m_goRootTitle;
		[SerializeField]
		private Text m_txtTitle;
		[SerializeField]
		private GameObject m_goLock;

		[SerializeField]
		private GameObject m_goRootPrize;
		[SerializeField]
		private Toggle m_tglCheck;
		[SerializeField]
		private Text m_txtPrizeName;
		[SerializeField]
		private Button m_btnUp;
		[SerializeField]
		private Button m_btnDown;
		[SerializeField]
		private RewardUiSetter m_reward;
		
		public CompePrizeComponent() {
		}

		/// <summary>
		/// The item argument is not used: GetHeight returns the top and bottom layout margins plus
		/// the current height of m_itemRectTrans.
		/// </summary>
		public float Height {
			get {
				return GetHeight(Item);
			}
		}

		public float GetHeight(CompePrizeItem item) {
			float height = 0f;
			float marginTop = EasyLayout.GetMarginTop();
			float marginBottom = EasyLayout.GetMarginBottom();
			
			height += marginTop;
			height += m_itemRectTrans.rect.height;
			height += marginBottom;
			return height;
		}
		
		/// <summary>
		/// Only one of the title and prize roots is active at a time, and only the matching half is
		/// filled in.
		/// </summary>
		public override void SetData(CompePrizeItem aItem) {
			Item = aItem;

			m_goRootTitle.SetActive(aItem.IsTitle);
			m_goRootPrize.SetActive(!aItem.IsTitle);
			if (aItem.IsTitle) {
				_setDataTitle();
			}
			else {
				_setDataPrize();
			}
		}

		protected override void Start() {
			m_btnUp.OnClickAsObservable().Subscribe(_ => {
				// Up picks the option after the selected one's Index and Down the one before it.
				// Each step refreshes the reward display and the button states, then reports the
				// change; presses past either end do nothing.
				if (Item.SelectedReward.Index + 1 < Item.RewardInfoList.Count) {
					Item.SelectedReward = Item.RewardInfoList[Item.SelectedReward.Index + 1];
					m_reward.SetDataNum(Item.SelectedReward.RewardId);
					_updateUpDownInteractable();
					_onChangePrize();
				}
			});
			m_btnDown.OnClickAsObservable().Subscribe(_ => {
				if (Item.SelectedReward.Index - 1 >= 0) {
					Item.SelectedReward = Item.RewardInfoList[Item.SelectedReward.Index - 1];
					m_reward.SetDataNum(Item.SelectedReward.RewardId);
					_updateUpDownInteractable();
					_onChangePrize();
				}
			});
		}

		private void _setDataTitle() {
			m_txtTitle.text = Item.Title;
			m_goLock.SetActive(Item.IsLock);
		}

		private void _setDataPrize() {
			// The listener is removed while isOn is written from the item. Setting Toggle.isOn to
			// a new value raises onValueChanged, which would otherwise write the value back, play
			// a sound and fire OnChangePrize during plain display. Adding it again at the end also
			// keeps a recycled row from holding the listener twice.
			m_tglCheck.onValueChanged.RemoveListener(_onTglCheck);
			m_txtPrizeName.text = Item.PrizeName;
			m_tglCheck.gameObject.SetActive(Item.Editable);
			m_btnUp.gameObject.SetActive(Item.Editable);
			m_btnDown.gameObject.SetActive(Item.Editable);
			m_tglCheck.isOn = Item.IsCheck;
			m_tglCheck.interactable = Item.IsChangeableCheck;
			m_reward.SetDataNum(Item.SelectedReward.RewardId);
			_updateUpDownInteractable();
			m_tglCheck.onValueChanged.AddListener(_onTglCheck);
		}

		private void _onTglCheck(bool aIsCheck) {
			// Ignores a toggle event that arrives before any item is bound.
			if (Item == null) {
				return;
			}

			Item.IsCheck = aIsCheck;
			if (aIsCheck) {
				Singleton<MainControl>.Instance.HomeUtil.PlaySe(Main.Util.SoundSeMain.SE_UI_SYSEM_ON00);
			}
			else {
				Singleton<MainControl>.Instance.HomeUtil.PlaySe(Main.Util.SoundSeMain.SE_UI_SYSEM_OFF00);
			}
			_updateUpDownInteractable();
			_onChangePrize();
		}

		private void _updateUpDownInteractable() {
			// Non-editable rows leave the buttons untouched, since _setDataPrize hides them.
			// Example: with three options, Index 2 selected and the toggle on, Up is inactive and
			// Down is active; turning the toggle off disables both.
			if (Item.Editable == true) {
				m_btnUp.interactable = (m_tglCheck.isOn == true) && (Item.RewardInfoList.Count > 1) && (Item.SelectedReward.Index < Item.RewardInfoList.Count - 1);
				m_btnDown.interactable = (m_tglCheck.isOn == true) && (Item.RewardInfoList.Count > 1) && (Item.SelectedReward.Index > 0);
			}
		}
		
		private void _onChangePrize() {
			// OnChangePrize may be null for rows built without a callback.
			if (Item.OnChangePrize != null) {
				Item.OnChangePrize();
			}
		}
	}

	public class CompePrizeList : Main.Common.CustomListViewHeight<CompePrizeComponent, CompePrizeItem> {
		public CompePrizeList() : base() {
		}

		protected override void SetData(CompePrizeComponent component, CompePrizeItem item) {
			component.SetData(item);
		}

		/// <summary>
		/// blockSizeChanged stays true through the clear, the reload and the
		/// CalculateMaxVisibleItems call, and is reset once EndUpdate has run.
		/// </summary>
		public void SetData(List<CompePrizeItem> itemList) {
			blockSizeChanged = true;
			DataSource.BeginUpdate();

			DataSource.Clear();
			DataSource.AddRange(itemList);

			CalculateMaxVisibleItems();

			DataSource.EndUpdate();
			blockSizeChanged = false;
		}

		/// <summary>
		/// Sums Cost() over every row. Titles and unchecked prizes add 0, so only checked prizes
		/// count.
		/// </summary>
		public int GetCost() {
			int cost = 0;
			DataSource.ForEach(x => {
				cost += x.Cost();
			});
			return cost;
		}

		/// <summary>
		/// Adds one CompetitionReward per checked row, carrying the master record id and the
		/// selected option's original slot Index.
		/// </summary>
		public List<common.CompetitionReward> GetCompeRewardList() {
			List<common.CompetitionReward> compeRewardList = new List<common.CompetitionReward>();
			DataSource.ForEach(x => {
				if (x.IsCheck) {
					common.CompetitionReward compeReward = new common.CompetitionReward();
					compeReward.id = x.CompeRewardRecord.id;
					compeReward.rewardIndex = x.SelectedReward.Index;
					compeRewardList.Add(compeReward);
				}
			});
			return compeRewardList;
		}

		/// <summary>
		/// Recycles components as the list scrolls. When the first hidden index moves by exactly
		/// one, a single component moves from one end to the other and is rebound; bigger jumps
		/// take the rewrite branch.
		/// </summary>
		protected override void ScrollUpdate() {
			float offset = 0f;
			int wasTopHidden = topHiddenItems;
			topHiddenItems = GetFirstVisibleIndex(false);
			bottomHiddenItems = Mathf.Max(0, DataSource.Count - visibleItems - topHiddenItems);

			if (wasTopHidden == topHiddenItems) {
				// nothing changed
			}
			else if (wasTopHidden == topHiddenItems + 1) {
				// time to reuse last item
				var ci = components[components.Count - 1];

				// last component may have different sizes in horizontal/vertical directions
				// new first component also may have different size
				// fill space between with offset value
				var ciSize = DataSource[ci.Index].Height;
				var itemSize = DataSource[topHiddenItems].Height;

				// Example: if the recycled component last showed a row 120 high and the new top
				// row is 80 high, offset is -40, which is added to the top filler size in
				// SetFiller below.
				if (ciSize != itemSize)
				{
					offset = itemSize - ciSize;
				}

				components.RemoveAt(components.Count - 1);
				components.Insert(0, ci);
				ci.transform.SetAsFirstSibling();
				ci.Index = topHiddenItems;
				SetData(ci, DataSource[topHiddenItems]);
				Coloring(ci);
			}
			else if (wasTopHidden == topHiddenItems - 1) {
				// reuse first item
				var ci = components[0];
				components.RemoveAt(0);
				components.Add(ci);
				ci.transform.SetAsLastSibling();
				// Scrolling down by one: the former first component goes to the end and shows the
				// row just past the old last visible one; no offset is applied here.
				ci.Index = topHiddenItems + visibleItems - 1;
				SetData(ci, DataSource[topHiddenItems + visibleItems - 1]);
				Coloring(ci);
			}
			else {
				#region rewrite
				// in theory this will never happen, unless scroll values are calculated wrong
				// but it could be easily fixed anyway:
				// instead of only looking for items to reuse only at the end of list view
				// we'll also move ones we can find in the beginning/middle of list view
				var visible_indicies = components.ConvertAll(x => x.Index);
				// For bigger jumps, each index in the new visible range that no component shows is
				// bound to a component whose index fell outside that range. The components are
				// then sorted and reordered as siblings to match.
				var new_visible_range = Enumerable.Range(topHiddenItems, visibleItems).ToArray();

				var visible = new_visible_range.Except(visible_indicies).ToList();
				var components_to_change = new Stack<CompePrizeComponent>(components.Where(x => !new_visible_range.Contains(x.Index)));

				visible.ForEach(index => {
					var c = components_to_change.Pop();
					c.Index = index;
					SetData(c, DataSource[index]);
					Coloring(c);
				});

				components.Sort(ComponentsComparer);
				components.ForEach(SetComponentAsLastSibling);
				#endregion
			}
			// offset is nonzero only in the branch where the list scrolls up by one.
			if (LayoutBridge != null) {
				LayoutBridge.SetFiller(CalculateTopFillerSize() + offset, CalculateBottomFillerSize());
				LayoutBridge.UpdateLayout();
			}
		}
	}
}
