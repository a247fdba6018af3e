/*
 * Scrolling list of battle log rows with the newest entry at the top. SetData replaces the
 * contents, AddData pushes one new entry to the top, and both trim the list to the shared length
 * limit by dropping entries from the bottom.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using common;

namespace Main.Competition
{
    public class CompeBattleLogList : Main.Common.CustomListViewHeight<CompeBattleLogComponent, CompeBattleLogItem>
    {
        [SerializeField] private GameObject m_goNoData;
        [SerializeField] private CompeTopBtnExpansion m_btnExpansion;
        [SerializeField] private float m_minItemHeight;

        protected override void SetData(CompeBattleLogComponent component,
            CompeBattleLogItem item)
        {
            component.SetData(item);
        }

        protected override void CalculateMaxVisibleItems()
        {
            // Row count is based on the smallest row height, plus one spare row. For example, a
            // scroll height of 500 with a minimum of 120 gives ceil(4.17) = 5, then 6.
            maxVisibleItems = Mathf.CeilToInt(m_btnExpansion.MaxScrollHeight / m_minItemHeight);
            maxVisibleItems = Mathf.Max(maxVisibleItems, 1) + 1;
        }

        protected override void CalculateMaxVisibleItems(UIWidgets.ObservableList<CompeBattleLogItem> data)
        {
            this.CalculateMaxVisibleItems();
        }

        public void SetData(List<CompeBattleLogItem> itemList)
        {
            m_goNoData.SetActive(LcUtility.IsNullOrEmpty(itemList));
            DataSource.BeginUpdate();
            DataSource.Clear();
            // Reverse works in place, so the caller's list ends up reversed too. The last entry of
            // the incoming list becomes the top row.
            itemList.Reverse();

            DataSource.AddRange(itemList);
            // true trims from the end, so when the list is too long the oldest entries, which sit
            // at the bottom, are dropped.
            CompeUtility.ClampListItem(DataSource, true);

            DataSource.EndUpdate();
            ScrollRect.verticalNormalizedPosition = 1f;
        }

        public void AddData(CompeBattleLogItem item)
        {
            // This is read before the insert: the view snaps back to the top only if the user was
            // already at the top (normalized position 1).
            bool scrollTop = ScrollRect.verticalNormalizedPosition >= 1f;
            m_goNoData.SetActive(false);

            DataSource.BeginUpdate();

            DataSource.Insert(0, item);
            CompeUtility.ClampListItem(DataSource, true);

            DataSource.EndUpdate();

            if (scrollTop)
            {
                ScrollRect.verticalNormalizedPosition = 1f;
            }
        }
    }
}
