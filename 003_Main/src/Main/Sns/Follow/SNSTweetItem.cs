/*
 * Holds one row of the timeline lists, built from a general tweet, a reply to one, a battle room,
 * or a guild tweet or reply, with the Height the list widget uses for layout. Reply rows keep the
 * parent tweet's id (seq for guild tweets) as tweetId, so paging from a reply row uses its parent
 * as the offset. replyButton is true for a top-level tweet only when it has no replies; for reply
 * rows the caller decides.
 */
using System;
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;

namespace Main.Sns.Follow
{
    [Serializable]
    public class SNSTweetItem : IItemHeight
    {
        public bool isReply;
        public long tweetId;
        public int userId;
        public int guildId;
        public int date;
        public string name;
        public int iconNo;
        public string content;
        public bool replyButton;
        /// <summary>
        /// Not set by any constructor; left for the list code to assign.
        /// </summary>
        public Action<SNSTweetItem> OnFollowComplete;
        /// <summary>
        /// Non-null only for battle-room rows; all tweet constructors set it to null.
        /// </summary>
        public Main.Sns.Highlight.BattleRoomItem m_BattleRoom;
        public ETimeLineType timeLineType;

        /// <summary>
        /// Starts empty. The guild tweet constructor sets it to a single 0, and the guild reply
        /// constructor leaves it empty.
        /// </summary>
        public List<int> hashTag = new List<int>();

        public float Height { get; set; }
        /// <summary>
        /// Evaluated on every access against the cached follow data, so it follows follow changes
        /// without rebuilding the item.
        /// </summary>
        public bool IsFollow { get { return CacheData.ObservableUserData.IsFollow(userId); } }
        public bool IsMine { get { return userId == CacheData.ObservableUserData.User.userId; } }

        public SNSTweetItem(structure.TweetInfo ti, ETimeLineType type) {
            isReply = false;

            tweetId = ti.id;
            userId = ti.userId;
            date = ti.date;
            name = ti.Name();
            iconNo = ti.icon;
            content = ti.Message();
            this.hashTag = ti.hashTag;

            int replySize = ti.reply.Count;
            replyButton = (replySize == 0);

            m_BattleRoom = null;
            this.timeLineType = type;
        }

        public SNSTweetItem(structure.TweetInfo ti, structure.TweetInfo.Reply ri, bool replyButton, ETimeLineType type) {
            isReply = true;

            tweetId = ti.id;
            userId = ri.userId;
            date = ri.date;
            name = ri.Name();
            iconNo = ri.icon;
            content = ri.Message();
            this.hashTag = ri.hashTag;
            this.replyButton = replyButton;

            m_BattleRoom = null;
            this.timeLineType = type;
        }

        /// <summary>
        /// Only userId and timeLineType are filled; tweetId, date, name and content keep their
        /// defaults.
        /// </summary>
        public SNSTweetItem(Main.Sns.Highlight.BattleRoomItem battleRoom, ETimeLineType type) {
            m_BattleRoom = battleRoom;
            isReply = false;
            userId = battleRoom.userId;
            this.timeLineType = type;
        }

        public SNSTweetItem(structure.GuildTweetInfo ti, ETimeLineType type) {
            this.isReply = false;

            this.guildId = ti.guildId;
            this.tweetId = ti.seq;
            this.userId = ti.userId;
            this.date = ti.date;
            this.name = ti.Name();
            this.iconNo = ti.icon;
            this.content = ti.Message();
            // Guild tweets carry no hashtags, so a single 0 entry is stored.
            this.hashTag = new List<int> { 0 };

            var replySize = ti.reply.Count;
            this.replyButton = (replySize == 0);

            m_BattleRoom = null;
            this.timeLineType = type;
        }

        public SNSTweetItem(structure.GuildTweetInfo ti, structure.GuildTweetInfo.GuildTweetReply ri, bool replyButton, ETimeLineType type) {
            this.isReply = true;

            this.guildId = ti.guildId;
            this.tweetId = ti.seq;
            this.userId = ri.userId;
            this.date = ri.date;
            this.name = ri.Name();
            this.iconNo = ri.icon;
            this.content = ri.Message();
            this.replyButton = replyButton;

            m_BattleRoom = null;
            this.timeLineType = type;
        }
    }
}
