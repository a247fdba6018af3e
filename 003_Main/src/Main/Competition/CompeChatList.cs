/*
 * Chat list ordered oldest at the top and newest at the bottom. SetData sorts by Date and opens at
 * the bottom. AddData appends a message, follows it to the bottom when appropriate, and plays the
 * chat sound while the chat tab is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using common;

namespace Main.Competition
{
    public class CompeChatList : Main.Common.CustomListView<CompeChatComponent, CompeChatItem>
    {
        [SerializeField] private CompeTopBtnExpansion m_btnExpansion;
        [SerializeField] private CompeTopTabMenu m_tabMenu;

        protected override void SetData(CompeChatComponent component,
            CompeChatItem item)
        {
            component.SetData(item);
        }

        protected override void CalculateMaxVisibleItems()
        {
            // Fixed row height: for example, a scroll height of 400 with 60-pixel rows gives
            // ceil(6.67) = 7, then 8 with the spare row.
            maxVisibleItems = Mathf.CeilToInt(m_btnExpansion.MaxScrollHeight / itemHeight);
            maxVisibleItems = Mathf.Max(maxVisibleItems, 1) + 1;
        }

        public void SetData(List<CompeChatItem> itemList)
        {
            DataSource.BeginUpdate();
            DataSource.Clear();

            DataSource.AddRange(itemList);
            // Sorts by ascending Date, so older messages come first.
            DataSource.Sort((a, b) => { return a.Date - b.Date; });

            // false trims from the start, so the oldest messages at the top are the ones dropped.
            CompeUtility.ClampListItem(DataSource, false);

            DataSource.EndUpdate();
            ScrollRect.verticalNormalizedPosition = 0f;
        }

        public void AddData(CompeChatItem item)
        {
            // In this list normalized position 0 is the bottom, where the newest message sits.
            bool scrollTop = ScrollRect.verticalNormalizedPosition <= 0f;

            DataSource.BeginUpdate();

            DataSource.Add(item);
            CompeUtility.ClampListItem(DataSource, false);

            DataSource.EndUpdate();

            // The view follows the new message if the user was already at the bottom, or if the
            // player sent it.
            if (scrollTop || item.Type == ECompeChatType.Self)
            {
                ScrollRect.verticalNormalizedPosition = 0f;
            }

            if (m_tabMenu.CurrentTab == CompeTopTabMenu.ECompeTopTabIndex.Chat)
            {
                Singleton<MainControl>.Instance.HomeUtil.PlaySe(Util.SoundSeMain.SE_UI_CHAT00);
            }
        }
    }
}
