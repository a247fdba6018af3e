using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Replays and the battle connection, as README's user types them: Boot's multi battle (a room of
// one) through the stand-in relay, which records it; Boot's Replay plays that recording back from the
// server's replay files; the relay tells a room when the server stops.
[Collection("Engine")]
public class ReplayTests
{
	/// <summary>Points the replay host (the network text) at this session's server.</summary>
	internal static void UseServer(Play play)
	{
		Play.Until(() => AcMasterDataText.IsTextReady(TEXT_GROUP_INDEX.NETWORK), "the network texts");
		var texts = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "MasterData", "cps_Text_Network_jp.json"));
		Singleton<AcMasterDataText>.Instance.ParseTextFromJson(TEXT_GROUP_INDEX.NETWORK, texts.Replace("127.0.0.1:1444", "127.0.0.1:" + play.Server.HttpPort)).Subscribe();
		Play.Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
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
			Assert.IsType<AcBattleManager>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
			Assert.True(AcBattleController.IsHost());
			Assert.Equal(1, AcBattleController.GetManualPlayer().UserId);
			// The host's hero fights by its tree and takes all three lands, which ends the battle.
			Play.Run("tap AcBattleGuiAiButton");
			Play.Until(() => AcBattleController.IsGameEnded, "the lands taken", 120);
			Assert.Equal(3, AcBattleController.GetCapturedLandNum(1));
			Assert.Equal(3, AcBattleController.GetManualPlayer().BattlePlayer.BattlePlayerScore.CaptureCount);
			Play.Run("call AcConfigMenueWindow AcConfigMenueWindow.OnExit");
			Play.Until(() => SceneManager.GetActiveScene().name == "Main", "back in Main");

			SceneManager.LoadScene("Boot");
			Play.Run("step 2");
			Play.Run("tap Replay");
			Play.Until(() => AcBattleController.IsGameStarted, "the replay started", 60);
			Assert.IsType<AcBattleManagerReplay>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
			Assert.Contains("GET /", play.Log);
			Assert.Equal(1, AcBattleController.GetAllPlayer().Count);
			// The camera toggles are one group: the one turned on is the camera.
			Play.Run("toggle tglLiveCamera on");
			Play.Run("step");
			Assert.Equal(EBattleCameraMode.Live, AcBattleController.GetCameraMode());
			Assert.False(Play.Find("tglHeroCamera").GetComponent<UnityEngine.UI.Toggle>().isOn);
			// The pull button opens the players' panel.
			Play.Run("tap ReplayPanelPullButton");
			Play.Run("wait 2");
			Assert.Contains("True", Play.Run("call AcBattleGuiBattleWatchPanel AcBattleGuiBattleWatchPanel.isOpen"));
			// The replay takes the host's lands as they change hands, the last one too.
			Play.Until(() => AcBattleController.GetCapturedLandNum(1) == 3, "the lands replayed", 120);
		}
	}

	[Fact]
	public void MultiBattleIsLostWhenTheServerStops()
	{
		using (var play = new Play())
		{
			UseServer(play);
			StartMulti();
			play.Server.Dispose();
			Play.Until(() => play.Log.Contains("[Dialog] ゲーム再開不能"), "the room-lost dialog");
		}
	}
}
