// Stand-in game server: the home screen's requests (follows, time rewards, highlight, missions,
// tweets, login rewards, rankings).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        readonly List<structure.TweetInfo> tweets = new List<structure.TweetInfo>();
        long nextTweetId = 1;

        // ---- follows ----

        structure.UserFollowProfile FollowProfile(Account a, int userId)
        {
            return new structure.UserFollowProfile { profile = ProfileOf(Find(userId).user), favoriteFlg = a.follows[userId] };
        }

        public message.ResGetFollowList GetFollowList(message.ReqGetFollowList req, Lobby client)
        {
            var a = Me(client);
            var res = new message.ResGetFollowList();
            foreach (var id in a.follows.Keys) res.userFollowProfile.Add(FollowProfile(a, id));
            return res;
        }

        public message.ResGetFollowerList GetFollowerList(message.ReqGetFollowerList req, Lobby client)
        {
            var me = Me(client);
            var res = new message.ResGetFollowerList();
            foreach (var a in accounts.Values) if (a.follows.ContainsKey(me.user.userId)) res.profile.Add(ProfileOf(a.user));
            return res;
        }

        /// <summary>Follows a player, up to the player's follow limit.</summary>
        structure.UserFollowProfile Follow(Account a, int userId)
        {
            var other = Find(userId);
            if (userId == a.user.userId || a.follows.ContainsKey(userId)) throw new ServerError(packet.Result.ERROR);
            if (a.follows.Count >= FollowLimit(a)) throw new ServerError(packet.Result.ERROR);
            a.follows[userId] = false;
            a.user.followNum = a.follows.Count;
            other.user.followerNum++;
            return FollowProfile(a, userId);
        }

        /// <summary>A fixture (tests, --follow): the first player (by SNO) follows the others.</summary>
        public void AddFollows(string sno, params string[] snos)
        {
            foreach (var other in snos) Follow(Find(userIdBySno[sno]), userIdBySno[other]);
        }

        public message.ResFollow Follow(message.ReqFollow req, Lobby client)
        {
            return new message.ResFollow { userFollowProfile = Follow(Me(client), req.userId) };
        }

        /// <summary>The player whose friend code this is and the one who typed it follow each other.</summary>
        public message.ResFriendInvite FriendInvite(message.ReqFriendInvite req, Lobby client)
        {
            var me = Me(client);
            var other = accounts.Values.FirstOrDefault(x => x.user.friendCode == req.friendCode);
            if (other == null) throw new ServerError(packet.Result.ERROR);
            var res = new message.ResFriendInvite { followUserProfile = Follow(me, other.user.userId) };
            if (!other.follows.ContainsKey(me.user.userId) && other.follows.Count < FollowLimit(other)) Follow(other, me.user.userId);
            res.followUserProfile.profile = ProfileOf(other.user);
            return res;
        }

        public message.ResRemoveFollow RemoveFollow(message.ReqRemoveFollow req, Lobby client)
        {
            var a = Me(client);
            if (!a.follows.Remove(req.userId)) throw new ServerError(packet.Result.ERROR);
            a.user.followNum = a.follows.Count;
            Account other;
            if (accounts.TryGetValue(req.userId, out other) && other.user.followerNum > 0) other.user.followerNum--;
            return new message.ResRemoveFollow();
        }

        public message.ResChangeFavoriteFollow ChangeFavoriteFollow(message.ReqChangeFavoriteFollow req, Lobby client)
        {
            var a = Me(client);
            if (!a.follows.ContainsKey(req.userId)) throw new ServerError(packet.Result.ERROR);
            a.follows[req.userId] = req.favoriteFlg;
            return new message.ResChangeFavoriteFollow();
        }

        /// <summary>Players whose name contains the words, or whose friend code is the words.</summary>
        public message.ResSearchUser SearchUser(message.ReqSearchUser req, Lobby client)
        {
            var me = Me(client);
            var res = new message.ResSearchUser();
            var w = req.words ?? "";
            foreach (var a in accounts.Values)
                if (a != me && w.Length > 0 && (a.user.name.Contains(w) || a.user.friendCode == w)) res.profile.Add(ProfileOf(a.user));
            return res;
        }

        /// <summary>Players not followed yet, the most recently logged in first.</summary>
        public message.ResGetRecommendUser GetRecommendUser(message.ReqGetRecommendUser req, Lobby client)
        {
            var me = Me(client);
            var res = new message.ResGetRecommendUser();
            foreach (var a in accounts.Values.Where(x => x != me && !me.follows.ContainsKey(x.user.userId)).OrderByDescending(x => x.user.lastLogin).Take(req.limit > 0 ? req.limit : 10))
                res.recommendUser.Add(new message.ResGetRecommendUser.RecommendUser { profile = ProfileOf(a.user), recommendType = 0 });
            return res;
        }

        /// <summary>
        /// The player's follow limit, as the client reads it (AcMasterDataAll.GetMaxFollowNum): the
        /// ACCOUNT_FOLLOW_LIMIT param of the highest ACCOUNT_FOLLOW_UPGRADE tier (param2..6) their
        /// followers reach, else param1 (50 without the table).
        /// </summary>
        int FollowLimit(Account a)
        {
            int tier = 1;
            for (int i = 2; i <= 6; i++)
                if (a.user.followerNum >= AllParam("ACCOUNT_FOLLOW_UPGRADE", i)) tier = i;
            var v = AllParam("ACCOUNT_FOLLOW_LIMIT", tier);
            return v > 0 ? (int)v : 50;
        }

        /// <summary>param1 (or paramN) of a row of the AcMasterDataAll table, or 0.</summary>
        static double AllParam(string name, int param = 1)
        {
            if (allMaster == null) allMaster = Master("All");
            foreach (var r in allMaster)
            {
                System.Text.Json.JsonElement n, p;
                if (r.TryGetProperty("name", out n) && n.GetString() == name && r.TryGetProperty("param" + param, out p)) return p.GetDouble();
            }
            return 0;
        }

        static List<System.Text.Json.JsonElement> allMaster;

        // ---- time rewards ----

        /// <summary>JST wall time as the client parses it (ServerDateTime.FromString).</summary>
        static string JstString(DateTime utc)
        {
            return utc.AddHours(9).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The slots the time-reward window shows; those past the player's own are locked.</summary>
        const int TimeRewardSlots = 4;

        /// <summary>
        /// The slots the player may fill, as the client counts them (AcMasterDataAccount.TimeRewardSlot):
        /// ACCOUNT_INIT_PARAM01's param1, and for a member the tm_slot of their level's cps_Param_Account row.
        /// </summary>
        int PlayerSlots(Account a)
        {
            int slots = (int)AllParam("ACCOUNT_INIT_PARAM01");
            if (a.user.primeEndDate > UnixNow()) slots += IntOf(Master("Account").Last(r => IntOf(r, "exp") <= a.user.exp), "tm_slot");
            return slots;
        }

        /// <summary>
        /// A new time reward in the player's first free slot: its countdown is the minutes of its type
        /// in REWARD_DATA_OPEN_MINUTES (param1 for type 0, param2 for type 1, ...; 60 without the
        /// table); none when all their slots are taken.
        /// </summary>
        structure.TimeReward NewTimeReward(Account a)
        {
            int index = Enumerable.Range(0, PlayerSlots(a)).FirstOrDefault(i => !a.timeRewards.Any(t => t.index == i), -1);
            if (index < 0) return null;
            var type = (structure.TimeReward.Type)random.Next(0, 4);
            var tr = new structure.TimeReward
            {
                index = index, type = type, state = structure.TimeReward.State.waiting,
                attr = (structure.AttributeType)random.Next(0, 6),
                completedDate = JstString(DateTime.UtcNow.AddMinutes(RewardMinutes(type))),
            };
            a.timeRewards.Add(tr);
            return tr;
        }

        static double RewardMinutes(structure.TimeReward.Type type)
        {
            var v = AllParam("REWARD_DATA_OPEN_MINUTES", (int)type + 1);
            return v > 0 ? v : 60;
        }

        /// <summary>A fixture (--exp): account exp the player has.</summary>
        public void GiveExp(int userId, int exp)
        {
            Find(userId).user.exp += exp;
        }

        /// <summary>A fixture (--due-rewards): time rewards in the free slots that are already due.</summary>
        public void GiveDueRewards(int userId, int count)
        {
            var a = Find(userId);
            for (int i = 0; i < count; i++)
            {
                var tr = NewTimeReward(a);
                if (tr != null) tr.completedDate = JstString(DateTime.UtcNow.AddSeconds(-1));
            }
        }

        /// <summary>Every slot, in order: the player's rewards (due ones complete) and the free slots as initial.</summary>
        public message.ResGetTimeReward GetTimeReward(message.ReqGetTimeReward req, Lobby client)
        {
            var a = Me(client);
            foreach (var t in a.timeRewards)
                if (t.state == structure.TimeReward.State.waiting && ServerDue(t)) t.state = structure.TimeReward.State.complete;
            var res = new message.ResGetTimeReward();
            for (int i = 0; i < TimeRewardSlots; i++)
                res.timeReward.Add(a.timeRewards.FirstOrDefault(t => t.index == i) ?? new structure.TimeReward { index = i, state = structure.TimeReward.State.initial });
            return res;
        }

        static bool ServerDue(structure.TimeReward t)
        {
            DateTime end;
            return DateTime.TryParse(t.completedDate, out end) && end <= DateTime.UtcNow.AddHours(9);
        }

        /// <summary>
        /// Opens a slot: when it is not due yet the client pays useMoney (at least REWARD_DATA_OPEN_MONEY
        /// per minute left). The reward is a card of the card table and exp; the slot is freed and
        /// answered as an empty (initial) one. The cps_Param_Account levels the exp passed are listed,
        /// each giving its reward (a member also its member reward).
        /// </summary>
        public message.ResOpenTimeReward OpenTimeReward(message.ReqOpenTimeReward req, Lobby client)
        {
            var a = Me(client);
            var tr = a.timeRewards.FirstOrDefault(t => t.index == req.index);
            if (tr == null) throw new ServerError(packet.Result.ERROR);
            if (!ServerDue(tr))
            {
                DateTime end;
                DateTime.TryParse(tr.completedDate, out end);
                double perMinute = AllParam("REWARD_DATA_OPEN_MONEY");
                int need = (int)Math.Ceiling((end - DateTime.UtcNow.AddHours(9)).TotalMinutes * (perMinute > 0 ? perMinute : 1));
                if (req.useMoney < need) throw new ServerError(packet.Result.ERROR);
                Pay(a, req.useMoney);
            }
            a.timeRewards.Remove(tr);
            var card = AddCard(a, DrawCard());
            int exp = 10 * ((int)tr.type + 1);
            var levels = Master("Account").Where(r => IntOf(r, "exp") > a.user.exp && IntOf(r, "exp") <= a.user.exp + exp).ToList();
            a.user.exp += exp;
            a.user.battleExp += exp;
            foreach (var row in levels)
            {
                GiveReward(a, IntOf(row, "reward_id_normal"));
                if (a.user.primeEndDate > UnixNow()) GiveReward(a, IntOf(row, "reward_id_prime"));
            }
            var res = new message.ResOpenTimeReward
            {
                cardInfo = card, timeReward = new structure.TimeReward { index = tr.index, state = structure.TimeReward.State.initial }, addCnt = 1, addUserExp = exp, addBattleExp = exp,
                totalUserExp = a.user.exp, totalBattleExp = a.user.battleExp, moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree,
                nowNewRewardCnt = a.timeRewards.Count,
            };
            res.levels.AddRange(levels.Select(r => IntOf(r, "level")));
            return res;
        }

        // ---- login-streak rewards (cps_Param_Reward_Login_Straight: three rewards to choose from a day) ----

        /// <summary>The JST day of a server time (seconds since 1970).</summary>
        static DateTime JstDay(int unix)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unix).UtcDateTime.AddHours(9).Date;
        }

        /// <summary>
        /// The player's entry of a streak record: its streak starts (today counted) the first time it is
        /// asked for. Today's reward is due when the last one was taken on an earlier day.
        /// </summary>
        structure.RewardLoginStraight LoginStreak(Account a, System.Text.Json.JsonElement record)
        {
            int id = IntOf(record, "id");
            var r = a.loginRewards.FirstOrDefault(x => x.rewardLoginStraightId == id);
            if (r == null)
                a.loginRewards.Add(r = new structure.RewardLoginStraight { rewardLoginStraightId = id, count = 1, lastDate = UnixNow(), reserveRewardId = IntOf(record, "rewardId00") });
            return r;
        }

        bool LoginRewardDue(structure.RewardLoginStraight r)
        {
            return JstDay(r.lastDate) < JstDay(UnixNow());
        }

        /// <summary>
        /// At login: each streak whose reward is due gives it (the reward reserved for today) and counts
        /// the day, so the user answered carries it; a copy marked isToday is kept for the highlight
        /// until the next day's reward is chosen.
        /// </summary>
        void GiveLoginRewards(Account a)
        {
            foreach (var record in Master("Reward_Login_Straight"))
            {
                var r = LoginStreak(a, record);
                if (!LoginRewardDue(r)) continue;
                GiveReward(a, r.reserveRewardId);
                r.count++;
                r.lastDate = UnixNow();
                a.loginRewardsToday.RemoveAll(x => x.rewardLoginStraightId == r.rewardLoginStraightId);
                a.loginRewardsToday.Add(new structure.RewardLoginStraight
                {
                    rewardLoginStraightId = r.rewardLoginStraightId, count = r.count, isToday = true, lastDate = r.lastDate,
                    reserveRewardId = r.reserveRewardId, reserveDate = r.reserveDate,
                });
            }
        }

        /// <summary>A fixture (--login-days): each streak has run for that many days, the last one yesterday, so today's is due.</summary>
        public void GiveLoginStreak(int userId, int days)
        {
            if (days <= 0) return;
            var a = Find(userId);
            foreach (var record in Master("Reward_Login_Straight"))
            {
                var r = LoginStreak(a, record);
                r.count = days;
                r.lastDate = UnixNow() - 24 * 3600;
            }
        }

        /// <summary>
        /// Reserves the reward the player picked (its id, from the record's column of that index) for the
        /// next day; today's reward (given at login) is no longer shown.
        /// </summary>
        public message.ResReserveLoginReward ReserveLoginReward(message.ReqReserveLoginReward req, Lobby client)
        {
            var a = Me(client);
            var record = Master("Reward_Login_Straight").Where(x => IntOf(x, "id") == req.rewardLoginStraightId).ToList();
            if (record.Count == 0 || req.rewardIndex < 0 || req.rewardIndex > 2) throw new ServerError(packet.Result.ERROR);
            var r = LoginStreak(a, record[0]);
            a.loginRewardsToday.RemoveAll(x => x.rewardLoginStraightId == r.rewardLoginStraightId);
            r.reserveRewardId = IntOf(record[0], "rewardId0" + req.rewardIndex);
            r.reserveDate = UnixNow();
            var res = new message.ResReserveLoginReward();
            res.rewardLoginStraightList.AddRange(a.loginRewards);
            return res;
        }

        /// <summary>Gives a reward of cps_Param_Reward: money (type 6) or account exp (type 7); other types are not kept here.</summary>
        void GiveReward(Account a, int rewardId)
        {
            foreach (var r in Master("Reward").Where(x => IntOf(x, "id") == rewardId))
            {
                if (IntOf(r, "type") == 6) a.user.moneyFree += IntOf(r, "value");
                if (IntOf(r, "type") == 7) a.user.exp += IntOf(r, "value");
            }
        }

        // ---- highlight, missions ----

        /// <summary>Per player, the ranking rewards (cps_Param_Reward ids) given and not shown yet.</summary>
        readonly Dictionary<int, List<int>> rankingRewards = new Dictionary<int, List<int>>();

        /// <summary>A fixture (--ranking-reward): a season's ranking reward, given to the player and not shown to them yet.</summary>
        public void GiveRankingReward(int userId, int rewardId)
        {
            if (rewardId <= 0) return;
            GiveReward(Find(userId), rewardId);
            List<int> list;
            if (!rankingRewards.TryGetValue(userId, out list)) rankingRewards[userId] = list = new List<int>();
            list.Add(rewardId);
        }

        /// <summary>The news and banner tables' version: the client is sent them while it has an older one.</summary>
        const int InfomationUpdate = 1;

        static string Rows(string name, string prefix = "cps_Param_")
        {
            return "[" + string.Join(",", Master(name, prefix).Select(e => e.GetRawText())) + "]";
        }

        /// <summary>
        /// The home's counts and news: missions new and achieved, due time rewards, the ranking rewards
        /// not shown yet (once), the followed players' tweets, the login streaks (today's given at login as a copy marked isToday until the next is chosen) and the news and
        /// banner tables when the client's are older.
        /// </summary>
        public message.ResGetHighlight GetHighlight(message.ReqGetHighlight req, Lobby client)
        {
            var a = Me(client);
            var missions = Missions(a);
            var res = new message.ResGetHighlight
            {
                battleRank = a.user.battleRank, battlePoint = a.user.battlePoint, followerNum = a.user.followerNum,
                isMaintenance = false, penaltyState = message.ResGetHighlight.PenaltyState.None,
                newMissionCnt = missions.Count(m => m.isNew), achievedMissionCnt = missions.Count(m => m.isCompleted),
                rewardCnt = a.timeRewards.Count(t => ServerDue(t)),
            };
            List<int> ranking;
            if (rankingRewards.TryGetValue(a.user.userId, out ranking))
            {
                res.rankingRewardList.AddRange(ranking);
                rankingRewards.Remove(a.user.userId);
            }
            var followed = new HashSet<int>(a.follows.Keys) { a.user.userId };
            res.tweetInfo.AddRange(tweets.Where(t => followed.Contains(t.userId)).OrderByDescending(t => t.id).Take(20));
            res.rewardLoginStraightList.AddRange(a.loginRewardsToday);
            foreach (var record in Master("Reward_Login_Straight")) res.rewardLoginStraightList.Add(LoginStreak(a, record));
            if (req.lastUpdateDate < InfomationUpdate)
                res.infomation = new message.ResGetHighlight.InfomationJson
                {
                    lastUpdate = InfomationUpdate, infomation = Rows("Infomation"), fixedBanner = Rows("Fix_Banner"),
                    rotationBanner = Rows("Rotation_Banner"), textInfomation = Rows("Infomation_jp", "cps_Text_"),
                };
            foreach (var room in customRooms.Values.Where(r => followed.Contains(r.hostId)))
                res.customRoom.Add(RoomInfoOf(room.roomId, 1, room.hostId, room.created));
            foreach (var room in arenaRooms.Values.Where(r => followed.Contains(r.hostId)))
                res.arenaRoom.Add(RoomInfoOf(room.roomId, 2, room.hostId, room.created));
            return res;
        }

        structure.RoomInfo RoomInfoOf(int roomId, int roomType, int hostId, int time)
        {
            var host = Find(hostId).user;
            return new structure.RoomInfo { roomId = roomId, roomType = roomType, time = time, userId = hostId, userName = host.name, userIcon = host.iconNo };
        }

        readonly HashSet<int> missionsGiven = new HashSet<int>();

        /// <summary>
        /// The player's missions: every row of cps_Param_Mission, given once. A mission's count comes
        /// from the player's state by its missionType (2: logged in, 500000: battles won, counted in
        /// battle points); it is completed when the count reaches param0.
        /// </summary>
        List<structure.Mission> Missions(Account a)
        {
            var rows = Master("Mission");
            if (missionsGiven.Add(a.user.userId))
                foreach (var row in rows)
                    a.missions.Add(new structure.Mission
                    {
                        missionId = IntOf(row, "id"), missionSeq = a.missions.Count + 1, missionType = structure.Mission.Type.ACHIEVEMENT,
                        accept_date = UnixNow(), isNew = true,
                    });
            foreach (var m in a.missions)
                foreach (var row in rows.Where(r => IntOf(r, "id") == m.missionId))
                {
                    int kind = IntOf(row, "missionType");
                    m.total = kind == 2 ? 1 : kind == 500000 ? a.user.battlePoint : m.total;
                    m.isCompleted = m.total >= IntOf(row, "param0");
                }
            return a.missions;
        }

        public message.ResGetMissionList GetMissionList(message.ReqGetMissionList req, Lobby client)
        {
            var missions = Missions(Me(client));
            var res = new message.ResGetMissionList();
            res.mission.AddRange(missions.Where(m => !req.completed || m.isCompleted));
            if (req.updateReadFlg) foreach (var m in missions) m.isNew = false;
            return res;
        }

        /// <summary>
        /// Takes a completed mission: its reward (reward00) is given and the mission is answered back, gone
        /// from the list, with the user's money and exp after the reward (rewardOverwrite).
        /// </summary>
        public message.ResTakeMissionReward TakeMissionReward(message.ReqTakeMissionReward req, Lobby client)
        {
            var a = Me(client);
            var m = req.mission == null ? null : Missions(a).FirstOrDefault(x => x.missionId == req.mission.missionId && x.missionSeq == req.mission.missionSeq);
            if (m == null || !m.isCompleted) throw new ServerError(packet.Result.ERROR);
            a.missions.Remove(m);
            foreach (var row in Master("Mission").Where(r => IntOf(r, "id") == m.missionId)) GiveReward(a, IntOf(row, "reward00"));
            var res = new message.ResTakeMissionReward { rewardOverwrite = new structure.RewardOverwrite { moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree, totalUserExp = a.user.exp } };
            res.mission.Add(m);
            return res;
        }

        // ---- tweets, honors ----

        /// <summary>A new tweet, or a reply when tweetId names an existing one; an empty text is refused.</summary>
        public message.ResTweet Tweet(message.ReqTweet req, Lobby client)
        {
            var a = Me(client);
            if (string.IsNullOrWhiteSpace(req.message)) throw new ServerError(packet.Result.ERROR);
            if (req.tweetId != 0)
            {
                var t = tweets.FirstOrDefault(x => x.id == req.tweetId);
                if (t == null) throw new ServerError(packet.Result.ERROR);
                var reply = new structure.TweetInfo.Reply { date = UnixNow(), icon = a.user.iconNo, userId = a.user.userId, name = a.user.name, message = req.message ?? "" };
                reply.hashTag.AddRange(req.hashTag);
                t.reply.Add(reply);
                // The answer carries the tweet with the new reply only, as the client adds reply[0].
                var answer = new structure.TweetInfo { id = t.id, date = t.date, icon = t.icon, userId = t.userId, name = t.name, message = t.message };
                answer.hashTag.AddRange(t.hashTag);
                answer.reply.Add(reply);
                return new message.ResTweet { tweetInfo = answer };
            }
            var tw = new structure.TweetInfo { id = nextTweetId++, date = UnixNow(), icon = a.user.iconNo, userId = a.user.userId, name = a.user.name, message = req.message ?? "" };
            tw.hashTag.AddRange(req.hashTag);
            tweets.Add(tw);
            return new message.ResTweet { tweetInfo = tw };
        }

        /// <summary>Tweets with the hash tag (all when 0), newest first, older than offsetId when it is set.</summary>
        public message.ResGetTweet GetTweet(message.ReqGetTweet req, Lobby client)
        {
            Me(client);
            var res = new message.ResGetTweet();
            res.tweetInfo.AddRange(tweets.Where(t => (req.hashTag == 0 || t.hashTag.Contains(req.hashTag)) && (req.offsetId == 0 || t.id < req.offsetId)).OrderByDescending(t => t.id).Take(20));
            foreach (var room in customRooms.Values) res.customRoom.Add(RoomInfoOf(room.roomId, 1, room.hostId, room.created));
            foreach (var room in arenaRooms.Values) res.arenaRoom.Add(RoomInfoOf(room.roomId, 2, room.hostId, room.created));
            return res;
        }

        public message.ResBadReputationTweetUser BadReputationTweetUser(message.ReqBadReputationTweetUser req, Lobby client)
        {
            Me(client);
            Find(req.userId).bad++;
            return new message.ResBadReputationTweetUser();
        }

        /// <summary>Counts good and bad votes after a battle, and follows the players named.</summary>
        public message.ResRegistHonor RegistHonor(message.ReqRegistHonor req, Lobby client)
        {
            var a = Me(client);
            Account other;
            foreach (var id in req.goodUserId) if (accounts.TryGetValue(id, out other)) other.good++;
            foreach (var id in req.badUserId) if (accounts.TryGetValue(id, out other)) other.bad++;
            foreach (var id in req.followUserId)
                if (accounts.ContainsKey(id) && id != a.user.userId && !a.follows.ContainsKey(id) && a.follows.Count < FollowLimit(a)) Follow(a, id);
            return new message.ResRegistHonor();
        }

        // ---- rankings (by battle point) ----

        List<structure.RankingInfo> Ranking(IEnumerable<Account> who)
        {
            var list = new List<structure.RankingInfo>();
            int rank = 0;
            foreach (var a in who.OrderByDescending(x => x.user.battlePoint).ThenBy(x => x.user.userId))
                list.Add(new structure.RankingInfo { ranking = ++rank, point = a.user.battlePoint, rankValue = (int)a.user.battleRank, profile = ProfileOf(a.user) });
            return list;
        }

        public message.ResGetBattleRanking GetBattleRanking(message.ReqGetBattleRanking req, Lobby client)
        {
            int id = req.user_id != 0 ? req.user_id : Me(client).user.userId;
            return new message.ResGetBattleRanking { rankingInfo = Ranking(accounts.Values).FirstOrDefault(r => r.profile.userId == id) };
        }

        public message.ResGetBattleRankingList GetBattleRankingList(message.ReqGetBattleRankingList req, Lobby client)
        {
            var res = new message.ResGetBattleRankingList();
            res.rankingInfo.AddRange(Ranking(accounts.Values).Skip(Math.Max(0, req.offset)).Take(req.limit > 0 ? req.limit : 100));
            return res;
        }

        public message.ResGetFriendBattleRankingList GetFriendBattleRankingList(message.ReqGetFriendBattleRankingList req, Lobby client)
        {
            var me = Me(client);
            var who = req.is_follower
                ? accounts.Values.Where(a => a.follows.ContainsKey(me.user.userId) || a == me)
                : accounts.Values.Where(a => me.follows.ContainsKey(a.user.userId) || a == me);
            var res = new message.ResGetFriendBattleRankingList();
            res.rankingInfo.AddRange(Ranking(who));
            return res;
        }
    }
}
