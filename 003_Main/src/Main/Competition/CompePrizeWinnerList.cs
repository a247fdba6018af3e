/*
 * A variable-height list view that binds prize rows to recycled CompePrizeWinnerComponent
 * instances. SetData replaces the whole data source inside one BeginUpdate/EndUpdate batch while
 * blockSizeChanged is raised. ScrollUpdate reuses the existing components as the first visible
 * index moves and rebinds only the rows that come into view. It then resets the layout fillers,
 * with a correction when a recycled row's height differs.
 */
using UnityEngine;
using UniRx;
using UIWidgets;
using System;
using Main.Common;
using System.Collections.Generic;
using System.Linq;

namespace Main.Competition
{
    /// <summary>
    /// 大会結果画面の大会商品部分を担当するリスト.
    /// - 報酬名、勝者画像、勝者名(ボタンをタップでフォローウィンドウ表示)
    /// </summary>
    public class CompePrizeWinnerList : CustomListViewHeight<
                                                            CompePrizeWinnerComponent, 
                                                            CompePrizeWinnerItem>
    {
        /// <summary>
        /// Binding is left to the row, which switches between the title and prize layouts.
        /// </summary>
        protected override void SetData(CompePrizeWinnerComponent component, CompePrizeWinnerItem item)
        {
            component.SetData(item);
        }

        public void SetData(List<CompePrizeWinnerItem> itemList)
        {
            blockSizeChanged = true;

            DataSource.BeginUpdate();

            DataSource.Clear();
            DataSource.AddRange(itemList);

            // The visible item count is recomputed while the update is still open, after the new
            // items are in place.
            CalculateMaxVisibleItems();
            
            DataSource.EndUpdate();

            blockSizeChanged = false;
        }

        // updates scroll
        protected override void ScrollUpdate()
        {
            float topFiller_adjustment = 0f;

            var prev = topHiddenItems;
            topHiddenItems = GetFirstVisibleIndex(false);
            // This counts the rows below the view. For example, 20 items with 5 visible and 3
            // hidden above gives 12, and the value is clamped at zero near the end.
            bottomHiddenItems = Mathf.Max(0, DataSource.Count - visibleItems - topHiddenItems);
            if (prev == topHiddenItems)
            {
                // still visible
            }
            else if (prev == (topHiddenItems + 1))
            {
                // move last to top
                var component = components[components.Count - 1];

                //NOTE: issue on different height.
                var component_height = DataSource[component.Index].Height;
                // If the recycled row takes on a different height, the difference goes into the
                // top filler so the content does not jump. For example, a new 140 against an old
                // 100 adds 40.
                var data_height = DataSource[topHiddenItems].Height;
                if (component_height != data_height)
                {
                    topFiller_adjustment = data_height - component_height;
                }

                components.RemoveAt(components.Count - 1);
                // The list order and the sibling order both put the row first, so the layout
                // follows index order.
                components.Insert(0, component);
                component.transform.SetAsFirstSibling();

                component.Index = topHiddenItems;
                SetData(component, DataSource[topHiddenItems]);
                Coloring(component);
            }
            else if (prev == (topHiddenItems - 1))
            {
                // move first to bottom
                var component = components[0];
                components.RemoveAt(0);
                components.Add(component);
                component.transform.SetAsLastSibling();

                // The row entering at the bottom gets the last visible index. For example, top 3
                // with 5 visible gives 7.
                component.Index = topHiddenItems + visibleItems - 1;
                SetData(component, DataSource[topHiddenItems + visibleItems - 1]);
                Coloring(component);
            }
            else
            {
                // For larger jumps, only indices newly in range are rebound, using components
                // whose index left the new range.
                var old_visible_range = components.Convert<CompePrizeWinnerComponent, int>(GetComponentIndex);
                var new_visible_range = Enumerable.Range(topHiddenItems, visibleItems).ToArray();

                var items_to_change = new_visible_range
                    .Except(old_visible_range).ToList();
                var components_to_change = new Stack<CompePrizeWinnerComponent>(
                    components.Where(x => !new_visible_range.Contains(x.Index)));
                items_to_change.ForEach(index =>
                {
                    var component = components_to_change.Pop();
                    component.Index = index;
                    SetData(component, DataSource[index]);
                    Coloring(component);
                });

                // Sorting by index and then re-adding the siblings restores top-to-bottom order
                // after the indices were reassigned.
                components.Sort(ComponentsComparer);
                components.ForEach(SetComponentAsLastSibling);
            }

            if (LayoutBridge != null)
            {
                // The adjustment is non-zero only after a move-last-to-top step, and the other
                // branches use the plain filler sizes.
                LayoutBridge.SetFiller(CalculateTopFillerSize()+ topFiller_adjustment, CalculateBottomFillerSize());
                LayoutBridge.UpdateLayout();
            }
        }
    }
}
