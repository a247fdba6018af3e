using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using Main.Common;

namespace Main.Sns
{
	/// <summary>
	/// A panel of the SNS home (timeline, guild timeline, missions): it can be shown and reloaded,
	/// cleared, refreshed by dragging past its top, and says when it last loaded.
	/// </summary>
	public interface SNSPanelView
	{
		ScrollRect GetScrollRect();
		DateTime LastUpdate();
		void ClearItems();
		void SetVisible(bool reload);
	}

	/// <summary>A dated message shown in the home screen's timeline balloon.</summary>
	public class TweetListBalloonData<TDate, TMessage>
	{
		public TDate date;
		public TMessage message;

		public TweetListBalloonData(TDate aDate, TMessage aMessage)
		{
			date = aDate;
			message = aMessage;
		}
	}
}

namespace Main.Sns.Highlight
{
	/// <summary>A room invitation (arena or custom) listed in a timeline.</summary>
	public class BattleRoomItem
	{
		public bool isArena;
		public int date;
		public int arenaType;
		public int roomId;
		public int userId;
		public string userName;
		public int userIcon;
		public string userMessage;
	}

	/// <summary>
	/// The highlight (news) page of the home screen: the news of the information table (unread ones
	/// marked new), the login-streak reward reserved for the next day and the member's login reward.
	/// </summary>
	public class HighlightView : MainContentView
	{
		[SerializeField] private LoginRewardPanel m_LoginRewardPanel;
		[SerializeField] private PrimeRewardPanel m_PrimeRewardPanel;
		[SerializeField] private NomalListPanel<SNSInfoComponent, SNSInfoItem> m_InfoList;

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.WhenAll(
				Main.CacheData.ObservableMasterData.Load<AcMasterDataReward>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataRewardLoginStraight>(),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.REWARD),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN))
				.Select(_ =>
				{
					var highlight = Main.CacheData.ObservableUserData.Highlight ?? new message.ResGetHighlight();
					m_LoginRewardPanel.SetData(highlight);
					m_PrimeRewardPanel.SetData(highlight);
					var unread = AcSave.LoadHomeValues<int>(ESaveId.HomeUnreadHighlight);
					m_InfoList.DataSource = Singleton<AcMasterDataInfomation>.Instance.GetVisibleList()
						.Select(i => new SNSInfoItem(i, unread.Contains(i.id))).ToList();
					m_InfoList.UpdateItems();
					return true;
				});
		}
	}
}

namespace Main.Sns.RewardBox
{
	/// <summary>The reward box page of the home screen; GetReward shows rewards just received.</summary>
	public class RewardBoxView : MainContentView
	{
		/// <summary>
		/// Takes the user's money and exp that the server replaced (aOverwrite) into the cached user
		/// and the header, then shows the rewards received, one page per reward id (SimpleRewardGet);
		/// with no ids nothing is shown.
		/// </summary>
		public static void GetReward(structure.RewardOverwrite aOverwrite, List<int> aRewardIdList)
		{
			if (aOverwrite != null)
			{
				Main.CacheData.ObservableUserData.User.moneyCharge = aOverwrite.moneyCharge;
				Main.CacheData.ObservableUserData.User.moneyFree = aOverwrite.moneyFree;
				Main.CacheData.ObservableUserData.User.exp = aOverwrite.totalUserExp;
				Singleton<MainControl>.Instance.PlayerInfo().UpdateView();
			}
			if (aRewardIdList == null || aRewardIdList.Count == 0)
			{
				return;
			}
			Singleton<Main.Windows.WindowsManager>.Instance.Show<Main.Windows.SimpleRewardGet, Main.Windows.SimpleRewardGet.Item>(
				Main.Windows.SimpleRewardGet.Item.Create(new List<int>(aRewardIdList)));
		}
	}
}

namespace Main.Community
{
	/// <summary>One row of a player list: the player's profile and whether the user follows them.</summary>
	public class ProfileItem
	{
		public structure.Profile user;
		public bool follow;
	}

	/// <summary>The community page of the home screen (follow lists, search, friend invitation).</summary>
	public class CommunityPanel : MonoBehaviour
	{
		public Button m_ButtonFollow;
		public Button m_ButtonFollower;
		public Button m_ButtonSearchUser;
		public Button m_ButtonFriendInvite;

		private void Start()
		{
			var views = Singleton<MainControl>.Instance.SNSViewControl;
			m_ButtonFollow.OnClickAsObservable().Subscribe(_ => views.Follow.Show()).AddTo(this);
			m_ButtonFollower.OnClickAsObservable().Subscribe(_ => views.Follower.Show()).AddTo(this);
			m_ButtonSearchUser.OnClickAsObservable().Subscribe(_ => views.SearchUser.Show()).AddTo(this);
			m_ButtonFriendInvite.OnClickAsObservable().Subscribe(_ => views.FriendInvite.Show()).AddTo(this);
		}
	}
}
