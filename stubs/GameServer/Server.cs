// Stand-in game server: starts the lobby, the relay and the replay files' HTTP end on 127.0.0.1.
// The HTTP end stands in for the replay CDN (the network text table's replay host): GET
// /<yyyyMMdd>/<type folder>/<battle id>.zip answers the relay's recording of that battle. It serves
// the replay files only: the web page addresses on it (news, gacha details, member page, inquiry),
// which ResAuth's web view server names to the game's web view (it records them), each answer 404.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WebSocketSharp.Server;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        readonly WebSocketServer lobby;
        readonly Relay relay;
        readonly HttpListener http = new HttpListener();
        public readonly State State = new State();
        public readonly int HttpPort;

        Server(int wsPort, int udpPort, int httpPort)
        {
            lobby = new WebSocketServer(IPAddress.Loopback, wsPort);
            lobby.AddWebSocketService<Lobby>("/Laputa", l => l.State = State);
            relay = new Relay(udpPort);
            State.Relay = relay;
            if (httpPort == 0)
            {
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                httpPort = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            HttpPort = httpPort;
            State.WebViewUrl = "http://127.0.0.1:" + httpPort + "/";
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
        }

        /// <summary>Starts the three ends; an HTTP port of 0 takes a free one.</summary>
        public static Server Start(int wsPort, int udpPort, int httpPort = 0)
        {
            var s = new Server(wsPort, udpPort, httpPort);
            try { s.lobby.Start(); s.relay.Start(); s.http.Start(); }
            catch { s.Dispose(); throw; }
            new Thread(s.ServeReplays) { IsBackground = true }.Start();
            return s;
        }

        void ServeReplays()
        {
            while (http.IsListening)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); }
                catch (Exception) { return; }
                Recording recording;
                lock (relay.Recordings) recording = relay.Recordings.Values.LastOrDefault(r => r.Path == context.Request.Url.AbsolutePath);
                var bytes = recording != null ? recording.Zip() : new byte[0];
                context.Response.StatusCode = recording != null ? 200 : 404;
                Console.WriteLine("GameServer: GET " + context.Request.Url.AbsolutePath + " -> " + (recording != null ? recording.Count + " datagrams" : "404"));
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            relay.Dispose();
            http.Close();
            lobby.Stop();
        }
    }
}
