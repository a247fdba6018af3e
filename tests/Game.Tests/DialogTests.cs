/*
 * Checks the shared dialogs from the boot screen: the error shown when the server address points
 * at a free port, and the quit question that the back key raises on the home screen.
 */
using Xunit;
using static Play;

// The dialogs every screen shares, as a user meets them from the boot screen.
[Collection("Engine")]
public class DialogTests
{
	[Fact]
	public void ConnectionErrorDialogShowsItsMessage()
	{
		using (var play = new Play("PLAYER02"))
		{
			// FreePort is used instead of play.Port, so the login fails and shows the connection
			// error.
			Run("type m_ifServerAddress 127.0.0.1:" + FreePort());
			Run("type m_Sno PLAYER02");
			Run("tap Main");
			Until(() => play.Log.Contains("[Dialog] 通信エラー: 処理できませんでした。"), "the connection error's dialog with its message", 20);
		}
	}

	[Fact]
	public void BackKeyOnHomeAsksToQuitCancelStaysAndOkQuits()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Run("key Escape");
			Until(() => play.Log.Contains("[Dialog] 確認: ゲームを終了しますか？ [okButton | cancelButton]"), "the quit question");
			Run("wait 1");
			Run("tap cancelButton");
			// The cancel closes the dialog without requesting a quit; the OK after a second back
			// key sets QuitRequested.
			Assert.False(Main.MainControl.instance.IsOpenedModalDialog());
			Assert.False(UnityEngine.EngineHost.QuitRequested);
			Run("key Escape");
			Run("wait 1");
			Run("tap okButton");
			Assert.True(UnityEngine.EngineHost.QuitRequested);
		}
	}
}
