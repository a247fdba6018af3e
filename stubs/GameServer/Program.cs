// Stand-in game server (console program): the WebSocket lobby on ws://127.0.0.1:<port>/Laputa and
// the UDP battle relay on 127.0.0.1:<udp port> (replay files on http://127.0.0.1:<http port>/). It
// answers each request the client sends with its response type, computed from the request and its
// in-memory players; it is not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int wsPort = 1443, udpPort = 10011, httpPort = 1444;
        var players = new List<string>();
        int money = 0, exp = 0, tickets = 0, loginDays = 0, dueRewards = 0, rankingReward = 0, matching = 0, compeStart = 0;
        var guilds = new List<string[]>();
        var follows = new List<string[]>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--ws-port") wsPort = int.Parse(args[i + 1]);
            else if (args[i] == "--udp-port") udpPort = int.Parse(args[i + 1]);
            else if (args[i] == "--player") players.Add(args[i + 1]);
            else if (args[i] == "--money") money = int.Parse(args[i + 1]);
            else if (args[i] == "--exp") exp = int.Parse(args[i + 1]);
            else if (args[i] == "--http-port") httpPort = int.Parse(args[i + 1]);
            else if (args[i] == "--login-days") loginDays = int.Parse(args[i + 1]);
            else if (args[i] == "--due-rewards") dueRewards = int.Parse(args[i + 1]);
            else if (args[i] == "--ranking-reward") rankingReward = int.Parse(args[i + 1]);
            else if (args[i] == "--tickets") tickets = int.Parse(args[i + 1]);
            else if (args[i] == "--matching-seconds") matching = int.Parse(args[i + 1]);
            else if (args[i] == "--compe-start-seconds") compeStart = int.Parse(args[i + 1]);
            else if (args[i] == "--guild" || args[i] == "--follow")
            {
                // A guild's name and its players' SNOs (the first is the master), or a player's SNO
                // and those they follow: as many as follow.
                int end = i + 1;
                while (end + 1 < args.Length && !args[end + 1].StartsWith("--")) end++;
                (args[i] == "--guild" ? guilds : follows).Add(args.Skip(i + 1).Take(end - i).ToArray());
                i = end - 1;
            }
        }
        using (var server = GameServer.Server.Start(wsPort, udpPort, httpPort))
        {
            lock (server.State)
                foreach (var player in players)
                {
                    int id = server.State.AddPlayer(player, player, 100, 1000, 3000);
                    server.State.GiveMoney(id, money);
                    server.State.GiveExp(id, exp);
                    server.State.GiveTickets(id, tickets);
                    server.State.GiveLoginStreak(id, loginDays);
                    server.State.GiveDueRewards(id, dueRewards);
                    server.State.GiveRankingReward(id, rankingReward);
                }
            lock (server.State)
            {
                server.State.MatchingSeconds = matching;
                server.State.CompeStartSeconds = compeStart;
                foreach (var guild in guilds) server.State.AddGuild(guild[0], guild.Skip(1).ToArray());
                foreach (var follow in follows) server.State.AddFollows(follow[0], follow.Skip(1).ToArray());
            }
            Console.WriteLine("GameServer: lobby ws://127.0.0.1:" + wsPort + "/Laputa, battle relay udp 127.0.0.1:" + udpPort + ", replays http://127.0.0.1:" + httpPort + "/");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            // A kill (SIGTERM) stops the server as Ctrl+C does, so the battle rooms' members are told.
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); }))
                stop.WaitOne();
        }
        return 0;
    }
}
