using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The Player's scenes and typed input, as a user runs them, against the stand-in server.
[Collection("Engine")]
public class PlayerTests
{
	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static string Run(string command)
	{
		var output = new StringWriter();
		double wait = Commands.Execute(command, output);
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < wait)
		{
			EngineHost.Step();
			Thread.Sleep(10);
		}
		return output.ToString();
	}

	static void Until(Func<bool> condition, string what)
	{
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.Elapsed < TimeSpan.FromSeconds(15))
		{
			EngineHost.Step();
			Thread.Sleep(10);
		}
		Assert.True(condition(), what);
	}

	[Fact]
	public void NewPlayerGoesFromBootThroughSignUpToTheFirstTutorial()
	{
		string oldDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N")));
		int port = FreePort();
		try
		{
			using (var server = GameServer.Server.Start(port, FreePort()))
			{
				Scenes.Start();
				Network.WebSocket.ObservableSocket.Destroy();
				Run("type m_ifServerAddress 127.0.0.1:" + port);
				Run("type m_Sno SHORT");
				Run("tap Main");
				Until(() => Commands.Find("DialogTemplate(Clone)").activeSelf, "the boot screen's SNO dialog");
				Assert.Equal("Boot", SceneManager.GetActiveScene().name);

				Run("type m_Sno PLAYER01");
				Run("tap Main");
				Until(() => SceneManager.GetActiveScene().name == "Main" && Commands.Find("SignUpControl").activeSelf, "the sign-up screen");
				Run("wait 1");
				Run("type /Main/SignUpControl/nameField Alice");
				Run("tap /Main/SignUpControl/btnSignUp10Submit");
				Run("wait 3");
				Run("tap /Main/SignUpControl/btnLogin00Submit");

				Until(() => SceneManager.GetActiveScene().name == "Game", "the first tutorial battle");
				Assert.Equal(AcGameStatus.EBattleMode.Tutorial, Singleton<AcGameStatus>.Instance.battleMode);
				Assert.Equal("Alice", Main.CacheData.ObservableUserData.User.name);
				Assert.Equal("PLAYER01", Main.CacheData.ObservableUserData.User.sno);

				// The tutorial battle: its first step shows the skip button; the skip ends the battle,
				// the result flow reports it (ReqFinishTutorialBattle) and its exit leads back to Main.
				Until(() => Commands.Find("AcBattleGuiTutorialSkipButton").activeInHierarchy, "the tutorial's skip button");
				Run("tap AcBattleGuiTutorialSkipButton");
				Until(() => Singleton<AcGameStatus>.Instance.tutorials.Contains(1000), "the finished tutorial battle reported");
				Until(() => AcBattleGuiResultInfo.IsOpen(), "the result window");
				Run("tap m_btnResultExit");
				Until(() => SceneManager.GetActiveScene().name == "Main", "scene Main again");
			}
		}
		finally
		{
			Network.WebSocket.ObservableSocket.Destroy();
			Main.CacheData.ObservableUserData.User = null;
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDir);
		}
	}

	[Fact]
	public void RegisteredPlayerGoesFromBootToTheHomeScreenAndTheBattleTab()
	{
		string oldDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N")));
		int port = FreePort();
		try
		{
			using (var server = GameServer.Server.Start(port, FreePort()))
			{
				// A player who finished the first tutorial battle (tutorials 100, 1000) and the highlight one (3000).
				lock (server.State) server.State.AddPlayer("PLAYER02", "Bob", 100, 1000, 3000);
				Scenes.Start();
				Network.WebSocket.ObservableSocket.Destroy();
				Run("type m_ifServerAddress 127.0.0.1:" + port);
				Run("type m_Sno PLAYER02");
				Run("tap Main");

				Until(() => SceneManager.GetActiveScene().name == "Main" && Main.MainControl.instance != null
					&& Main.MainControl.instance.CurrentView is Main.Sns.SNSHomeView && Main.CacheData.ObservableUserData.Highlight != null, "the home screen");
				var home = (Main.Sns.SNSHomeView)Main.MainControl.instance.CurrentView;
				Until(() => home.m_TimeReward.m_SlotNumUse.text == "1", "the home's time reward slots");
				Assert.Equal("3", home.m_TimeReward.m_SlotNumMax.text);
				Assert.Equal("Bob", Main.CacheData.ObservableUserData.User.name);

				Run("tap btnBattle");
				var battle = Commands.Find("topViewBattle").GetComponent<Main.Common.MainContentView>();
				Until(() => Main.MainControl.instance.CurrentView == battle && battle.gameObject.activeSelf, "the Battle tab's view");
				Assert.False(home.gameObject.activeSelf);
			}
		}
		finally
		{
			Network.WebSocket.ObservableSocket.Destroy();
			Main.CacheData.ObservableUserData.Clear();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDir);
		}
	}
	[Fact]
	public void RegisteredPlayerDrawsACardFromTheGachaTab()
	{
		string oldDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N")));
		int port = FreePort();
		try
		{
			using (var server = GameServer.Server.Start(port, FreePort()))
			{
				lock (server.State) server.State.AddPlayer("PLAYER03", "Carol", 100, 1000, 3000);
				Scenes.Start();
				Network.WebSocket.ObservableSocket.Destroy();
				Run("type m_ifServerAddress 127.0.0.1:" + port);
				Run("type m_Sno PLAYER03");
				Run("tap Main");
				Until(() => SceneManager.GetActiveScene().name == "Main" && Main.MainControl.instance != null
					&& Main.MainControl.instance.CurrentView is Main.Sns.SNSHomeView, "the home screen");

				// The free card gacha of the master data: one draw adds a card and opens the result view.
				Run("tap btnGacha");
				Until(() => Main.MainControl.instance.CurrentView is Main.Zalvaza.MenuListView, "the Gacha tab's view");
				int before = Main.CacheData.ObservableUserData.Card.List().Sum(c => c.count);
				Until(() => Commands.Find("/Main/FooterMenu/topViewGacha/cardGachaList/Container/DefaultItem(Clone)/btnPlay1") != null, "the card gacha's play button");
				Run("wait 1");
				Run("tap /Main/FooterMenu/topViewGacha/cardGachaList/Container/DefaultItem(Clone)/btnPlay1");
				Until(() => Main.MainControl.instance.CurrentView.GetType().Name == "CardGachaResultView", "the draw's result view");
				Assert.Equal(before + 1, Main.CacheData.ObservableUserData.Card.List().Sum(c => c.count));
			}
		}
		finally
		{
			Network.WebSocket.ObservableSocket.Destroy();
			Main.CacheData.ObservableUserData.Clear();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDir);
		}
	}
}
