using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Main.Common;
using Main.CacheData;

namespace Main.Sns.Follow
{
	/// <summary>
	/// The timeline page: a row of tabs (the private timeline, then one per guild the user has
	/// joined) above the timeline of the selected tab. ReadyGuildTimeLine picks the tab shown next
	/// (null: the private one); the panels report new posts with UpdateFollowTab/UpdateGuildTab.
	/// </summary>
	public class TimeLineView : MainContentView
	{
		[SerializeField] private FollowPanel m_followPanel;
		[SerializeField] private GuildTimeLinePanel m_guildTimeLinePanel;
		[SerializeField] private TimeLineTabList m_tabList;

		private structure.Guild m_targetGuild;
		private readonly HashSet<int> m_newGuildIds = new HashSet<int>();
		private bool m_isNewPrivate = false;

		/// <summary>Selects the tab of aGuild (null: the private timeline) for the next display.</summary>
		public void ReadyGuildTimeLine(structure.Guild aGuild)
		{
			m_targetGuild = aGuild;
		}

		/// <summary>Shows the timeline in place of the current view; aTimeLineViewMode shows it read-only.</summary>
		public void ShowNoStack(bool aTimeLineViewMode)
		{
			Singleton<MainControl>.Instance.Args().TimeLineViewMode = aTimeLineViewMode;
			ShowNoStack();
		}

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			UpdateTabs();
			ShowPanel(true).Subscribe();
			return base.BeforeDisplay(preview);
		}

		public override void BeforeDisplayOnBack(MainContentView preview)
		{
			base.BeforeDisplayOnBack(preview);
			if (m_targetGuild != null)
			{
				m_guildTimeLinePanel.BeforeDisplayOnBack();
			}
		}

		/// <summary>Selects the tapped tab and loads its timeline.</summary>
		public UniRx.IObservable<Unit> OnClickTabAsObservable(TimeLineTabItem aItem)
		{
			if (aItem == null || aItem.isLocked)
			{
				return Observable.Return(Unit.Default);
			}
			m_targetGuild = (aItem.type == TimeLineTabItem.ETimeLineTabType.Guild) ? aItem.guild : null;
			UpdateTabs();
			return ShowPanel(true);
		}

		/// <summary>The private timeline has been read: its tab loses the new mark.</summary>
		public void UpdateFollowTab(message.ResGetTweet aRes)
		{
			m_isNewPrivate = false;
			UpdateTabs();
		}

		/// <summary>The timeline of guild aGuildId has been read: its tab loses the new mark.</summary>
		public void UpdateGuildTab(int aGuildId, message.ResGetGuildTweet aRes)
		{
			m_newGuildIds.Remove(aGuildId);
			UpdateTabs();
		}

		private UniRx.IObservable<Unit> ShowPanel(bool aReload)
		{
			bool isGuild = (m_targetGuild != null);
			m_followPanel.gameObject.SetActive(!isGuild);
			m_guildTimeLinePanel.gameObject.SetActive(isGuild);
			if (isGuild)
			{
				m_guildTimeLinePanel.BeforeDisplay();
				return m_guildTimeLinePanel.ReloadTweet(m_targetGuild.guildId, aReload);
			}
			return m_followPanel.ReloadTweet(aReload);
		}

		private void UpdateTabs()
		{
			var items = new List<TimeLineTabItem>();
			var privateTab = new TimeLineTabItem();
			privateTab.type = TimeLineTabItem.ETimeLineTabType.Private;
			// The private tab's label is the scene's; no text is set here.
			privateTab.name = string.Empty;
			privateTab.tabIndex = 0;
			privateTab.isSelected = (m_targetGuild == null);
			privateTab.isNew = m_isNewPrivate;
			items.Add(privateTab);

			var user = ObservableUserData.User;
			if (user != null && user.guildList != null)
			{
				foreach (var guild in user.guildList.Where(g => g.joinStatus == structure.Guild.JoinStatus.JOINED))
				{
					var tab = new TimeLineTabItem();
					tab.type = TimeLineTabItem.ETimeLineTabType.Guild;
					tab.name = guild.ShortName();
					tab.tabIndex = items.Count;
					tab.guild = guild;
					tab.isSelected = (m_targetGuild != null && m_targetGuild.guildId == guild.guildId);
					tab.isNew = m_newGuildIds.Contains(guild.guildId);
					items.Add(tab);
				}
			}

			m_tabList.DataSource = items;
			m_tabList.UpdateItems();
		}
	}
}
