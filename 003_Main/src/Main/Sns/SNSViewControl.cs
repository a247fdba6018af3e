/*
 * Gives other code read-only access to the SNS screen's panels and views through getters over
 * serialized fields. Each reference is set in the inspector and cannot be reassigned from code
 * through these properties. TimeRewardComponent reaches the home view through this class to read
 * and update the reward count and to remove an opened time-reward slot.
 */
using UnityEngine;
using Network.WebSocket;

namespace Main.Sns {
    public class SNSViewControl : MonoBehaviour {
      	/// <summary>
      	/// Home is the view whose RewardNum, UpdateRewardBox and RemoveTimeRewardItemById are
      	/// called by TimeRewardComponent after a reward is opened.
      	/// </summary>
      	[SerializeField]
		private SNSHomeView m_Home;
        public SNSHomeView Home
        {
            get { return m_Home; }
        }
        
        [SerializeField]
        private Highlight.HighlightView m_Highlight;
        public Highlight.HighlightView Highlight{
            get { return m_Highlight; }
        }
        
        /// <summary>
        /// TimeLine and Follow are separate references of different types: TimeLine is a
        /// FollowPanel and Follow is a FollowListView.
        /// </summary>
        [SerializeField]
		private Follow.FollowPanel m_TimeLine;
        public Follow.FollowPanel TimeLine
        {
            get { return m_TimeLine; }
        }
        
        [SerializeField]
        private Follow.GuildTimeLinePanel m_GuildTimeLine;
        public Follow.GuildTimeLinePanel GuildTimeLine{
            get { return m_GuildTimeLine; }
        }
        
        [SerializeField]
        private Mission.MissionPanel m_Mission;
        public Mission.MissionPanel Mission{
            get { return m_Mission; }
        }
        
        [SerializeField]
        private RewardBox.RewardBoxView m_RewardBox;
        public RewardBox.RewardBoxView RewardBox{
            get { return m_RewardBox; }
        }

        [SerializeField]
        private Main.Community.CommunityPanel m_Community;
        public Main.Community.CommunityPanel Community{
            get { return m_Community; }
        }
        
        [SerializeField]
        private Main.Community.User.FollowListView m_Follow;
        public Main.Community.User.FollowListView Follow{
            get { return m_Follow; }
        }
        
        [SerializeField]
        private Main.Community.User.FollowerListView m_Follower;
        public Main.Community.User.FollowerListView Follower{
            get { return m_Follower; }
        }
        
        [SerializeField]
        private Main.Community.User.SearchUserView m_SearchUser;
        public Main.Community.User.SearchUserView SearchUser{
            get { return m_SearchUser; }
        }
        
        [SerializeField]
        private Main.Community.User.FriendInviteView m_FriendInvite;
        public Main.Community.User.FriendInviteView FriendInvite{
            get { return m_FriendInvite; }
        }
        
       	public void BeforeInit() {
       	}
        
        public void Init() {
        }
    }
}
