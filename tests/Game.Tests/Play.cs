using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A user's session as README runs it, in-process: the stand-in server on free ports, a fresh data
/// folder, the Player's scenes from Boot, and the Player's typed input (Commands). The console is
/// kept (Log) so that what the game prints, its dialogs among them, can be read.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly GameServer.Server Server;
	public readonly int Port, UdpPort;
	readonly string oldDir;
	readonly TextWriter oldOut;
	readonly StringWriter log = new StringWriter();

	public Play(params string[] players)
	{
		oldDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N")));
		oldOut = Console.Out;
		Console.SetOut(TextWriter.Synchronized(new Tee(oldOut, log)));
		// A port found free may be taken again before the server binds it: then it tries new ones.
		for (int tries = 1; Server == null; tries++)
			try { Server = GameServer.Server.Start(Port = FreePort(), UdpPort = FreePort()); }
			catch (Exception) when (tries < 3) { }
		lock (Server.State)
			foreach (var sno in players) Server.State.AddPlayer(sno, sno, 100, 1000, 3000);
		Scenes.Start();
		Singleton<AcGameStatus>.Instance.GameServerPort = UdpPort;
		Network.WebSocket.ObservableSocket.Destroy();
	}

	/// <summary>What the game and the server printed so far.</summary>
	public string Log { get { lock (log) return log.ToString(); } }

	/// <summary>
	/// Types the server and the SNO on the boot screen, taps Main and waits for home and its first
	/// popups: a popup window is left open; unread news open the highlight page, and the footer's
	/// back button goes back home (the home button is the current tab's, switched off).
	/// </summary>
	public void Login(string sno)
	{
		Run("type m_ifServerAddress 127.0.0.1:" + Port);
		Run("type m_Sno " + sno);
		Run("tap Main");
		Func<bool> home = () => SceneManager.GetActiveScene().name == "Main" && Main.MainControl.instance != null
			&& Main.MainControl.instance.CurrentView is Main.Sns.SNSHomeView;
		// The home may open a page in the frame it completes in: its completion counts as reached.
		try { Until(() => home() || Log.Contains("SNSHomeView OnViewComplateProc Finished"), "the home screen", 30); }
		catch (Xunit.Sdk.TrueException) { var l = Log; Assert.Fail("the home screen; the log ends: " + l.Substring(Math.Max(0, l.Length - 3000))); }
		Until(() => Log.Contains("OnViewComplateProc Finished") || Main.Windows.WindowsManager.Instance.IsActiveWindow(), "the home's popups");
		if (!Log.Contains("Is jumped = True")) return;
		Until(() => !home(), "the page the home opened");
		Run("wait 1");
		int shown = Count("OnViewComplateProc Finished");
		Run("tap /Main/FooterMenu/closePanel/closePanel01/btnBack");
		Until(() => home() && Count("OnViewComplateProc Finished") > shown, "the home screen again");
	}

	int Count(string printed)
	{
		var log = Log;
		int n = 0;
		for (int i = log.IndexOf(printed); i >= 0; i = log.IndexOf(printed, i + 1)) n++;
		return n;
	}

	/// <summary>One typed command, then the game runs for the seconds it asks, on the clock and in frames (30 a second); returns what it printed.</summary>
	public static string Run(string command)
	{
		var output = new StringWriter();
		double wait = Commands.Execute(command, output);
		var clock = Stopwatch.StartNew();
		for (int frames = 0; clock.Elapsed.TotalSeconds < wait || frames < wait * 30; frames++)
		{
			EngineHost.Step();
			Thread.Sleep(10);
		}
		return output.ToString();
	}

	/// <summary>Runs frames until the condition holds (at most the seconds given, on the clock and in frames, 30 a second), then asserts it.</summary>
	public static void Until(Func<bool> condition, string what, double seconds = 15)
	{
		var clock = Stopwatch.StartNew();
		for (int frames = 0; !condition() && (clock.Elapsed.TotalSeconds < seconds || frames < seconds * 30); frames++)
		{
			EngineHost.Step();
			Thread.Sleep(10);
		}
		Assert.True(condition(), what);
	}

	/// <summary>The object at that path or of that name, or null while there is none.</summary>
	public static GameObject Find(string path)
	{
		try { return Commands.Find(path); }
		catch (ArgumentException) { return null; }
	}

	public static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Dispose()
	{
		Network.WebSocket.ObservableSocket.Destroy();
		Main.CacheData.ObservableUserData.Clear();
		EngineHost.Reset();
		Server.Dispose();
		Console.SetOut(oldOut);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDir);
	}

	sealed class Tee : TextWriter
	{
		readonly TextWriter a, b;
		public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
		public override System.Text.Encoding Encoding { get { return a.Encoding; } }
		public override void Write(char value) { a.Write(value); lock (b) b.Write(value); }
		public override void Write(string value) { a.Write(value); lock (b) b.Write(value); }
		public override void WriteLine(string value) { a.WriteLine(value); lock (b) b.WriteLine(value); }
	}
}
