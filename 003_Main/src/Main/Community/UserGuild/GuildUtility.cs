using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.CacheData;
using Main.Common;
using Network.WebSocket;

namespace Main.Community.UserGuild
{
	/// <summary>What a guild row of a GuildList is for.</summary>
	public enum EGuildComponentType
	{
		/// <summary>Pick a guild to post to (only guilds the user may post in are listed).</summary>
		Post,
	}

	/// <summary>Helpers over the user's guild list (ObservableUserData.User.guildList).</summary>
	public static class GuildUtility
	{
		/// <summary>
		/// Sorts the user's guild list: the main guild first, then joined guilds, then the rest;
		/// by guild id within each.
		/// </summary>
		public static void SortMyGuildList()
		{
			var user = ObservableUserData.User;
			if (user == null || user.guildList == null)
			{
				return;
			}
			var sorted = user.guildList
				.OrderByDescending(g => g.isMainGuild)
				.ThenByDescending(g => g.joinStatus == structure.Guild.JoinStatus.JOINED)
				.ThenBy(g => g.guildId)
				.ToList();
			user.guildList.Clear();
			user.guildList.AddRange(sorted);
		}

		/// <summary>
		/// Copies detail info into the user's own entry for that guild when there is one, and
		/// returns the entry (else aInfo itself, or aTarget when aInfo is null).
		/// </summary>
		public static structure.Guild AddGuildInfo(structure.Guild aTarget, structure.Guild aInfo)
		{
			if (aInfo == null)
			{
				return aTarget;
			}
			var user = ObservableUserData.User;
			if (user != null && user.guildList != null)
			{
				int index = user.guildList.FindIndex(g => g.guildId == aInfo.guildId);
				if (index >= 0)
				{
					// The user's entry keeps its own main-guild flag; the rest comes from the server.
					aInfo.isMainGuild = user.guildList[index].isMainGuild;
					user.guildList[index] = aInfo;
				}
			}
			return aInfo;
		}

		/// <summary>Rows for the user's guilds, for the given use; aOnTap runs when a row is tapped.</summary>
		public static List<GuildItem> GetGuildList(EGuildComponentType aType, Action<GuildItem> aOnTap)
		{
			var result = new List<GuildItem>();
			var user = ObservableUserData.User;
			if (user == null || user.guildList == null)
			{
				return result;
			}
			foreach (var guild in user.guildList)
			{
				if (aType == EGuildComponentType.Post && !guild.CanPost())
				{
					continue;
				}
				result.Add(new GuildItem(guild, aType, aOnTap));
			}
			return result;
		}

		/// <summary>The label of the lowest battle rank allowed to join.</summary>
		public static string GetJoinRankToString(structure.BattleRank aRank)
		{
			return aRank.ToString();
		}

		/// <summary>
		/// Shows the error; when the server says the user is no longer a member of aGuild, the
		/// guild is removed from the user's list and the view goes back.
		/// </summary>
		public static void DispErrorAndBackIfNotJoin(structure.Guild aGuild, Exception e)
		{
			Singleton<MainControl>.Instance.ShowInfomationDialog(e, () =>
			{
				var re = e as ResultException;
				if (re == null || aGuild == null)
				{
					return;
				}
				if (re.Result() == packet.Result.USER_GUILD_NOT_MEMBER || re.Result() == packet.Result.USER_GUILD_NOT_MEMBER_PROCESSES)
				{
					ObservableUserData.User.guildList.RemoveAll(g => g.guildId == aGuild.guildId);
					Singleton<MainControl>.Instance.OnClickBackButton();
				}
			});
		}
	}

	/// <summary>One guild row: the guild, what the row is for and the tap handler.</summary>
	public class GuildItem
	{
		public structure.Guild GuildInfo;
		public EGuildComponentType Type;
		public Action<GuildItem> OnTap;

		public GuildItem(structure.Guild aGuild, EGuildComponentType aType, Action<GuildItem> aOnTap)
		{
			GuildInfo = aGuild;
			Type = aType;
			OnTap = aOnTap;
		}
	}

	/// <summary>A guild row: icon, name and member count; tapping runs the item's handler.</summary>
	public class GuildComponent : FixedListPanelComponent<GuildItem>
	{
		[SerializeField] private GuildInfo m_guildInfo;
		[SerializeField] private Button m_button;

		protected override void Start()
		{
			base.Start();
			m_button.OnClickAsObservable().Subscribe(_ =>
			{
				if (Item != null && Item.OnTap != null)
				{
					Item.OnTap(Item);
				}
			}).AddTo(this);
		}

		public override void SetData(GuildItem item)
		{
			Item = item;
			m_guildInfo.SetData(item.GuildInfo);
		}
	}

	/// <summary>The list of guild rows.</summary>
	public class GuildList : FixedListPanel<GuildComponent, GuildItem>
	{
		public void SetData(List<GuildItem> aItems)
		{
			DataSource = new List<GuildItem>(aItems);
			UpdateItems();
		}
	}

	/// <summary>A guild's icon, name, short name and member count.</summary>
	public class GuildInfo : MonoBehaviour
	{
		[SerializeField] private GuildIcon m_icon;
		[SerializeField] private Text m_txtName;
		[SerializeField] private Text m_txtShortName;
		[SerializeField] private Text m_txtMemberNum;

		public structure.Guild Guild { get; private set; }

		public void SetData(structure.Guild aGuild)
		{
			Guild = aGuild;
			if (aGuild == null)
			{
				m_icon.SetDefault();
				m_txtName.text = string.Empty;
				m_txtShortName.text = string.Empty;
				m_txtMemberNum.text = string.Empty;
				return;
			}
			m_icon.SetData(aGuild.iconId);
			m_txtName.text = aGuild.Name();
			m_txtShortName.text = aGuild.ShortName();
			m_txtMemberNum.text = aGuild.MemberNum().ToString();
		}
	}

	/// <summary>A guild icon choice: the icon id, whether it is selected, and the tap handler (gets the id).</summary>
	public class GuildIconItem
	{
		public int IconId;
		public AcMasterDataExItemGuildIconRecord Record;
		public bool IsSelected;
		public Action<int> OnTap;

		public GuildIconItem(AcMasterDataExItemGuildIconRecord aRecord, bool aIsSelected, Action<int> aOnTap)
		{
			Record = aRecord;
			IconId = (aRecord != null) ? aRecord.id : 0;
			IsSelected = aIsSelected;
			OnTap = aOnTap;
		}

		public GuildIconItem(int aIconId, bool aIsSelected, Action<int> aOnTap)
		{
			IconId = aIconId;
			IsSelected = aIsSelected;
			OnTap = aOnTap;
		}
	}

	/// <summary>Shows one guild icon choice; tapping passes its id to the handler.</summary>
	public class GuildIconComponent : FixedListPanelComponent<GuildIconItem>
	{
		[SerializeField] private GuildIcon m_icon;
		[SerializeField] private GameObject m_goSelected;
		[SerializeField] private Button m_button;

		protected override void Start()
		{
			base.Start();
			m_button.OnClickAsObservable().Subscribe(_ =>
			{
				if (Item != null && Item.OnTap != null)
				{
					Item.OnTap(Item.IconId);
				}
			}).AddTo(this);
		}

		public override void SetData(GuildIconItem item)
		{
			Item = item;
			m_icon.SetData(item.IconId);
			m_goSelected.SetActive(item.IsSelected);
		}
	}

	/// <summary>The guild icon choices.</summary>
	public class GuildIconList : FixedListPanel<GuildIconComponent, GuildIconItem>
	{
		public void SetData(List<GuildIconItem> aItems)
		{
			DataSource = new List<GuildIconItem>(aItems);
			UpdateItems();
		}

		/// <summary>Marks the choice with this icon id as the selected one.</summary>
		public void UpdateSelection(int aIconId)
		{
			DataSource.ForEach(x => x.IsSelected = (x.IconId == aIconId));
			UpdateItems();
		}
	}

	/// <summary>A small guild emblem: the guild (null for none), whether it can be tapped, the tap handler.</summary>
	public class GuildMiniIconItem
	{
		public structure.Guild Guild;
		public bool IsEnable;
		public Action<structure.Guild> OnTap;

		public GuildMiniIconItem(structure.Guild aGuild, bool aIsEnable, Action<structure.Guild> aOnTap)
		{
			Guild = aGuild;
			IsEnable = aIsEnable;
			OnTap = aOnTap;
		}
	}

	/// <summary>Shows a small guild emblem; greyed out (default icon, not tappable) without a guild.</summary>
	public class GuildMiniIconComponent : FixedListPanelComponent<GuildMiniIconItem>
	{
		[SerializeField] private GuildIcon m_icon;
		[SerializeField] private Button m_button;

		protected override void Start()
		{
			base.Start();
			m_button.OnClickAsObservable().Subscribe(_ =>
			{
				if (Item != null && Item.IsEnable && Item.OnTap != null)
				{
					Item.OnTap(Item.Guild);
				}
			}).AddTo(this);
		}

		public override void SetData(GuildMiniIconItem item)
		{
			Item = item;
			if (item.Guild != null)
			{
				m_icon.SetData(item.Guild.iconId);
			}
			else
			{
				m_icon.SetDefault();
			}
			m_button.interactable = item.IsEnable && item.OnTap != null;
		}
	}

	/// <summary>A row of small guild emblems.</summary>
	public class GuildMiniIconList : FixedListPanel<GuildMiniIconComponent, GuildMiniIconItem>
	{
		public void SetData(List<GuildMiniIconItem> aItems)
		{
			DataSource = new List<GuildMiniIconItem>(aItems);
			UpdateItems();
		}

		public void Clear()
		{
			DataSource.Clear();
			UpdateItems();
		}
	}

	/// <summary>
	/// Opens the guild screens on the view stack: the guild top (one guild) and the guild search.
	/// The return handler of ShowTop runs once the user has gone back from the guild top.
	/// </summary>
	public class GuildMenuManager : Singleton<GuildMenuManager>
	{
		[SerializeField] private MainContentView m_viewTop;
		[SerializeField] private MainContentView m_viewSearch;

		public structure.Guild TargetGuild { get; private set; }

		private IDisposable m_returnWatch;

		public void ShowTop(bool aIsStack, structure.Guild aGuild, Action aOnReturn)
		{
			TargetGuild = aGuild;
			_show(m_viewTop, aIsStack);

			if (m_returnWatch != null)
			{
				m_returnWatch.Dispose();
				m_returnWatch = null;
			}
			if (aOnReturn != null)
			{
				bool shown = false;
				m_returnWatch = Singleton<MainControl>.Instance.OnViewChangedAsObservable2().Subscribe(v =>
				{
					if (v == m_viewTop)
					{
						shown = true;
					}
					else if (shown)
					{
						m_returnWatch.Dispose();
						m_returnWatch = null;
						aOnReturn();
					}
				});
			}
		}

		public void ShowSearch(bool aIsStack)
		{
			_show(m_viewSearch, aIsStack);
		}

		private static void _show(MainContentView aView, bool aIsStack)
		{
			if (aIsStack)
			{
				aView.Show();
			}
			else
			{
				aView.ShowNoStack();
			}
		}
	}
}
