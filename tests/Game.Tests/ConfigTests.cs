/*
 * Checks the settings window opened from the home screen's menu button. The tests check that
 * changes persist, that a row flips its saved flag, that some rows hide, and that the account
 * link, transfer and cache-clear flows show their dialogs. Each test logs in through Play, opens
 * the window with OpenWindow and taps rows by path under W. Labels are read back with Label and
 * compared with expected texts from the master text tables. Two tests call Scenes.Start to start a
 * new Player and check what it reads back or which account it loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The config menu (settings window) as a user opens it from the home screen's menu button, through
// the Player's scenes and typed input (the battle's menu: BattleTests).
[Collection("Engine")]
public class ConfigTests
{
	const string W = "/Main/AcConfigMenueWindow/Panel";

	static string Label(string path)
	{
		return Find(path).GetComponent<Text>().text;
	}

	/// <summary>
	/// Expected texts come from the master data, so the assertions hold whatever the text table
	/// says.
	/// </summary>
	static string Text(TEXT_ID_MAIN id)
	{
		return AcMasterDataText.GetText(id);
	}

	static void OpenWindow()
	{
		Run("tap AcBattleGuiMenuButton");
		// Waits for both the window's own open flag and its panel being active.
		Until(() => AcConfigMenueWindow.IsOpen() && Find(W).activeSelf, "the settings window");
		Run("step"); // the rows start on the frame after the panel shows
	}

	[Fact]
	public void SettingsChangedInTheWindowAreSavedOnCloseAndReadByANewPlayer()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Assert.False(Find(W).activeSelf);
			OpenWindow();
			// From the top level, two taps down leave BGM at 8, and one tap up brings the quality
			// level to the 3 read back after the restart.
			Run("tap " + W + "/SoundVolume/BGM/m_ButtonDown");
			Run("tap " + W + "/SoundVolume/BGM/m_ButtonDown");
			Run("tap " + W + "/QualityLevel/m_btnUp");
			Assert.Equal("8", Label(W + "/SoundVolume/BGM/m_TextVolume"));
			// At the top volume the up button can't be tapped.
			Assert.Contains("can't be tapped", Run("tap " + W + "/SoundVolume/SE/m_ButtonUp"));
			Run("tap " + W + "/btnClose");
			// Closing the window is what saves the values; the test waits for the panel to go
			// inactive before starting a new Player.
			Until(() => !Find(W).activeSelf, "the window closed");

			// A new Player on the same data folder reads them back.
			Scenes.Start();
			// Both values are read back after Scenes.Start, by a Player started afresh.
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
			// The flag changes on the tap itself, before the window is closed.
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
			// The confirm panel is recognised by its detail text and a visible cancel button; the
			// failure notice below is the same panel with the cancel button hidden.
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
			// The debug row is absent rather than hidden, so Find returns null.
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
			// The issued code is read once its label is non-empty; the name label shows the
			// issuing account.
			Until(() => Label(W + "/TransferForm/TransferIssue/mTextCode") != "", "the issued code");
			string code = Label(W + "/TransferForm/TransferIssue/mTextCode");
			Assert.Equal("PLAYER02", Label(W + "/TransferForm/TransferIssue/mTextName"));

			// A second Player, PLAYER03, takes the account over: a wrong code, then the right one.
			Scenes.Start();
			// The socket is destroyed so that the new Player connects afresh to the test server's
			// port.
			Network.WebSocket.ObservableSocket.Destroy();
			Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
			Run("type m_Sno PLAYER03");
			Run("tap Main");
			// The longer timeout of 30 covers the full login of the new Player.
			Until(() => Main.CacheData.ObservableUserData.User != null && Main.CacheData.ObservableUserData.User.name == "PLAYER03", "home as PLAYER03", 30);
			Run("wait 3");
			OpenWindow();
			const string input = W + "/TransferForm/TransferInput";
			Run("tap " + W + "/TransferLink/btnTransfer");
			Run("tap " + W + "/TransferForm/btnInput");
			// A 1 in front of the issued code makes a wrong code; the server answers
			// ERROR_TRANSFER_NOT_FOUND, and the dialog shows the common error title with the
			// not-found text.
			Run("type " + input + "/codeField 1" + code);
			Run("type " + input + "/nameField PLAYER02");
			Run("tap " + input + "/btnTransfer");
			Run("wait 1");
			Run("tap okButton");
			Until(() => play.Log.Contains("ReqTransferAccount -> ERROR_TRANSFER_NOT_FOUND"), "the wrong code's answer");
			Run("wait 1");
			Assert.Contains("[Dialog] " + Text(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR) + ": " + Text(TEXT_ID_MAIN.TX_ERROR_TRANSFER_NOT_FOUND) + " [", play.Log);
			Run("tap okButton");
			Run("type " + input + "/codeField " + code);
			Run("tap " + input + "/btnTransfer");
			Run("wait 1");
			Run("tap okButton");
			// After the takeover Main reloads on the home view with PLAYER02's name, while the sno
			// remains PLAYER03.
			Until(() => Main.CacheData.ObservableUserData.User != null && Main.CacheData.ObservableUserData.User.name == "PLAYER02"
				&& Main.MainControl.instance != null && Main.MainControl.instance.CurrentView is Main.Sns.SNSHomeView, "Main reloaded as PLAYER02", 30);
			Assert.Equal("PLAYER03", Main.CacheData.ObservableUserData.User.sno);
		}
	}

	[Fact]
	public void ClearCacheAsksClearsAndSaysSoAndCancelLeavesIt()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			OpenWindow();
			string ok = Text(TEXT_ID_MAIN.TX_HOME_COMMON_OK);
			// The finish dialog's log line, built from the text table, must be absent after the
			// cancel and present after the OK.
			string done = "[Dialog] " + Text(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_FINISH_TITLE00) + ": " + Text(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_FINISH_TEXT00) + " [" + ok + "]";
			Run("tap " + W + "/ClearAssetCache/btnClearCache");
			Assert.Contains("[Dialog] " + Text(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_TITLE00) + ": " + Text(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_TEXT00) + " [", play.Log);
			// Taps the button by its label text rather than by a path.
			Run("tap " + Text(TEXT_ID_MAIN.TX_MAIN_COMMON_CANCEL_EN));
			Run("wait 1");
			Assert.DoesNotContain(done, play.Log);
			Run("tap " + W + "/ClearAssetCache/btnClearCache");
			Run("tap " + ok);
			Until(() => play.Log.Contains(done), "the cache cleared dialog");
		}
	}
}
