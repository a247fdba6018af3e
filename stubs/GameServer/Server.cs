// Stand-in game server: starts the lobby and the relay on 127.0.0.1.
using System;
using System.Net;
using WebSocketSharp.Server;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        readonly WebSocketServer lobby;
        readonly Relay relay;
        public readonly State State = new State();

        Server(int wsPort, int udpPort)
        {
            lobby = new WebSocketServer(IPAddress.Loopback, wsPort);
            lobby.AddWebSocketService<Lobby>("/Laputa", l => l.State = State);
            relay = new Relay(udpPort);
        }

        public static Server Start(int wsPort, int udpPort)
        {
            var s = new Server(wsPort, udpPort);
            s.lobby.Start();
            s.relay.Start();
            return s;
        }

        public void Dispose()
        {
            lobby.Stop();
            relay.Dispose();
        }
    }
}
