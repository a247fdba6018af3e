// Stand-in game server: the lobby's WebSocket end. Each message is one packet.GamePacket; the
// request's Rpc field picks the State handler that takes its type, and the answer goes back in the
// Rpc field after the request's, with the same session seq and the result.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
    public sealed class Lobby : WebSocketBehavior
    {
        public State State;

        /// <summary>The player logged in on this connection (0 before ReqLogin).</summary>
        public long UserId;

        /// <summary>The pushes a request causes, held on its thread until its answer has gone out.</summary>
        [ThreadStatic] static List<Action> held;

        protected override void OnMessage(MessageEventArgs e)
        {
            var gp = Codec.Read(e.RawData);
            byte[] bytes = null;
            held = new List<Action>();
            try
            {
                lock (State)
                {
                    // Written under the lock: the reply shares the state's objects.
                    var reply = Dispatch(gp);
                    if (reply != null) bytes = Codec.Write(reply);
                }
                if (bytes != null) Send(bytes);
            }
            finally
            {
                var pushes = held;
                held = null;
                foreach (var push in pushes) push();
            }
        }

        protected override void OnClose(CloseEventArgs e)
        {
            lock (State) State.Disconnected(this);
        }

        /// <summary>Sends a server push (session seq 0) to this connection.</summary>
        public void Push(packet.Rpc rpc)
        {
            var gp = new packet.GamePacket { session = new packet.Session { seq = 0, result = packet.Result.SUCCESS, serverUnixTime = State.UnixNow() }, rpc = rpc };
            var bytes = Codec.Write(gp);
            Action send = () =>
            {
                // A session closed meanwhile misses the push; the others still get theirs.
                try { Sessions.SendTo(bytes, ID); }
                catch (Exception ex) { Console.WriteLine("GameServer: push to a closed session: " + ex.Message); }
            };
            if (held != null) held.Add(send);
            else send();
        }

        packet.GamePacket Dispatch(packet.GamePacket gp)
        {
            if (gp.rpc == null) return null;
            var reply = new packet.GamePacket
            {
                session = new packet.Session { seq = gp.session != null ? gp.session.seq : 0, result = packet.Result.SUCCESS, serverAddr = "127.0.0.1" },
                rpc = new packet.Rpc(),
            };
            foreach (var req in Codec.Requests)
            {
                var value = req.Key.GetValue(gp.rpc);
                if (value == null) continue;
                MethodInfo handler;
                if (!Codec.Handlers.TryGetValue(value.GetType(), out handler))
                {
                    Console.WriteLine("GameServer: no handler for " + value.GetType().Name);
                    reply.session.result = packet.Result.ERROR;
                    return reply;
                }
                try
                {
                    object res;
                    lock (State) res = handler.Invoke(State, new object[] { value, this });
                    req.Value.SetValue(reply.rpc, res);
                    Console.WriteLine("GameServer: " + value.GetType().Name + " -> " + res.GetType().Name);
                }
                catch (TargetInvocationException ex) when (ex.InnerException is ServerError)
                {
                    reply.session.result = ((ServerError)ex.InnerException).Result;
                    Console.WriteLine("GameServer: " + value.GetType().Name + " -> " + reply.session.result);
                }
                catch (TargetInvocationException ex)
                {
                    reply.session.result = packet.Result.ERROR;
                    Console.WriteLine("GameServer: " + value.GetType().Name + " failed: " + ex.InnerException);
                }
                reply.session.serverUnixTime = State.UnixNow();
                return reply;
            }
            return null;
        }
    }

    /// <summary>A request the server refuses: the client gets this result in the session.</summary>
    public sealed class ServerError : Exception
    {
        public readonly packet.Result Result;
        public ServerError(packet.Result result) : base(result.ToString()) { Result = result; }
    }

    /// <summary>GamePacket bytes through the game's own serializer, and the Rpc request/response pairs.</summary>
    public static class Codec
    {
        static readonly CpsSerializer serializer = new CpsSerializer();

        /// <summary>Each request field of packet.Rpc with the response field that follows it (tag + 1).</summary>
        public static readonly Dictionary<PropertyInfo, PropertyInfo> Requests = new Dictionary<PropertyInfo, PropertyInfo>();

        /// <summary>State's handler for each request type: Res* Name(Req* req, Lobby client).</summary>
        public static readonly Dictionary<Type, MethodInfo> Handlers = new Dictionary<Type, MethodInfo>();

        static Codec()
        {
            var byTag = new Dictionary<int, PropertyInfo>();
            foreach (var p in typeof(packet.Rpc).GetProperties())
            {
                var member = p.GetCustomAttribute<ProtoBuf.ProtoMemberAttribute>();
                if (member != null) byTag[member.Tag] = p;
            }
            foreach (var kv in byTag)
            {
                PropertyInfo res;
                if ((kv.Value.Name.StartsWith("req") || kv.Value.Name.StartsWith("dbgReq")) && byTag.TryGetValue(kv.Key + 1, out res))
                    Requests[kv.Value] = res;
            }
            foreach (var m in typeof(State).GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = m.GetParameters();
                if (ps.Length == 2 && ps[1].ParameterType == typeof(Lobby)) Handlers[ps[0].ParameterType] = m;
            }
        }

        public static packet.GamePacket Read(byte[] data)
        {
            return (packet.GamePacket)serializer.Deserialize(new MemoryStream(data), null, typeof(packet.GamePacket));
        }

        public static byte[] Write(packet.GamePacket gp)
        {
            var ms = new MemoryStream();
            serializer.Serialize(ms, gp);
            return ms.ToArray();
        }
    }
}
