// Stand-in game server: custom rooms, arena rooms, rank matching, competitions, chat and guilds,
// with the pushes that tell the room's members what changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public partial class State
    {
        /// <summary>A custom or arena room: its players (groupId 1 or 2) and audience.</summary>
        sealed class Room
        {
            public int roomId, hostId, created, stageId, maxAudienceNum, changeTeamId, arenaId;
            public List<float> ruleValue = new List<float>();
            public structure.ArenaType arenaType;
            public common.BattleRegulationList regulationList;
            public List<structure.Player> players = new List<structure.Player>();
            public List<structure.Profile> audiences = new List<structure.Profile>();
        }

        sealed class Compe
        {
            public common.CompetitionRoom room;
            public readonly List<common.CompeMemberProfile> members = new List<common.CompeMemberProfile>();
            public readonly List<common.ChatMessage> chat = new List<common.ChatMessage>();
            public readonly List<common.CompeBattleLog> log = new List<common.CompeBattleLog>();
            public readonly List<structure.Player> entries = new List<structure.Player>();
            public int battles;                                                         // started by FIGHT, not yet reported
        }

        sealed class Waiting
        {
            public Account account;
            public structure.ArenaType arenaType;
            public int arenaId;
            public Timer timeout;
        }

        readonly Dictionary<int, Room> customRooms = new Dictionary<int, Room>();
        readonly Dictionary<int, Room> arenaRooms = new Dictionary<int, Room>();
        readonly Dictionary<int, Compe> compes = new Dictionary<int, Compe>();
        readonly Dictionary<int, int> compeViewers = new Dictionary<int, int>();   // userId -> competition room on screen
        readonly List<Waiting> rankQueue = new List<Waiting>();
        readonly Dictionary<string, List<float>> battleRules = new Dictionary<string, List<float>>();   // a custom battle's rule values
        int nextRoomId = 1, nextBattleId = 1;

        /// <summary>Players in a battle room (AcMasterDataUtility.BATTLE_ROOM_MEMBER_NUM): two teams of three.</summary>
        const int RoomMembers = 6;

        structure.Player PlayerOf(Account a, int heroId, int deckNo, int costumeId, int groupId, int groupIndex)
        {
            var hero = a.heroes.FirstOrDefault(h => h.heroId == heroId);
            if (hero == null || (costumeId != 0 && !hero.costumeList.Contains(costumeId))) throw new ServerError(packet.Result.ERROR);
            var info = new structure.HeroInfo { heroId = hero.heroId, costumeNo = costumeId };
            info.costumeList.AddRange(hero.costumeList);
            info.medalList.AddRange(hero.medalList.Where(m => m.costumeNo == costumeId));
            return new structure.Player { user = a.user, heroInfo = info, battleDeckInfo = BattleDeck(a, deckNo), deckId = deckNo, groupId = groupId, groupIndex = groupIndex };
        }

        void Push(IEnumerable<int> userIds, packet.Rpc rpc)
        {
            foreach (var id in userIds.Distinct().ToList())
            {
                Account a;
                if (accounts.TryGetValue(id, out a) && a.client != null) a.client.Push(rpc);
            }
        }

        static IEnumerable<int> Members(Room r)
        {
            return r.players.Select(p => p.user.userId).Concat(r.audiences.Select(p => p.userId));
        }

        static void Renumber(Room r)
        {
            foreach (var g in r.players.GroupBy(p => p.groupId))
            {
                int i = 0;
                foreach (var p in g) p.groupIndex = ++i;   // from 1, as the stage's respawn points count
            }
            for (int i = 0; i < r.players.Count; i++) r.players[i].playerIndex = i;
        }

        /// <summary>The team with fewer players (1 on a tie), or 0 when the room is full.</summary>
        static int FreeGroup(Room r, int teamSize)
        {
            int g1 = r.players.Count(p => p.groupId == (int)EGroupId.Blue), g2 = r.players.Count(p => p.groupId == (int)EGroupId.Red);
            if (g1 >= teamSize && g2 >= teamSize) return 0;
            return g1 <= g2 && g1 < teamSize ? (int)EGroupId.Blue : (int)EGroupId.Red;
        }

        bool InRoom(Account a)
        {
            return customRooms.Values.Concat(arenaRooms.Values).Any(r => Members(r).Contains(a.user.userId));
        }

        /// <summary>Takes the player out of every room, queue and competition screen (on leaving or disconnecting).</summary>
        void LeaveAllRooms(Account a)
        {
            int id = a.user.userId;
            foreach (var r in customRooms.Values.Where(r => Members(r).Contains(id)).ToList()) LeaveCustom(r, a);
            foreach (var r in arenaRooms.Values.Where(r => r.players.Any(p => p.user.userId == id)).ToList()) LeaveArena(r, a);
            foreach (var w in rankQueue.Where(w => w.account == a).ToList()) { w.timeout?.Dispose(); rankQueue.Remove(w); }
            foreach (var c in compes.Values) c.entries.RemoveAll(p => p.user.userId == id);
            compeViewers.Remove(id);
        }

        // ---- custom rooms ----

        message.PshCustomRoom CustomPush(Room r, message.PshCustomRoom.EventType type, int userId)
        {
            var psh = new message.PshCustomRoom
            {
                type = type, userId = userId, roomId = r.roomId, hostId = r.hostId, stageId = r.stageId, maxAudienceNum = r.maxAudienceNum,
                regulationList = r.regulationList, changeTeamId = r.changeTeamId,
            };
            psh.player.AddRange(r.players);
            psh.audiences.AddRange(r.audiences);
            return psh;
        }

        void PushCustom(Room r, message.PshCustomRoom.EventType type, int userId)
        {
            Push(Members(r), new packet.Rpc { pshCustomRoom = CustomPush(r, type, userId) });
        }

        Room NewRoom(Account host, Dictionary<int, Room> rooms)
        {
            if (InRoom(host)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            var r = new Room { roomId = nextRoomId++, hostId = host.user.userId, created = UnixNow() };
            rooms[r.roomId] = r;
            return r;
        }

        public message.ResCreateCustomRoom CreateCustomRoom(message.ReqCreateCustomRoom req, Lobby client)
        {
            var a = Me(client);
            var p = PlayerOf(a, req.heroId, req.deckNo, req.costumeId, 1, 0);
            var r = NewRoom(a, customRooms);
            r.stageId = req.stageId;
            r.maxAudienceNum = req.maxAudienceNum;
            r.regulationList = req.regulationList;
            r.ruleValue.AddRange(req.ruleValue);
            r.players.Add(p);
            Renumber(r);
            PushCustom(r, message.PshCustomRoom.EventType.CREATE, a.user.userId);
            return new message.ResCreateCustomRoom();
        }

        public message.ResCreateCustomRoomAsAudience CreateCustomRoomAsAudience(message.ReqCreateCustomRoomAsAudience req, Lobby client)
        {
            var a = Me(client);
            var r = NewRoom(a, customRooms);
            r.stageId = req.stageId;
            r.maxAudienceNum = Math.Max(1, req.maxAudienceNum);
            r.regulationList = req.regulationList;
            r.audiences.Add(ProfileOf(a.user));
            PushCustom(r, message.PshCustomRoom.EventType.CREATE, a.user.userId);
            return new message.ResCreateCustomRoomAsAudience();
        }

        Room CustomRoom(int roomId)
        {
            Room r;
            if (!customRooms.TryGetValue(roomId, out r)) throw new ServerError(packet.Result.ERROR);
            return r;
        }

        public message.ResJoinCustomRoom JoinCustomRoom(message.ReqJoinCustomRoom req, Lobby client)
        {
            var a = Me(client);
            var r = CustomRoom(req.roomId);
            if (InRoom(a)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            int group = FreeGroup(r, RoomMembers / 2);
            if (group == 0) throw new ServerError(packet.Result.ERROR);
            r.players.Add(PlayerOf(a, req.heroId, req.deckNo, req.costumeId, group, 0));
            Renumber(r);
            PushCustom(r, message.PshCustomRoom.EventType.JOIN, a.user.userId);
            return new message.ResJoinCustomRoom { regulationList = r.regulationList };
        }

        public message.ResJoinCustomRoomAsAudience JoinCustomRoomAsAudience(message.ReqJoinCustomRoomAsAudience req, Lobby client)
        {
            var a = Me(client);
            var r = CustomRoom(req.roomId);
            if (InRoom(a)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            if (r.audiences.Count >= r.maxAudienceNum) throw new ServerError(packet.Result.ERROR);
            r.audiences.Add(ProfileOf(a.user));
            PushCustom(r, message.PshCustomRoom.EventType.JOIN, a.user.userId);
            return new message.ResJoinCustomRoomAsAudience();
        }

        /// <summary>The host leaving breaks the room up; anyone else leaving is told to the others as a JOIN with the new list.</summary>
        void LeaveCustom(Room r, Account a)
        {
            int id = a.user.userId;
            if (id == r.hostId)
            {
                PushCustom(r, message.PshCustomRoom.EventType.BREAK, id);
                customRooms.Remove(r.roomId);
                return;
            }
            r.players.RemoveAll(p => p.user.userId == id);
            r.audiences.RemoveAll(p => p.userId == id);
            if (r.changeTeamId == id) r.changeTeamId = 0;
            Renumber(r);
            PushCustom(r, message.PshCustomRoom.EventType.JOIN, id);
        }

        public message.ResLeaveCustomRoom LeaveCustomRoom(message.ReqLeaveCustomRoom req, Lobby client)
        {
            var a = Me(client);
            Room r;
            if (!customRooms.TryGetValue(req.roomId, out r)) return new message.ResLeaveCustomRoom();   // gone already: its host left
            if (!r.players.Any(p => p.user.userId == a.user.userId)) throw new ServerError(packet.Result.ERROR);
            LeaveCustom(r, a);
            return new message.ResLeaveCustomRoom();
        }

        public message.ResLeaveCustomRoomAsAudience LeaveCustomRoomAsAudience(message.ReqLeaveCustomRoomAsAudience req, Lobby client)
        {
            var a = Me(client);
            Room r;
            if (!customRooms.TryGetValue(req.roomId, out r)) return new message.ResLeaveCustomRoomAsAudience();   // gone already: its host left
            if (!r.audiences.Any(p => p.userId == a.user.userId)) throw new ServerError(packet.Result.ERROR);
            LeaveCustom(r, a);
            return new message.ResLeaveCustomRoomAsAudience();
        }

        /// <summary>
        /// Team change: the first player asks (CHANGE_TEAM_REQUEST), a player of the other team accepts
        /// and the two swap teams (CHANGE_TEAM_RESPONSE), the asker asking again withdraws (CHANGE_TEAM_CANCEL).
        /// </summary>
        public message.ResChangeCustomUserState ChangeCustomUserState(message.ReqChangeCustomUserState req, Lobby client)
        {
            var a = Me(client);
            var r = CustomRoom(req.roomId);
            var me = r.players.FirstOrDefault(p => p.user.userId == a.user.userId);
            if (me == null || !req.changeTeam) throw new ServerError(packet.Result.ERROR);
            var asker = r.players.FirstOrDefault(p => p.user.userId == r.changeTeamId);
            if (asker == null)
            {
                if (FreeGroup(r, RoomMembers / 2) == 3 - me.groupId)
                {
                    me.groupId = 3 - me.groupId;     // a free place on the other team: move at once
                    Renumber(r);
                    PushCustom(r, message.PshCustomRoom.EventType.CHANGE_TEAM_RESPONSE, a.user.userId);
                    return new message.ResChangeCustomUserState();
                }
                r.changeTeamId = a.user.userId;
                PushCustom(r, message.PshCustomRoom.EventType.CHANGE_TEAM_REQUEST, a.user.userId);
            }
            else if (asker == me)
            {
                r.changeTeamId = 0;
                PushCustom(r, message.PshCustomRoom.EventType.CHANGE_TEAM_CANCEL, a.user.userId);
            }
            else
            {
                if (asker.groupId == me.groupId) throw new ServerError(packet.Result.ALREADY_TEAM_ERR);
                int g = asker.groupId;
                asker.groupId = me.groupId;
                me.groupId = g;
                r.changeTeamId = 0;
                Renumber(r);
                PushCustom(r, message.PshCustomRoom.EventType.CHANGE_TEAM_RESPONSE, a.user.userId);
            }
            return new message.ResChangeCustomUserState();
        }

        /// <summary>The host starts the battle: every member gets FINISH with the battle id for the relay, and the room closes.</summary>
        public message.ResFinishCustomRoom FinishCustomRoom(message.ReqFinishCustomRoom req, Lobby client)
        {
            var a = Me(client);
            var r = CustomRoom(req.roomId);
            if (r.hostId != a.user.userId || r.players.Count == 0) throw new ServerError(packet.Result.ERROR);
            var psh = CustomPush(r, message.PshCustomRoom.EventType.FINISH, a.user.userId);
            psh.battleId = "custom-" + nextBattleId++;
            psh.bgmId = HeroBgm(r.players[0].heroInfo.heroId);
            if (!r.players.Any(p => p.user.userId == r.hostId)) psh.hostId = r.players[0].user.userId;
            customRooms.Remove(r.roomId);
            battleRules[psh.battleId] = r.ruleValue;
            Push(Members(r), new packet.Rpc { pshCustomRoom = psh });
            return new message.ResFinishCustomRoom();
        }

        /// <summary>The hero table's bgmId of a hero, or 0.</summary>
        static int HeroBgm(int heroId)
        {
            var h = Heroes.FirstOrDefault(x => IntOf(x, "id") == heroId);
            return h.ValueKind == System.Text.Json.JsonValueKind.Undefined ? 0 : IntOf(h, "bgmId");
        }

        /// <summary>An invitation is a tweet of the inviting member (the room is listed with the tweets).</summary>
        void Invite(Room r, Account a)
        {
            if (!Members(r).Contains(a.user.userId)) throw new ServerError(packet.Result.ERROR);
            tweets.Add(new structure.TweetInfo { id = nextTweetId++, date = UnixNow(), icon = a.user.iconNo, userId = a.user.userId, name = a.user.name });
        }

        public message.ResInviteCustomRoom InviteCustomRoom(message.ReqInviteCustomRoom req, Lobby client)
        {
            Invite(CustomRoom(req.roomId), Me(client));
            return new message.ResInviteCustomRoom();
        }

        // ---- arena rooms (a team that then enters rank matching together) ----

        Room ArenaRoom(int roomId)
        {
            Room r;
            if (!arenaRooms.TryGetValue(roomId, out r)) throw new ServerError(packet.Result.ERROR);
            return r;
        }

        void PushArena(Room r, message.PshArenaRoom.EventType type, int userId)
        {
            var psh = new message.PshArenaRoom { type = type, userId = userId, roomId = r.roomId, hostId = r.hostId };
            psh.team1.AddRange(r.players);
            Push(Members(r).Concat(new[] { userId }), new packet.Rpc { pshArenaRoom = psh });
        }

        public message.ResCreateArenaRoom CreateArenaRoom(message.ReqCreateArenaRoom req, Lobby client)
        {
            var a = Me(client);
            var p = PlayerOf(a, req.heroId, req.deckNo, req.costumeId, 1, 0);
            var r = NewRoom(a, arenaRooms);
            r.arenaId = req.arenaId;
            r.arenaType = req.arenaType;
            r.players.Add(p);
            PushArena(r, message.PshArenaRoom.EventType.JOIN, a.user.userId);
            return new message.ResCreateArenaRoom();
        }

        public message.ResJoinArenaRoom JoinArenaRoom(message.ReqJoinArenaRoom req, Lobby client)
        {
            var a = Me(client);
            var r = ArenaRoom(req.roomId);
            if (InRoom(a)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            if (r.players.Count >= RoomMembers / 2) throw new ServerError(packet.Result.ERROR);
            r.players.Add(PlayerOf(a, req.heroId, req.deckNo, req.costumeId, 1, 0));
            Renumber(r);
            PushArena(r, message.PshArenaRoom.EventType.JOIN, a.user.userId);
            return new message.ResJoinArenaRoom { arenaId = r.arenaId };
        }

        void LeaveArena(Room r, Account a)
        {
            int id = a.user.userId;
            if (id == r.hostId)
            {
                PushArena(r, message.PshArenaRoom.EventType.DISSOLUTION, id);
                arenaRooms.Remove(r.roomId);
                return;
            }
            r.players.RemoveAll(p => p.user.userId == id);
            Renumber(r);
            PushArena(r, message.PshArenaRoom.EventType.LEAVE, id);
        }

        public message.ResLeaveArenaRoom LeaveArenaRoom(message.ReqLeaveArenaRoom req, Lobby client)
        {
            var a = Me(client);
            Room r;
            if (!arenaRooms.TryGetValue(req.roomId, out r)) return new message.ResLeaveArenaRoom();   // gone already: its host left
            if (!r.players.Any(p => p.user.userId == a.user.userId)) throw new ServerError(packet.Result.ERROR);
            LeaveArena(r, a);
            return new message.ResLeaveArenaRoom();
        }

        /// <summary>The host sends the team into matching: START to every member, and the room closes.</summary>
        public message.ResFinishArenaRoom FinishArenaRoom(message.ReqFinishArenaRoom req, Lobby client)
        {
            var a = Me(client);
            var r = ArenaRoom(req.roomId);
            if (r.hostId != a.user.userId) throw new ServerError(packet.Result.ERROR);
            PushArena(r, message.PshArenaRoom.EventType.START, a.user.userId);
            arenaRooms.Remove(r.roomId);
            // The team waits in rank matching as one, for the client's matching time (HOME_MATCHING).
            int seconds = (int)Param1("HOME_MATCHING");
            foreach (var p in r.players)
            {
                Account m;
                if (accounts.TryGetValue(p.user.userId, out m)) Wait(m, req.arenaType, req.arenaId, seconds);
            }
            return new message.ResFinishArenaRoom();
        }

        public message.ResInviteArenaRoom InviteArenaRoom(message.ReqInviteArenaRoom req, Lobby client)
        {
            Invite(ArenaRoom(req.roomId), Me(client));
            return new message.ResInviteArenaRoom();
        }

        // ---- rank matching ----

        /// <summary>
        /// Queues the player for (arenaType, arenaId). The protocol has no push that announces a
        /// match (PshLobbyRoom carries nothing), so the wait ends with WAITING_TIMEOUT after
        /// matchingTime seconds; leaving (ReqLeaveRankMatching) is answered, with no push.
        /// </summary>
        public message.ResJoinRankMatching JoinRankMatching(message.ReqJoinRankMatching req, Lobby client)
        {
            var a = Me(client);
            PlayerOf(a, req.heroId, req.deckNo, req.costumeId, 1, 0);
            if (rankQueue.Any(w => w.account == a)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            Wait(a, req.arenaType, req.arenaId, req.matchingTime);
            return new message.ResJoinRankMatching();
        }

        /// <summary>The rank matching's time-out for every wait, in seconds (--matching-seconds); 0: the client's.</summary>
        public int MatchingSeconds;

        /// <summary>Queues the player; after the seconds given (none: no time-out) the wait ends with WAITING_TIMEOUT.</summary>
        void Wait(Account a, structure.ArenaType arenaType, int arenaId, int seconds)
        {
            if (MatchingSeconds > 0) seconds = MatchingSeconds;
            var wait = new Waiting { account = a, arenaType = arenaType, arenaId = arenaId };
            rankQueue.Add(wait);
            if (seconds <= 0) return;
            wait.timeout = new Timer(_ =>
            {
                lock (this)
                {
                    if (!rankQueue.Remove(wait)) return;
                    Push(new[] { a.user.userId }, new packet.Rpc { pshRankMatch = new message.PshRankMatch { type = message.PshRankMatch.EventType.WAITING_TIMEOUT } });
                }
            }, null, seconds * 1000, Timeout.Infinite);
        }

        public message.ResLeaveRankMatching LeaveRankMatching(message.ReqLeaveRankMatching req, Lobby client)
        {
            var a = Me(client);
            // A team that entered from an arena room waits under the room's arena type, so the player alone is matched.
            var wait = rankQueue.FirstOrDefault(w => w.account == a);
            if (wait == null) throw new ServerError(packet.Result.ERROR);
            wait.timeout?.Dispose();
            rankQueue.Remove(wait);
            return new message.ResLeaveRankMatching();
        }

        // ---- competitions ----

        Compe CompeOf(int roomId)
        {
            Compe c;
            if (!compes.TryGetValue(roomId, out c)) throw new ServerError(packet.Result.COMPETITION_INTERNAL_WAR_NOT_EXIST);
            return c;
        }

        /// <summary>The room as this player sees it: state from the clock, join count and own status.</summary>
        common.CompetitionRoom View(Compe c, Account a)
        {
            var r = c.room;
            int now = UnixNow();
            int end = r.competitionStartTime + r.competitionTermMinutes * 60;
            r.competitionState = now < r.competitionStartTime ? common.CompetitionState.ENTERABLE
                : r.competitionTermMinutes <= 0 || now < end ? common.CompetitionState.UNDER_WAY
                : now < ResultTime(c) ? common.CompetitionState.AGGREGATION : common.CompetitionState.FINISHED;
            r.joinedUserNum = c.members.Count;
            r.isJoined = c.members.Any(m => m.userId == a.user.userId);
            r.userStatus = !r.isJoined ? common.CompeUserStatus.NONE
                : c.entries.Any(p => p.user.userId == a.user.userId) ? common.CompeUserStatus.STANDBY : common.CompeUserStatus.NORMAL;
            r.regulationList = r.regulationList ?? new common.BattleRegulationList();
            return r;
        }

        /// <summary>
        /// When the results are out: the end of the term and the aggregation time (COMPE_AGGREGATE_TIME, minutes)
        /// after it, and not before the room's started battles have reported (till then, a second from now).
        /// </summary>
        int ResultTime(Compe c)
        {
            var r = c.room;
            return Math.Max(r.competitionStartTime + (r.competitionTermMinutes + (int)Param1("COMPE_AGGREGATE_TIME")) * 60, c.battles > 0 ? UnixNow() + 1 : 0);
        }

        /// <summary>param1 of the AcMasterDataAll row of that name, as the client reads it (0 without the row).</summary>
        static double Param1(string name)
        {
            var row = Master("All").FirstOrDefault(x => x.GetProperty("name").GetString() == name);
            return row.ValueKind == System.Text.Json.JsonValueKind.Undefined ? 0 : row.GetProperty("param1").GetDouble();
        }

        /// <summary>A new competition starts that many seconds after it is made (--compe-start-seconds); 0: after its minutes.</summary>
        public int CompeStartSeconds;

        public message.ResCreateCompetition CreateCompetition(message.ReqCreateCompetition req, Lobby client)
        {
            var a = Me(client);
            if (req.room == null) throw new ServerError(packet.Result.ERROR);
            var c = new Compe { room = req.room };
            c.room.roomId = nextRoomId++;
            c.room.searchId = c.room.roomId.ToString("D6");
            c.room.createUserId = a.user.userId;
            c.room.sponsorUserName = a.user.name;
            c.room.competitionStartTime = UnixNow() + (CompeStartSeconds > 0 ? CompeStartSeconds : Math.Max(0, req.startAfterMinutes) * 60);
            c.room.regulationList = req.regulationList;
            c.room.isNeedPassword = !string.IsNullOrEmpty(c.room.password);
            compes[c.room.roomId] = c;
            if (c.room.isJoinHost) AddMember(c, a);
            return new message.ResCreateCompetition { roomId = c.room.roomId, searchId = c.room.searchId, moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree };
        }

        IEnumerable<common.CompetitionRoom> OpenCompes(Account a)
        {
            return compes.Values.Select(c => View(c, a)).Where(r => r.competitionState != common.CompetitionState.FINISHED);
        }

        public message.ResGetCompetitionList GetCompetitionList(message.ReqGetCompetitionList req, Lobby client)
        {
            var res = new message.ResGetCompetitionList();
            res.competitionRoomList.AddRange(OpenCompes(Me(client)));
            return res;
        }

        public message.ResSearchCompetition SearchCompetition(message.ReqSearchCompetition req, Lobby client)
        {
            var s = req.searchStr ?? "";
            var res = new message.ResSearchCompetition();
            res.competitionRoomList.AddRange(OpenCompes(Me(client)).Where(r => s.Length > 0 && (r.searchId == s || (r.name ?? "").Contains(s))));
            return res;
        }

        public message.ResGetJoinCompetition GetJoinCompetition(message.ReqGetJoinCompetition req, Lobby client)
        {
            var a = Me(client);
            var res = new message.ResGetJoinCompetition();
            res.joinRoomList.AddRange(compes.Values.Where(c => c.members.Any(m => m.userId == a.user.userId)).Select(c => View(c, a)));
            return res;
        }

        public message.ResCheckCompetitionPassword CheckCompetitionPassword(message.ReqCheckCompetitionPassword req, Lobby client)
        {
            Me(client);
            var c = CompeOf(req.roomId);
            if (c.room.isNeedPassword && c.room.password != req.password) throw new ServerError(packet.Result.ERROR);
            return new message.ResCheckCompetitionPassword();
        }

        void PushMembers(Compe c, message.PshMemberListUpdate.EventType type, common.CompeMemberProfile who)
        {
            var psh = new message.PshMemberListUpdate
            {
                eventType = type, memberInfo = who,
                blueMemberSize = c.members.Count(m => m.team == common.CompetitionTeam.BLUE),
                redMemberSize = c.members.Count(m => m.team == common.CompetitionTeam.RED),
            };
            Push(Viewers(c), new packet.Rpc { pshMemberListUpdate = psh });
        }

        IEnumerable<int> Viewers(Compe c)
        {
            return compeViewers.Where(kv => kv.Value == c.room.roomId).Select(kv => kv.Key);
        }

        common.CompeMemberProfile AddMember(Compe c, Account a)
        {
            if (c.members.Any(m => m.userId == a.user.userId)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            if (c.room.capacity > 0 && c.members.Count >= c.room.capacity) throw new ServerError(packet.Result.ERROR);
            int blue = c.members.Count(m => m.team == common.CompetitionTeam.BLUE), red = c.members.Count(m => m.team == common.CompetitionTeam.RED);
            var m2 = new common.CompeMemberProfile { userId = a.user.userId, name = a.user.name, compeJoinDate = UnixNow(), team = blue <= red ? common.CompetitionTeam.BLUE : common.CompetitionTeam.RED };
            c.members.Add(m2);
            PushMembers(c, message.PshMemberListUpdate.EventType.JOIN, m2);
            return m2;
        }

        public message.ResJoinCompetition JoinCompetition(message.ReqJoinCompetition req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.roomId);
            if (c.room.isNeedPassword && c.room.password != req.password) throw new ServerError(packet.Result.ERROR);
            if (View(c, a).competitionState == common.CompetitionState.FINISHED) throw new ServerError(packet.Result.ERROR);
            AddMember(c, a);
            var res = new message.ResJoinCompetition();
            res.memberList.AddRange(c.members);
            res.recentChatList.AddRange(c.chat.Skip(Math.Max(0, c.chat.Count - 20)));
            return res;
        }

        public message.ResJoinCancelCompetition JoinCancelCompetition(message.ReqJoinCancelCompetition req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.roomId);
            var m = c.members.FirstOrDefault(x => x.userId == a.user.userId);
            if (m == null) throw new ServerError(packet.Result.COMPETITION_INTERNAL_WAR_MEMBER_NOT_EXIST);
            c.members.Remove(m);
            c.entries.RemoveAll(p => p.user.userId == a.user.userId);
            PushMembers(c, message.PshMemberListUpdate.EventType.CANCEL_JOIN, m);
            return new message.ResJoinCancelCompetition();
        }

        public message.ResDissolveCompetition DissolveCompetition(message.ReqDissolveCompetition req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.roomId);
            if (c.room.createUserId != a.user.userId) throw new ServerError(packet.Result.ERROR);
            compes.Remove(req.roomId);
            foreach (var m in c.members.ToList()) PushMembers(c, message.PshMemberListUpdate.EventType.EXIT, m);
            return new message.ResDissolveCompetition { moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree };
        }

        public message.ResEditCompetitionComment EditCompetitionComment(message.ReqEditCompetitionComment req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.roomId);
            if (c.room.createUserId != a.user.userId) throw new ServerError(packet.Result.ERROR);
            c.room.comment = req.comment;
            Push(Viewers(c), new packet.Rpc { pshCompeCommentUpdate = new message.PshCompeCommentUpdate { comment = req.comment } });
            return new message.ResEditCompetitionComment();
        }

        /// <summary>Opens the room's top screen: from now on this player gets its pushes.</summary>
        public message.ResGetCompetitionInfo GetCompetitionInfo(message.ReqGetCompetitionInfo req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.roomId);
            compeViewers[a.user.userId] = c.room.roomId;
            var res = new message.ResGetCompetitionInfo { room = View(c, a), regulationList = c.room.regulationList, moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree };
            res.memberList.AddRange(c.members);
            res.battleLogList.AddRange(c.log);
            res.recentChatList.AddRange(c.chat.Skip(Math.Max(0, c.chat.Count - 20)));
            return res;
        }

        public message.ResLeaveCompetitionRoom LeaveCompetitionRoom(message.ReqLeaveCompetitionRoom req, Lobby client)
        {
            var a = Me(client);
            compeViewers.Remove(a.user.userId);
            foreach (var c in compes.Values) c.entries.RemoveAll(p => p.user.userId == a.user.userId);
            return new message.ResLeaveCompetitionRoom();
        }

        /// <summary>
        /// The land counts of the room's battles so far and the team ahead; once the competition has
        /// finished, the prize winners: a prize for the winning team (condition 10) or for everyone
        /// (condition 20) goes to each of those members, any other prize to the winning team's first member.
        /// </summary>
        public message.ResGetCompetitionResult GetCompetitionResult(message.ReqGetCompetitionResult req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.roomId);
            int blue = c.log.Sum(l => l.blueTeamLandCount), red = c.log.Sum(l => l.redTeamLandCount);
            var res = new message.ResGetCompetitionResult
            {
                blueTeamLandCount = blue, redTeamLandCount = red, competitionState = View(c, a).competitionState, roughlyAggregateTime = ResultTime(c),
                winTeam = blue > red ? common.CompetitionTeam.BLUE : red > blue ? common.CompetitionTeam.RED : common.CompetitionTeam.NONE,
                moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree,
            };
            if (res.competitionState != common.CompetitionState.FINISHED) return res;
            var winners = c.members.Where(m => m.team == res.winTeam).ToList();
            foreach (var reward in c.room.rewardList)
            {
                var prize = Master("Compe_Reward").FirstOrDefault(x => IntOf(x, "id") == reward.id);
                if (prize.ValueKind == System.Text.Json.JsonValueKind.Undefined) continue;
                var to = IntOf(prize, "type") != 10 ? winners.Take(1) : IntOf(prize, "condition") == 20 ? c.members : winners;
                foreach (var m in to) res.prizeWinnerList.Add(new common.CompePrizeWinner { member = m, reward = reward });
            }
            res.getRewardCount = res.prizeWinnerList.Count(w => w.member.userId == a.user.userId);
            return res;
        }

        /// <summary>
        /// A room's battle reports its end (ReqFinishBattle): a custom battle's recording keeps the
        /// room's rule values (its replay plays by them). A competition battle's host (eventId the
        /// competition): the battle goes into the room's log with its winners, and the room's screens get the log.
        /// </summary>
        void RoomBattleFinished(message.ReqFinishBattle req, Account a)
        {
            List<float> rules;
            Recording recording;
            if (req.roomId != null && battleRules.TryGetValue(req.roomId, out rules))
                lock (Relay.Recordings)
                    if (Relay.Recordings.TryGetValue(req.roomId, out recording) && recording.Info.ruleValues.Count == 0) recording.Info.ruleValues.AddRange(rules);
            Compe c;
            if (req.battleType != common.BattleType.COMPETITION || !req.isHost || !compes.TryGetValue(req.eventId, out c)) return;
            var log = new common.CompeBattleLog { blueTeamLandCount = req.blueTeamLandCount, redTeamLandCount = req.redTeamLandCount };
            foreach (var w in req.winMember)
            {
                Account m;
                log.winMember.Add(new common.CompeBattleLog.WinMember { userId = w.userId, mainHeroId = w.mainHeroId, variationNo = w.mainCostumeId, name = accounts.TryGetValue(w.userId, out m) ? m.user.name : "" });
            }
            c.log.Add(log);
            if (c.battles > 0) c.battles--;
            var psh = new message.PshCompeBattleLogUpdate();
            psh.battleLog.Add(log);
            Push(Viewers(c), new packet.Rpc { pshCompeBattleLogUpdate = psh });
        }

        /// <summary>
        /// Enters the member for the room's next battle. As soon as both teams have an entrant, the
        /// entrants get FIGHT (blue as group 1, red as group 2; the first entrant hosts).
        /// </summary>
        public message.ResEntryCompeBattle EntryCompeBattle(message.ReqEntryCompeBattle req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.compeRoomId);
            var m = c.members.FirstOrDefault(x => x.userId == a.user.userId);
            if (m == null) throw new ServerError(packet.Result.COMPETITION_INTERNAL_WAR_MEMBER_NOT_EXIST);
            if (View(c, a).competitionState != common.CompetitionState.UNDER_WAY) throw new ServerError(packet.Result.ERROR);
            if (c.entries.Any(p => p.user.userId == a.user.userId)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            c.entries.Add(PlayerOf(a, req.heroId, req.deckNo, req.costumeId, m.team == common.CompetitionTeam.BLUE ? (int)EGroupId.Blue : (int)EGroupId.Red, 0));
            var res = new message.ResEntryCompeBattle { regulationList = c.room.regulationList };
            var team1 = c.entries.Where(p => p.groupId == (int)EGroupId.Blue).Take(RoomMembers / 2).ToList();
            var team2 = c.entries.Where(p => p.groupId == (int)EGroupId.Red).Take(RoomMembers / 2).ToList();
            if (team1.Count > 0 && team2.Count > 0)
            {
                var players = team1.Concat(team2).ToList();
                var r = new Room();
                r.players.AddRange(players);
                Renumber(r);
                var psh = new message.PshCompeBattle
                {
                    type = message.PshCompeBattle.EventType.FIGHT, battleRoomId = nextBattleId++, hostId = c.entries[0].user.userId,
                    stageId = Master("Arena_Stage_Info").Select(x => IntOf(x, "id")).FirstOrDefault(),
                    bgmId = HeroBgm(c.entries[0].heroInfo.heroId), regulationList = c.room.regulationList,
                };
                psh.team1.AddRange(team1);
                psh.team2.AddRange(team2);
                c.entries.RemoveAll(players.Contains);
                c.battles++;
                Push(players.Select(p => p.user.userId), new packet.Rpc { pshCompeBattle = psh });
            }
            return res;
        }

        public message.ResLeaveCompeBattle LeaveCompeBattle(message.ReqLeaveCompeBattle req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.compeRoomId);
            if (c.entries.RemoveAll(p => p.user.userId == a.user.userId) == 0) throw new ServerError(packet.Result.ERROR);
            return new message.ResLeaveCompeBattle();
        }

        /// <summary>Chat in a competition room: to everyone on its screen, or to the sender's team only.</summary>
        public message.ResSendChat SendChat(message.ReqSendChat req, Lobby client)
        {
            var a = Me(client);
            var c = CompeOf(req.roomId);
            var m = c.members.FirstOrDefault(x => x.userId == a.user.userId);
            var msg = new common.ChatMessage { chatMessage = req.chatMessage, date = UnixNow(), playerName = a.user.name, userId = a.user.userId, team = m != null ? m.team : common.CompetitionTeam.NONE };
            c.chat.Add(msg);
            var to = Viewers(c).Where(id => req.chatSendType != common.ChatSendType.ONLY_MY_TEAM || c.members.Any(x => x.userId == id && x.team == msg.team) || id == a.user.userId);
            var psh = new message.PshSendChat();
            psh.chatMessageList.Add(msg);
            Push(to, new packet.Rpc { pshSendChat = psh });
            return new message.ResSendChat();
        }

        // ---- guilds: no request of the client founds one; the --guild fixture (AddGuild) does ----

        sealed class GuildState
        {
            public int guildId, masterId, iconId;
            public string name;
            public readonly List<int> members = new List<int>();                       // master first
            public readonly Dictionary<int, string> messages = new Dictionary<int, string>();   // a member's comment to the guild
            public readonly List<structure.GuildTweetInfo> tweets = new List<structure.GuildTweetInfo>();
            public readonly List<structure.RoomInfo> arenaInvites = new List<structure.RoomInfo>(), customInvites = new List<structure.RoomInfo>();
        }

        readonly Dictionary<int, GuildState> guilds = new Dictionary<int, GuildState>();
        int nextGuildId = 1;

        /// <summary>A fixture (tests, --guild): a guild of these players (by SNO), the first its master; it becomes their main guild when they have none.</summary>
        public int AddGuild(string name, params string[] snos)
        {
            var ids = snos.Select(sno => userIdBySno[sno]).Distinct().ToList();
            var g = new GuildState { guildId = nextGuildId++, name = name, masterId = ids[0], iconId = 1 };
            g.members.AddRange(ids);
            guilds[g.guildId] = g;
            SyncGuilds(g);
            return g.guildId;
        }

        /// <summary>What a member's guild list holds of a guild (its detail has the members too).</summary>
        structure.Guild GuildSummary(GuildState g, Account a, bool members)
        {
            var info = new structure.Guild
            {
                guildId = g.guildId, name = g.name, shortName = g.name, iconId = g.iconId, memberNum = g.members.Count,
                guildMaster = ProfileOf(Find(g.masterId).user), joinStatus = structure.Guild.JoinStatus.JOINED,
                isMainGuild = a.user.guildList.Any(x => x.guildId == g.guildId && x.isMainGuild),
            };
            if (members) info.members.AddRange(g.members.Select(id => ProfileOf(Find(id).user)));
            return info;
        }

        /// <summary>
        /// Rebuilds the guild lists of the guild's players (and of those who left it) from the
        /// guilds they are in; each keeps its main guild, or takes its first when that is gone.
        /// </summary>
        void SyncGuilds(GuildState changed, params int[] left)
        {
            foreach (var id in changed.members.Concat(left))
            {
                var a = Find(id);
                var main = a.user.guildList.Where(x => x.isMainGuild).Select(x => x.guildId).FirstOrDefault();
                var mine = guilds.Values.Where(g => g.members.Contains(id)).ToList();
                if (!mine.Any(g => g.guildId == main)) main = mine.Count > 0 ? mine[0].guildId : 0;
                a.user.guildList.Clear();
                foreach (var g in mine) a.user.guildList.Add(GuildSummary(g, a, false));
                foreach (var x in a.user.guildList) x.isMainGuild = x.guildId == main;
            }
        }

        int MainGuildId(Account a)
        {
            return a.user.guildList.Where(x => x.isMainGuild).Select(x => x.guildId).FirstOrDefault();
        }

        /// <summary>The guild, when the player is one of its members.</summary>
        GuildState GuildOf(Account a, int guildId)
        {
            GuildState g;
            if (!guilds.TryGetValue(guildId, out g) || !g.members.Contains(a.user.userId)) throw new ServerError(packet.Result.NOT_JOINED_GUILD);
            return g;
        }

        /// <summary>The guild, when the player is its master.</summary>
        GuildState GuildMastered(Account a, int guildId)
        {
            var g = GuildOf(a, guildId);
            if (g.masterId != a.user.userId) throw new ServerError(packet.Result.ERROR_INVALID_GUILD_ID_TO_ADMIN);
            return g;
        }

        public message.ResGetGuildList GetGuildList(message.ReqGetGuildList req, Lobby client)
        {
            var res = new message.ResGetGuildList();
            res.guildList.AddRange(Me(client).user.guildList);
            return res;
        }

        public message.ResGetGuildInfo GetGuildInfo(message.ReqGetGuildInfo req, Lobby client)
        {
            var a = Me(client);
            return new message.ResGetGuildInfo { guildInfo = GuildSummary(GuildOf(a, req.guildId), a, true) };
        }

        /// <summary>The guild's posts, newest first, older than offsetId (a post's seq) when it is set; and the rooms invited to that still stand.</summary>
        public message.ResGetGuildTweet GetGuildTweet(message.ReqGetGuildTweet req, Lobby client)
        {
            var g = GuildOf(Me(client), req.guildId);
            var res = new message.ResGetGuildTweet();
            res.tweetInfo.AddRange(g.tweets.Where(t => req.offsetId == 0 || t.seq < req.offsetId).OrderByDescending(t => t.seq).Take(20));
            if (req.offsetId == 0)
            {
                res.arenaRoom.AddRange(g.arenaInvites.Where(r => arenaRooms.ContainsKey(r.roomId)));
                res.customRoom.AddRange(g.customInvites.Where(r => customRooms.ContainsKey(r.roomId)));
            }
            return res;
        }

        /// <summary>A post to the guild, or a reply when tweetId names one of its posts (by seq); an empty text is refused.</summary>
        public message.ResGuildTweet GuildTweet(message.ReqGuildTweet req, Lobby client)
        {
            var a = Me(client);
            var g = GuildOf(a, req.guildId);
            if (string.IsNullOrWhiteSpace(req.message)) throw new ServerError(packet.Result.ERROR);
            if (req.tweetId != 0)
            {
                var t = g.tweets.FirstOrDefault(x => x.seq == req.tweetId);
                if (t == null) throw new ServerError(packet.Result.ERROR);
                var reply = new structure.GuildTweetInfo.GuildTweetReply { date = UnixNow(), icon = a.user.iconNo, userId = a.user.userId, name = a.user.name, message = req.message };
                t.reply.Add(reply);
                // The answer carries the post with the new reply only, as the client adds reply[0].
                var answer = new structure.GuildTweetInfo { seq = t.seq, guildId = t.guildId, date = t.date, icon = t.icon, userId = t.userId, name = t.name, message = t.message };
                answer.reply.Add(reply);
                return new message.ResGuildTweet { tweetInfo = answer };
            }
            var tw = new structure.GuildTweetInfo { seq = g.tweets.Count + 1, guildId = g.guildId, date = UnixNow(), icon = a.user.iconNo, userId = a.user.userId, name = a.user.name, message = req.message };
            g.tweets.Add(tw);
            return new message.ResGuildTweet { tweetInfo = tw };
        }

        public message.ResSetGuildUserMessage SetGuildUserMessage(message.ReqSetGuildUserMessage req, Lobby client)
        {
            var a = Me(client);
            GuildOf(a, req.guildId).messages[a.user.userId] = req.guildUserMessage ?? "";
            return new message.ResSetGuildUserMessage();
        }

        /// <summary>A member leaves (the master can't: they dissolve or hand over the guild).</summary>
        public message.ResLeaveGuild LeaveGuild(message.ReqLeaveGuild req, Lobby client)
        {
            var a = Me(client);
            var g = GuildOf(a, req.guildId);
            if (g.masterId == a.user.userId) throw new ServerError(packet.Result.ERROR);
            g.members.Remove(a.user.userId);
            g.messages.Remove(a.user.userId);
            SyncGuilds(g, a.user.userId);
            return new message.ResLeaveGuild { mainGuildId = MainGuildId(a) };
        }

        /// <summary>The master dissolves the guild: it leaves every member's list.</summary>
        public message.ResCloseGuild CloseGuild(message.ReqCloseGuild req, Lobby client)
        {
            var a = Me(client);
            var g = GuildMastered(a, req.guildId);
            guilds.Remove(g.guildId);
            var members = g.members.ToArray();
            g.members.Clear();
            SyncGuilds(g, members);
            return new message.ResCloseGuild { mainGuildId = MainGuildId(a) };
        }

        /// <summary>The master makes a member leave.</summary>
        public message.ResForceLeaveGuild ForceLeaveGuild(message.ReqForceLeaveGuild req, Lobby client)
        {
            var a = Me(client);
            var g = GuildMastered(a, req.guildId);
            if (req.userId == a.user.userId || !g.members.Remove(req.userId)) throw new ServerError(packet.Result.USER_GUILD_NOT_MEMBER);
            g.messages.Remove(req.userId);
            SyncGuilds(g, req.userId);
            return new message.ResForceLeaveGuild();
        }

        /// <summary>The master hands the master role to another member.</summary>
        public message.ResGuildMasterMigration GuildMasterMigration(message.ReqGuildMasterMigration req, Lobby client)
        {
            var a = Me(client);
            var g = GuildMastered(a, req.guildId);
            if (req.toGuildMasterId == a.user.userId || !g.members.Contains(req.toGuildMasterId)) throw new ServerError(packet.Result.USER_GUILD_NOT_MEMBER);
            g.masterId = req.toGuildMasterId;
            SyncGuilds(g);
            return new message.ResGuildMasterMigration { mainGuildId = MainGuildId(a) };
        }

        /// <summary>A room's member invites the guild: the room shows on the guild's timeline with the message.</summary>
        void InviteGuild(GuildState g, Room r, Account a, List<structure.RoomInfo> invites, int roomType, string message)
        {
            if (!Members(r).Contains(a.user.userId)) throw new ServerError(packet.Result.ERROR);
            var info = RoomInfoOf(r.roomId, roomType, a.user.userId, UnixNow());
            info.userMessage = message ?? "";
            invites.RemoveAll(x => x.roomId == r.roomId);
            invites.Add(info);
        }

        public message.ResInviteCustomRoomGuild InviteCustomRoomGuild(message.ReqInviteCustomRoomGuild req, Lobby client)
        {
            var a = Me(client);
            var g = GuildOf(a, req.guildId);
            InviteGuild(g, CustomRoom(req.roomId), a, g.customInvites, 1, req.message);
            return new message.ResInviteCustomRoomGuild();
        }

        public message.ResInviteArenaRoomGuild InviteArenaRoomGuild(message.ReqInviteArenaRoomGuild req, Lobby client)
        {
            var a = Me(client);
            var g = GuildOf(a, req.guildId);
            InviteGuild(g, ArenaRoom(req.roomId), a, g.arenaInvites, 2, req.message);
            return new message.ResInviteArenaRoomGuild();
        }
    }
}
