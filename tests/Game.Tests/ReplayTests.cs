using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Replays and the battle connection, as README's user types them: Boot's multi battle (a room of
// one) through the stand-in relay, which records it; Boot's Replay plays that recording back from the
// server's replay files; the relay keeps a lone room alive and tells it when the server stops.
[Collection("Engine")]
public class ReplayTests
{
	/// <summary>Points the replay host (the network text) at this session's server.</summary>
	static void UseServer(Play play)
	{
		Play.Until(() => AcMasterDataText.IsTextReady(TEXT_GROUP_INDEX.NETWORK), "the network texts");
		var texts = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "MasterData", "cps_Text_Network_jp.json"));
		Singleton<AcMasterDataText>.Instance.ParseTextFromJson(TEXT_GROUP_INDEX.NETWORK, texts.Replace("127.0.0.1:1444", "127.0.0.1:" + play.Server.HttpPort)).Subscribe();
		Play.Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
	}

	static void ViewIs(string name)
	{
		Play.Until(() => Main.MainControl.instance != null && Main.MainControl.instance.CurrentView != null && Main.MainControl.instance.CurrentView.name == name, "the view " + name, 20);
		Play.Run("wait 1");
	}

	static void StartMulti()
	{
		Play.Run("tap Game");
		Play.Until(() => AcBattleController.IsGameRunning, "the multi battle running", 60);
	}

	[Fact]
	public void MultiBattleFromBootIsReplayedFromBoot()
	{
		using (var play = new Play())
		{
			UseServer(play);
			StartMulti();
			Play.Run("wait 3");
			Play.Run("call AcConfigMenueWindow AcConfigMenueWindow.OnExit");
			Play.Until(() => SceneManager.GetActiveScene().name == "Main", "back in Main");

			SceneManager.LoadScene("Boot");
			Play.Run("step 2");
			Play.Run("tap Replay");
			Play.Until(() => AcBattleController.IsGameStarted, "the replay started", 60);
			Assert.IsType<AcBattleManagerReplay>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
			Assert.Contains("GET /", play.Log);
			Assert.Equal(1, AcBattleController.GetAllPlayer().Count);
			Play.Run("tap AcBattleGuiReplaySpeedButton");
			Assert.Contains("×2.0", Play.Run("show /Game/AcBattleGuiBattleWatch/Other/AcBattleGuiReplaySpeedButton/Text Text"));
			// The camera toggles are one group: the one turned on is the camera.
			Play.Run("toggle tglLiveCamera on");
			Play.Run("step");
			Assert.Equal(EBattleCameraMode.Live, AcBattleController.GetCameraMode());
			Assert.False(Play.Find("tglHeroCamera").GetComponent<UnityEngine.UI.Toggle>().isOn);
		}
	}

	[Fact]
	public void FinishedCustomBattleIsReplayedFromMainsReplayView()
	{
		using (var play = new Play("PLAYER02"))
		{
			UseServer(play);
			play.Login("PLAYER02");
			Play.Run("tap btnBattle");
			ViewIs("topViewBattle");
			Play.Run("tap btnCreateCustomRoom");
			ViewIs("stageListView");
			Play.Run("tap /Main/FooterMenu/stageListView/StagePanel/Container/DefaultItem(Clone)/btnSelect");
			ViewIs("regulationView");
			Play.Run("tap /Main/FooterMenu/regulationView/btnStart");
			ViewIs("customRoomView");
			Play.Run("tap /Main/FooterMenu/customRoomView/btnStartForce");
			// A phrase posted in the battle shows in its replay (its text is loaded there too).
			Play.Until(() => AcBattleController.IsGameRunning, "the battle running", 60);
			Play.Run("tap ChatTab0");
			Play.Run("step 30");
			Play.Run("tap Phrase7");
			// The battle runs at the frames' pace (the relay answers a lone player each datagram).
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!play.Log.Contains("ReqFinishBattle -> ResFinishBattle") && clock.Elapsed.TotalSeconds < 120) EngineHost.Step();
			Assert.True(play.Log.Contains("ReqFinishBattle -> ResFinishBattle"), "the battle's end");
			Play.Run("call AcConfigMenueWindow AcConfigMenueWindow.OnExit");
			Play.Until(() => Main.MainControl.instance != null && Main.MainControl.instance.CurrentView is Main.Sns.SNSHomeView, "home", 30);

			Play.Run("tap btnBattle");
			ViewIs("topViewBattle");
			Play.Run("tap btnReplay");
			ViewIs("replayView");
			Play.Run("tap /Main/FooterMenu/replayView/latestList/Container/DefaultItem(Clone)/btnReplay");
			Play.Until(() => AcBattleController.IsGameStarted, "the replay started", 60);
			Assert.Contains("cps_custom_replay_info/custom-1.zip", play.Log);
			Assert.IsType<AcBattleManagerReplay>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
			Play.Until(() => Play.Run("show /Game/AcBattleGuiNicoChatMessageManager/Tweet_1/m_txtMessage Text").Contains("助けて！"), "the phrase replayed", 60);
		}
	}

	[Fact]
	public void LoneMultiBattleOutlivesTheTimeOutAndIsLostWhenTheServerStops()
	{
		using (var play = new Play())
		{
			UseServer(play);
			StartMulti();
			Play.Run("wait 12");
			Assert.Contains("False", Play.Run("call Game AcNetworkManager.IsHeartbeatOver"));
			Assert.True(AcBattleController.IsGameRunning);

			play.Server.Dispose();
			Play.Until(() => play.Log.Contains("[Dialog] ゲーム再開不能"), "the room-lost dialog");
		}
	}

	[Fact]
	public void LeavingMultiBattlesKeepsThePlayer()
	{
		using (var play = new Play())
		{
			UseServer(play);
			for (int i = 0; i < 5; i++)
			{
				StartMulti();
				Play.Run("call AcConfigMenueWindow AcConfigMenueWindow.OnExit");
				Play.Until(() => SceneManager.GetActiveScene().name == "Main", "back in Main");
				Play.Run("wait 1");
				SceneManager.LoadScene("Boot");
				Play.Run("step 2");
				Play.Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
			}
		}
	}
}
