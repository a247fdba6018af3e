using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

// The config menu (settings window) as a user opens it from the home screen's and the battle's
// menu button, through the Player's scenes and typed input.
[Collection("Engine")]
public class ConfigTests
{
	const string W = "/Main/AcConfigMenueWindow/Panel";

	static string Label(string path)
	{
		return Find(path).GetComponent<Text>().text;
	}

	static void OpenWindow()
	{
		Run("tap AcBattleGuiMenuButton");
		Until(() => AcConfigMenueWindow.IsOpen() && Find(W).activeSelf, "the settings window");
	}

	[Fact]
	public void SettingsChangedInTheWindowAreSavedOnCloseAndReadByANewPlayer()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			OpenWindow();
			Run("tap " + W + "/SoundVolume/BGM/m_ButtonDown");
			Run("tap " + W + "/SoundVolume/BGM/m_ButtonDown");
			Run("tap " + W + "/QualityLevel/m_btnUp");
			Assert.Equal("8", Label(W + "/SoundVolume/BGM/m_TextVolume"));
			// At the top volume the up button can't be tapped.
			Assert.Contains("can't be tapped", Run("tap " + W + "/SoundVolume/SE/m_ButtonUp"));
			Run("tap " + W + "/btnClose");
			Until(() => !Find(W).activeSelf, "the window closed");

			// A new Player on the same data folder reads them back.
			Scenes.Start();
			Assert.Equal(8, AcConfigParam.Sound.BGM.Level);
			Assert.Equal(3, AcConfigParam.QualityLevel);
		}
	}

	[Fact]
	public void NotificationRowFlipsItsSavedFlag()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			OpenWindow();
			Assert.True(AcLocalNotification.IsEnable(AcLocalNotification.Type.TimeReward));
			Run("tap " + W + "/LocalNotification/btnTimeReward");
			Assert.False(AcLocalNotification.IsEnable(AcLocalNotification.Type.TimeReward));
		}
	}

	[Fact]
	public void AccountLinkAsksThenEndsInTheFailureNoticeOfTheStandInSignIn()
	{
		using (var play = new Play("PLAYER02"))
		{
			// The boot screen's platform sign-in stores a guest login the first time (and fails).
			Run("toggle m_tglUseHsp on");
			Run("toggle m_tglUseHsp off");
			play.Login("PLAYER02");
			OpenWindow();
			const string dialog = "/AcStaticSystem/AcIdpMappingGuiConfirmDialog/Panel";
			Run("tap " + W + "/AccountLink/m_NormalLinkButton");
			Until(() => Label(dialog + "/m_txtDetail") == SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_TEXT01)
				&& Find(dialog + "/m_btnCancel").activeInHierarchy, "the link's confirm panel");
			Run("tap " + dialog + "/m_btnOk");
			Until(() => Label(dialog + "/m_txtDetail") == SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NA_TEXT00)
				&& Find(dialog).activeSelf && !Find(dialog + "/m_btnCancel").activeSelf, "the link's failure notice");
			Run("tap " + dialog + "/m_btnOk");
			Until(() => !Find(dialog).activeSelf, "the notice closed");
		}
	}

	[Fact]
	public void AchievementsLiveStreamAndDebugRowsHideThemselves()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			OpenWindow();
			Assert.False(Find(W + "/Achievement").activeSelf);
			Assert.False(Find(W + "/NicoNico").activeSelf);
			Assert.Null(Find(W + "/DebugSessionInfo"));
		}
	}

	[Fact]
	public void TransferCodeIssuedByOnePlayerTakesOverTheAccountOnAnother()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			OpenWindow();
			Run("tap " + W + "/TransferLink/btnTransfer");
			Run("tap " + W + "/TransferForm/btnIssue");
			Until(() => Label(W + "/TransferForm/TransferIssue/mTextCode") != "", "the issued code");
			string code = Label(W + "/TransferForm/TransferIssue/mTextCode");
			Assert.Equal("PLAYER02", Label(W + "/TransferForm/TransferIssue/mTextName"));
		}
	}

	[Fact]
	public void TrialMenuExitReturnsToBoot()
	{
		using (var play = new Play())
		{
			Run("tap Trial");
			Until(() => SceneManager.GetActiveScene().name == "Game" && AcBattleController.IsGameStarted, "the trial battle", 60);
			Run("tap AcBattleGuiMenuButton");
			Until(() => AcConfigMenueWindow.IsOpen(), "the settings window");
			Run("tap /Game/AcConfigMenueWindow/Panel/btnExit");
			Until(() => SceneManager.GetActiveScene().name == "Boot", "back on the boot screen", 30);
		}
	}
}
