// Stand-in game server: the UDP battle relay. Every datagram is a datagram.GameData (the game's
// RendarenSerializer behind LcAes). The relay keeps each room's members (header.battleId, userId,
// endpoint), answers ReqJoinGame/ReqJoinGameAudience, and passes every datagram on unchanged: to
// header.toId, or to every other member of the room when toId is 0. A member silent for 10 s
// leaves the room: the others get PshPlayerTimeOut, and a last one left alone gets PshGameLost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public sealed class Relay : IDisposable
    {
        readonly UdpClient udp;
        readonly RendarenSerializer serializer = new RendarenSerializer();
        readonly Dictionary<string, Dictionary<int, Member>> rooms = new Dictionary<string, Dictionary<int, Member>>();
        readonly Timer liveness;

        /// <summary>Seconds without a datagram after which a member counts as gone.</summary>
        const double SilenceSeconds = 10;

        sealed class Member
        {
            public IPEndPoint endPoint;
            public DateTime seen;
        }

        public Relay(int port)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            liveness = new Timer(_ => DropSilent(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            udp.BeginReceive(Received, null);
            liveness.Change(1000, 1000);
        }

        public void Dispose()
        {
            liveness.Dispose();
            udp.Dispose();
        }

        void Received(IAsyncResult ar)
        {
            IPEndPoint from = null;
            byte[] bytes;
            try { bytes = udp.EndReceive(ar, ref from); }
            catch (ObjectDisposedException) { return; }
            catch (SocketException) { udp.BeginReceive(Received, null); return; }
            try { Handle(bytes, from); }
            catch (Exception ex) { Console.WriteLine("GameServer relay: " + ex.Message); }
            udp.BeginReceive(Received, null);
        }

        void Handle(byte[] bytes, IPEndPoint from)
        {
            datagram.GameData gd;
            using (var ms = new MemoryStream(LcAes.DecryptWithIV(bytes)))
                gd = serializer.Deserialize(ms, null, typeof(datagram.GameData)) as datagram.GameData;
            if (gd == null || gd.header == null || gd.data == null) return;
            var h = gd.header;
            var key = h.battleId ?? "";
            List<IPEndPoint> targets = new List<IPEndPoint>();
            lock (rooms)
            {
                Dictionary<int, Member> room;
                if (!rooms.TryGetValue(key, out room)) rooms[key] = room = new Dictionary<int, Member>();
                if (h.userId != 0) room[h.userId] = new Member { endPoint = from, seen = DateTime.UtcNow };
                Member to;
                if (h.toId != 0) { if (room.TryGetValue(h.toId, out to)) targets.Add(to.endPoint); }
                else foreach (var m in room) if (m.Key != h.userId) targets.Add(m.Value.endPoint);
            }
            if (gd.data.reqJoinGame != null)
                Answer(from, h, new datagram.Data { protocolId = 10102, resJoinGame = new message.ResJoinGame { result = message.ResJoinGame.ResultType.SUCCESS } });
            else if (gd.data.reqJoinGameAudience != null)
                Answer(from, h, new datagram.Data { protocolId = 10108, resJoinGameAudience = new message.ResJoinGameAudience() });
            foreach (var t in targets) udp.Send(bytes, bytes.Length, t);
        }

        /// <summary>Drops the members silent for too long and tells the rest of their room.</summary>
        void DropSilent()
        {
            var notices = new List<Tuple<IPEndPoint, datagram.Header, datagram.Data>>();
            lock (rooms)
            {
                var now = DateTime.UtcNow;
                foreach (var kv in new List<KeyValuePair<string, Dictionary<int, Member>>>(rooms))
                {
                    var room = kv.Value;
                    var gone = new List<int>();
                    foreach (var m in room) if ((now - m.Value.seen).TotalSeconds > SilenceSeconds) gone.Add(m.Key);
                    if (gone.Count == 0) continue;
                    foreach (var id in gone) room.Remove(id);
                    foreach (var m in room)
                    {
                        var h = new datagram.Header { battleId = kv.Key, userId = m.Key };
                        foreach (var id in gone)
                            notices.Add(Tuple.Create(m.Value.endPoint, h, new datagram.Data { protocolId = 20301, pshPlayerTimeOut = new message.PshPlayerTimeOut { userId = id } }));
                        if (room.Count == 1)
                            notices.Add(Tuple.Create(m.Value.endPoint, h, new datagram.Data { protocolId = 20304, pshGameLost = new message.PshGameLost() }));
                    }
                    if (room.Count == 0) rooms.Remove(kv.Key);
                }
            }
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
}
