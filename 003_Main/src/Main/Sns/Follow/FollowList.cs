/*
 * Fills an SNS timeline list with room invitations, tweets and their replies as one flat sequence
 * of SNSTweetItem rows. Each LoadPanelData overload takes either regular or guild tweets. A first
 * request clears the list and puts room invitations at its head, while later requests append.
 * AddNewTweet puts a new tweet at the top or places a reply after its thread. OnFollowComplete is
 * given to every tweet and reply item and refreshes the follow state of all shown rows.
 */
using Cps;
using Main.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Main.Sns.Follow
{
    public class FollowList : CustomListViewHeight<SNSTweetComponent, SNSTweetItem>
    {
        [SerializeField]
        ETimeLineType m_timeLineType = ETimeLineType.NONE;

        protected override void SetData(SNSTweetComponent component, SNSTweetItem item)
        {
            component.SetData(item);
        }

        protected override void ScrollUpdate()
        {
            if (components.Count == 0) return;
            base.ScrollUpdate();
        }

        public void LoadPanelData( List<structure.TweetInfo> tweetList ,List<structure.RoomInfo> arenaRooms ,List<structure.RoomInfo> customRooms , bool aIsFirstRequest )
        {
            DataSource.BeginUpdate();
            if (aIsFirstRequest)
            {
                // Invitations go in only on a first request, ahead of any tweet, so later pages do
                // not repeat them.
                DataSource.Clear();
                // ツイート一覧取得に失敗した場合は、ボタンは表示させる。
                _addInviteArena(arenaRooms);
                _addInviteCustom(customRooms);
            }

            // Threads are ordered newest first, and within each thread the replies run oldest
            // first right after their tweet; for tweets at 10:00 and 11:00, the 11:00 thread comes
            // first.
            var tweets = tweetList.OrderByDescending(x => x.date).ToList();
            for (int index = 0; index < tweets.Count; index++)
            {
                var data = tweets[index];
                var item = new SNSTweetItem(data, m_timeLineType);
                item.OnFollowComplete = OnFollowComplete;
                Add(item);
                var replies = data.reply.OrderBy(x => x.date).ToList();
                for (var i = 0; i < replies.Count; i++)
                {
                    var reply = replies[i];
                    // isLast marks only the final reply of a thread; it compares against the
                    // unsorted reply count, which equals the sorted list's length.
                    bool isLast = (i == (data.reply.Count - 1));
                    item = new SNSTweetItem(data, reply, isLast, m_timeLineType);
                    item.OnFollowComplete = OnFollowComplete;
                    Add(item);
                }
            }
            CalculateMaxVisibleItems();
            DataSource.EndUpdate();
        }

        public void LoadPanelData(List<structure.GuildTweetInfo> tweetList ,List<structure.RoomInfo> arenaRooms ,List<structure.RoomInfo> customRooms , bool aIsFirstRequest )
        {
            DataSource.BeginUpdate();
            if (aIsFirstRequest)
            {
                DataSource.Clear();
                // ツイート一覧取得に失敗した場合は、ボタンは表示させる。
                _addInviteArena(arenaRooms);
                _addInviteCustom(customRooms);
            }

            var GuildTweets = tweetList.OrderByDescending(x => x.date).ToList();
            for (int index = 0; index < GuildTweets.Count; index++)
            {
                var data = GuildTweets[index];
                var item = new SNSTweetItem(data, m_timeLineType);
                item.OnFollowComplete = OnFollowComplete;
                Add(item);
                var replies = data.reply.OrderBy(x => x.date).ToList();
                for (var i = 0; i < replies.Count; i++)
                {
                    var reply = replies[i];
                    bool isLast = (i == (data.reply.Count - 1));
                    item = new SNSTweetItem(data, reply, isLast, m_timeLineType);
                    item.OnFollowComplete = OnFollowComplete;
                    Add(item);
                }
            }

            // Unlike the regular overload, this one also deactivates every active component, moves
            // them into componentsCache, passes each cached one to Free and empties components.
            components.ForEach(DeactivateComponent);
            componentsCache.AddRange(components);
            componentsCache.ForEach(Free);
            components.Clear();

            CalculateMaxVisibleItems();
            DataSource.EndUpdate();
        }

        private void _addInviteArena( List<structure.RoomInfo> arenaRooms )
        {
                
            // 一覧取得していた場合は、
            foreach( structure.RoomInfo room in arenaRooms )
            {
                Main.Sns.Highlight.BattleRoomItem arena = new Main.Sns.Highlight.BattleRoomItem();

                arena.isArena      = true;
                arena.date         = room.time;
                arena.arenaType    = room.roomType;
                arena.roomId       = room.roomId;
                arena.userId       = room.userId;
                arena.userName     = room.userName;
                arena.userIcon     = room.userIcon;
                arena.userMessage  = room.userMessage;

                // Room items get no OnFollowComplete callback, unlike tweet and reply items.
                SNSTweetItem roomItem = new SNSTweetItem( arena , m_timeLineType );
                Add(roomItem);
            }

        }

        private void _addInviteCustom( List<structure.RoomInfo> customRooms )
        {
                
            // 一覧取得していた場合は、
            foreach( structure.RoomInfo room in customRooms )
            {
                Main.Sns.Highlight.BattleRoomItem custom = new Main.Sns.Highlight.BattleRoomItem();

                // Custom rooms set isArena false and copy no arenaType; arena rooms also copy
                // roomType.
                custom.isArena      = false;
                custom.date         = room.time;
                custom.roomId       = room.roomId;
                custom.userId       = room.userId;
                custom.userName     = room.userName;
                custom.userIcon     = room.userIcon;
                custom.userMessage  = room.userMessage;

                SNSTweetItem roomItem = new SNSTweetItem( custom , m_timeLineType );
                Add(roomItem);
            }

        }
        
        public void AddNewTweet(structure.TweetInfo tweet, bool isReply)
        {
            SNSTweetItem item;
            // A new top-level tweet goes to index 0, the top of the newest-first order.
            if(isReply == false)
            {
                item = new SNSTweetItem(tweet, m_timeLineType);
                item.OnFollowComplete = OnFollowComplete;
                DataSource.Insert(0, item);
                CalculateMaxVisibleItems();
            }
            else
            {
                // Only the first entry of tweet.reply is used as the new reply.
                var reply = tweet.reply[0];
                DataSource.BeginUpdate();
                // Walks from the end, so the first match is the last row with this tweetId, and
                // the reply lands after it. With rows [T1, R1a, R1b, T2], a reply to T1 first
                // matches R1b at index 2 and is inserted at 3. The lambda returns false after the
                // insert and true while still searching.
                DataSource.ForEachReverse( ( d, i ) => 
                {
                    if( d.tweetId == tweet.id )
                    {
                        item = new SNSTweetItem(tweet, reply, true, m_timeLineType);
                        item.OnFollowComplete = OnFollowComplete;
                        DataSource.Insert(i + 1, item);

                        // 最新のリプライを見えなくする
                        DataSource[i].replyButton = false;

                        DataSource.EndUpdate();
                        CalculateMaxVisibleItems();
                        ScrollTo(i + 1);

                        return false;
                    }
                    return true;
                });
            }
        }

        public void AddNewTweet(structure.GuildTweetInfo tweet, bool isReply)
        {
            SNSTweetItem item;
            if(isReply == false)
            {
                item = new SNSTweetItem(tweet, m_timeLineType);
                item.OnFollowComplete = OnFollowComplete;
                DataSource.Insert(0, item);
                CalculateMaxVisibleItems();
            }
            else
            {
                var GuildReply = tweet.reply[0];
                DataSource.BeginUpdate();
                DataSource.ForEachReverse( ( d, i ) => 
                {
                    // Guild threads are matched by seq instead of id; otherwise the steps are the
                    // same as in the regular overload.
                    if( d.tweetId == tweet.seq )
                    {
                        item = new SNSTweetItem(tweet, GuildReply, true, m_timeLineType);
                        item.OnFollowComplete = OnFollowComplete;
                        DataSource.Insert(i + 1, item);

                        // 最新のリプライを見えなくする
                        DataSource[i].replyButton = false;

                        DataSource.EndUpdate();
                        CalculateMaxVisibleItems();
                        ScrollTo(i + 1);

                        return false;
                    }
                    return true;
                });
            }
        }


        /// <summary>
        /// Refreshes every active component through UpdateFollowView, whichever item raised the
        /// callback.
        /// </summary>
        public void OnFollowComplete(SNSTweetItem item)
        {
            foreach(var c in components)
            {
                c.UpdateFollowView();
            }
        }
    }
}
