// Stand-in game server: the UDP battle relay. Every datagram is a datagram.GameData (the game's
// RendarenSerializer behind LcAes). The relay keeps each room's members (header.battleId, userId,
// endpoint): ReqJoinGame/ReqJoinGameAudience make a member, and a join is answered from the room's
// members and its capacity (an audience waits for a player to open the room). Every other datagram
// of a member is passed on unchanged: to header.toId, or to every other member of the room when
// toId is 0; a player with no other player in its room gets the server's heartbeat in answer, and
// ReqCheckRoomAlive is answered. A member silent for 10 s leaves the room: the others get
// PshPlayerTimeOut, and a last one left alone by a player gets PshGameLost; when the server stops, every member
// gets PshGameLost. Each room's datagrams are recorded as the battle's replay
// (structure.BattleReplayDataList), which the lobby lists and the HTTP end serves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public sealed class Relay : IDisposable
    {
        readonly UdpClient udp;
        readonly RendarenSerializer serializer = new RendarenSerializer();
        readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        readonly Timer liveness;

        /// <summary>The last recording of each battle id, newest last. Lock on it to read.</summary>
        public readonly Dictionary<string, Recording> Recordings = new Dictionary<string, Recording>();

        /// <summary>Seconds without a datagram after which a member counts as gone.</summary>
        const double SilenceSeconds = 10;

        /// <summary>Players a room holds, bots included: two teams of three.</summary>
        const int Capacity = 6;

        sealed class Member
        {
            public IPEndPoint endPoint;
            public DateTime seen;
            public bool audience;
        }

        sealed class Room
        {
            public readonly Dictionary<int, Member> members = new Dictionary<int, Member>();
            public Recording recording;
        }

        public Relay(int port)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            liveness = new Timer(_ => DropSilent(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            Listen();
            liveness.Change(1000, 1000);
        }

        /// <summary>Receives the next datagram, unless the relay has stopped.</summary>
        void Listen()
        {
            try { udp.BeginReceive(Received, null); }
            catch (ObjectDisposedException) { }
        }

        /// <summary>The server stops: every room is lost to its members.</summary>
        public void Dispose()
        {
            liveness.Dispose();
            var notices = new List<Tuple<IPEndPoint, datagram.Header, datagram.Data>>();
            lock (rooms)
                foreach (var room in rooms)
                    foreach (var m in room.Value.members)
                        notices.Add(Tuple.Create(m.Value.endPoint, new datagram.Header { battleId = room.Key, userId = m.Key }, GameLost()));
            Notify(notices);
            udp.Dispose();
        }

        void Received(IAsyncResult ar)
        {
            IPEndPoint from = null;
            byte[] bytes;
            try { bytes = udp.EndReceive(ar, ref from); }
            catch (ObjectDisposedException) { return; }
            catch (SocketException) { Listen(); return; }
            try { Handle(bytes, from); }
            catch (Exception ex) { Console.WriteLine("GameServer relay: " + ex.Message); }
            Listen();
        }

        void Handle(byte[] bytes, IPEndPoint from)
        {
            datagram.GameData gd;
            using (var ms = new MemoryStream(LcAes.DecryptWithIV(bytes)))
                gd = serializer.Deserialize(ms, null, typeof(datagram.GameData)) as datagram.GameData;
            if (gd == null || gd.header == null || gd.data == null) return;
            var h = gd.header;
            var d = gd.data;
            var key = h.battleId ?? "";
            var targets = new List<IPEndPoint>();
            datagram.Data answer = null;
            lock (rooms)
            {
                Room room;
                rooms.TryGetValue(key, out room);
                Member me;
                if (d.reqJoinGame != null) answer = Join(key, h, d.reqJoinGame, from);
                else if (d.reqJoinGameAudience != null && room != null)
                {
                    room.members[h.userId] = new Member { endPoint = from, seen = DateTime.UtcNow, audience = true };
                    answer = new datagram.Data { protocolId = 10108, resJoinGameAudience = new message.ResJoinGameAudience() };
                }
                else if (room != null && room.members.TryGetValue(h.userId, out me))
                {
                    me.seen = DateTime.UtcNow;
                    Member to;
                    if (h.toId != 0) { if (room.members.TryGetValue(h.toId, out to)) targets.Add(to.endPoint); }
                    else foreach (var m in room.members) if (m.Key != h.userId) targets.Add(m.Value.endPoint);
                    if (d.reqCheckRoomAlive != null)
                        answer = new datagram.Data { protocolId = 10110, resCheckRoomAlive = new message.ResCheckRoomAlive() };
                    else if (!room.members.Any(m => m.Key != h.userId && !m.Value.audience))
                        answer = new datagram.Data { protocolId = 40101, mltHeartbeat = new message.MltHeartbeat() };
                    if (d.mltHeartbeat == null && d.ntfReceived == null && d.reqCheckRoomAlive == null && !me.audience)
                        room.recording.Add(h, Bytes(d));
                }
            }
            if (answer != null) Answer(from, h, answer);
            foreach (var t in targets) udp.Send(bytes, bytes.Length, t);
        }

        /// <summary>
        /// A member joining again (a resend, or a return from another socket) is let in; a new player
        /// while the room has a seat too, and its player and bots go into the recording. A player who
        /// comes back after losing the seat, or finds the room full, gets PshGameLost. A lone member
        /// joining from a new socket without returning starts the battle of that id anew.
        /// </summary>
        datagram.Data Join(string key, datagram.Header h, message.ReqJoinGame req, IPEndPoint from)
        {
            Room room;
            rooms.TryGetValue(key, out room);
            Member me = null;
            if (room != null && room.members.TryGetValue(h.userId, out me) && !me.endPoint.Equals(from) && !req.isReturnFromSuspend && room.members.Count == 1)
                room = null;
            if (me == null || room == null)
            {
                if (req.isReturnFromSuspend) return GameLost();
                if (room == null)
                {
                    rooms[key] = room = new Room { recording = new Recording(key, h) };
                    lock (Recordings) { Recordings.Remove(key); Recordings[key] = room.recording; }
                }
                var joining = new List<structure.BattleRoomPlayer> { req.player };
                joining.AddRange(req.botPlayer);
                if (!room.recording.Seat(joining, Capacity)) return GameLost();
                room.members[h.userId] = me = new Member();
            }
            me.endPoint = from;
            me.seen = DateTime.UtcNow;
            return new datagram.Data { protocolId = 10102, resJoinGame = new message.ResJoinGame { result = message.ResJoinGame.ResultType.SUCCESS } };
        }

        static datagram.Data GameLost()
        {
            return new datagram.Data { protocolId = 20304, pshGameLost = new message.PshGameLost() };
        }

        byte[] Bytes(datagram.Data d)
        {
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, d);
                return ms.ToArray();
            }
        }

        /// <summary>Drops the members silent for too long and tells the rest of their room.</summary>
        void DropSilent()
        {
            var notices = new List<Tuple<IPEndPoint, datagram.Header, datagram.Data>>();
            lock (rooms)
            {
                var now = DateTime.UtcNow;
                foreach (var kv in new List<KeyValuePair<string, Room>>(rooms))
                {
                    var room = kv.Value.members;
                    var gone = new List<int>();
                    foreach (var m in room) if ((now - m.Value.seen).TotalSeconds > SilenceSeconds) gone.Add(m.Key);
                    if (gone.Count == 0) continue;
                    bool playerGone = gone.Exists(id => !room[id].audience);
                    foreach (var id in gone) room.Remove(id);
                    foreach (var m in room)
                    {
                        var h = new datagram.Header { battleId = kv.Key, userId = m.Key };
                        foreach (var id in gone)
                            notices.Add(Tuple.Create(m.Value.endPoint, h, new datagram.Data { protocolId = 20301, pshPlayerTimeOut = new message.PshPlayerTimeOut { userId = id } }));
                        if (room.Count == 1 && playerGone)
                            notices.Add(Tuple.Create(m.Value.endPoint, h, GameLost()));
                    }
                    if (room.Count == 0) rooms.Remove(kv.Key);
                }
            }
            Notify(notices);
        }

        void Notify(List<Tuple<IPEndPoint, datagram.Header, datagram.Data>> notices)
        {
            foreach (var n in notices)
            {
                try { Answer(n.Item1, n.Item2, n.Item3); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { }
            }
        }

        /// <summary>A server-originated datagram (userId and senderId 0) back to the sender.</summary>
        void Answer(IPEndPoint to, datagram.Header h, datagram.Data data)
        {
            var gd = new datagram.GameData
            {
                header = new datagram.Header { battleId = h.battleId, toId = h.userId, isCustomBattle = h.isCustomBattle, battleType = h.battleType },
                data = data,
            };
            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, gd);
                bytes = LcAes.EncryptWithIV(ms.ToArray());
            }
            udp.Send(bytes, bytes.Length, to);
        }
    }

    /// <summary>
    /// One battle as the relay passed it on: its players (from the joins), what its finish request
    /// reported (stage, lands), and each datagram its players sent, timed from the room's start.
    /// </summary>
    public sealed class Recording
    {
        public readonly structure.BattleReplayInfo Info;
        readonly structure.BattleReplayDataList data = new structure.BattleReplayDataList();
        readonly DateTime start = DateTime.UtcNow;

        /// <summary>A finish request (ReqFinishBattle) reported the battle's stage and lands.</summary>
        public bool Finished;

        public Recording(string battleId, datagram.Header h)
        {
            Info = new structure.BattleReplayInfo
            {
                battleId = battleId, battleType = h.battleType, isCustom = h.isCustomBattle,
                date = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
        }

        /// <summary>Seats the joining players (and bots) not yet seated, if the room holds them all.</summary>
        public bool Seat(List<structure.BattleRoomPlayer> joining, int capacity)
        {
            lock (this)
            {
                var fresh = joining.Where(p => p != null && p.user != null && !Info.players.Any(q => q.userId == p.user.userId)).ToList();
                if (Info.players.Count + fresh.Count > capacity) return false;
                foreach (var p in fresh)
                {
                    var player = new structure.BattleReplayPlayer
                    {
                        userId = p.user.userId, name = p.user.name, battleRank = p.user.battleRank, iconId = p.user.iconNo, deckInfo = p.battleDeckInfo,
                        groupId = p.groupId, groupIndex = p.groupIndex, playerIndex = p.playerIndex, isCpu = p.isBot,
                        heroId = p.heroInfo != null ? p.heroInfo.heroId : 0, costumeNo = p.heroInfo != null ? p.heroInfo.costumeNo : 0,
                    };
                    if (p.heroInfo != null) player.medalList.AddRange(p.heroInfo.medalList);
                    Info.players.Add(player);
                }
                return true;
            }
        }

        public void Add(datagram.Header h, byte[] packets)
        {
            lock (this)
                data.list.Add(new structure.BattleReplayData
                {
                    header = new structure.BattleReplayHeader
                    {
                        timeDiff = (int)(DateTime.UtcNow - start).TotalMilliseconds, userId = h.userId, senderId = h.senderId, packetId = h.packetId,
                        toId = h.toId, isGuarantee = h.isGuarantee, publishStatus = structure.BattleReplayHeader.PublishStatus.PUBLIC,
                    },
                    packets = packets,
                });
        }

        public int Count { get { lock (this) return data.list.Count; } }

        /// <summary>The path the client fetches it at: the day it began (as the client formats it), its type's folder, its id.</summary>
        public string Path
        {
            get
            {
                string folder;
                switch (Info.battleType)
                {
                    case common.BattleType.RANK:
                    case common.BattleType.EVENT:
                    case common.BattleType.COMPE:
                        folder = "/cps_rank_replay_info/";
                        break;
                    case common.BattleType.CUSTOM:
                        folder = "/cps_custom_replay_info/";
                        break;
                    default:
                        folder = "/cps_unknown_replay_info/";
                        break;
                }
                return "/" + Network.WebSocket.ServerDateTime.FromUnixTime(Info.date).ToString("yyyyMMdd") + folder + Info.battleId + ".zip";
            }
        }

        /// <summary>The replay file: gzip of the serialized BattleReplayDataList.</summary>
        public byte[] Zip()
        {
            var zipped = new MemoryStream();
            using (var gzip = new System.IO.Compression.GZipStream(zipped, System.IO.Compression.CompressionMode.Compress))
            lock (this)
                new CpsSerializer().Serialize(gzip, data);
            return zipped.ToArray();
        }
    }
}
