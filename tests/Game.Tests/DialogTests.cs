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
			Run("type m_ifServerAddress 127.0.0.1:" + FreePort());
			Run("type m_Sno PLAYER02");
			Run("tap Main");
			Until(() => play.Log.Contains("[Dialog] 通信エラー: 処理できませんでした。"), "the connection error's dialog with its message", 20);
		}
	}

	[Fact]
	public void SignUpsIconPickSelectsTheTappedIcon()
	{
		using (var play = new Play())
		{
			Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
			Run("type m_Sno PLAYER01");
			Run("tap Main");
			const string rows = "/Main/SignUpControl/profileIconList/Container/DefaultItem(Clone)#";
			Until(() => Find(rows + "3") != null, "the sign-up's icons");
			Run("wait 1");
			Run("tap " + rows + "2/btnSelect");
			Run("wait 1");
			Assert.False(Find(rows + "1/imgSelected").activeSelf);
			Assert.True(Find(rows + "2/imgSelected").activeSelf);
			int picked = Find(rows + "2").GetComponent<Main.SignUp.ProfileIconComponent>().Item.icon.id;
			Run("type /Main/SignUpControl/nameField Alice");
			Run("tap /Main/SignUpControl/btnSignUp10Submit");
			Run("wait 3");
			Run("tap /Main/SignUpControl/btnLogin00Submit");
			Until(() => Main.CacheData.ObservableUserData.User != null && Main.CacheData.ObservableUserData.User.name == "Alice", "the new player");
			Assert.Equal(picked, Main.CacheData.ObservableUserData.User.iconNo);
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
			Assert.False(Main.MainControl.instance.IsOpenedModalDialog());
			Assert.False(UnityEngine.EngineHost.QuitRequested);
			Run("key Escape");
			Run("wait 1");
			Run("tap okButton");
			Assert.True(UnityEngine.EngineHost.QuitRequested);
		}
	}
}
