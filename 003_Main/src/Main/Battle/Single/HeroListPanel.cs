/*
 * Shows every hero in the master hero table as tiles, and works out which item index the current
 * scroll position starts at.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using ExSpan = ExtensionSpan;
using SliderEx = ES2.SliderEx;
using structure;
using Main.CacheData;
using Main.Battle.Common;

namespace Main.Battle.Single
{
	public class HeroListPanel : CustomTileView<HeroListPanelComponent, HeroListPanelItem>
	{
		public override void Start()
		{
			base.Start();
		}

		//データセットできたとき

		public void SetData()
		{

			// The list is rebuilt only after the hero master data has loaded. Each record becomes
			// an interactable item, though HeroListPanelComponent later sets the button state from
			// ownership.
			ObservableMasterData.Load<AcMasterDataHero>()
				.Subscribe(h =>
				{
					DataSource.BeginUpdate();
					DataSource.Clear();
					foreach (AcMasterDataHeroRecord record in AcMasterDataHero.GetRecordList())
					{
						HeroListPanelItem item = new HeroListPanelItem();
						item.record = record;
						item.interactable = true;
						DataSource.Add(item);
					}
					DataSource.EndUpdate();

					UpdateView();
				});

		}

		protected override void SetData(HeroListPanelComponent component, HeroListPanelItem item)
		{
			component.SetData(item);
		}
		protected override int GetFirstVisibleIndex(bool strict = false)
		{
			// Turns a row index into an item index. For example, row 2 with 3 items per row gives
			// 6.
			return Mathf.Max(0, _getFirstVisibleIndex(strict) * ItemsPerBlock());
		}

		private int _getFirstVisibleIndex(bool strict = false)
		{
			// Strict mode rounds up: scroll 250 with item size 100 gives 3. Non-strict mode adds
			// the spacing and rounds down: with spacing 10, floor(2.6) gives 2.
			int indexWithHeader = strict ? Mathf.CeilToInt(GetScrollValue() / GetItemSize()) : Mathf.FloorToInt((GetScrollValue() + LayoutBridge.GetSpacing()) / GetItemSize());
			indexWithHeader = Mathf.Max(0, indexWithHeader);

			if (strict) return indexWithHeader;
			// The non-strict result is capped at Count − visibleItems, and never below 0, so the
			// visible window does not start past the end of the data.
			return Mathf.Min(indexWithHeader, Mathf.Max(0, DataSource.Count - visibleItems));
		}
	};
}
