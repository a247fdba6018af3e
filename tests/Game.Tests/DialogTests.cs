using Xunit;
using static Play;

// The dialogs every screen shares, as a user meets them from the boot screen.
[Collection("Engine")]
public class DialogTests
{
	static bool Shown(string name)
	{
		var go = Find(name);
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void RankMatchLeftToTimeOutShowsItsInformationDialogAndOkClosesIt()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			Run("tap btnBattle");
			Run("wait 2");
			Run("tap btnPrepareRankMatch0");
			Until(() => Shown("InfomationDialog(Clone)"), "the time-out's information dialog", 60);
			Assert.Contains("[Dialog] Information", play.Log);
			Run("wait 1");
			Run("tap okButton");
			Run("wait 1");
			Assert.False(Main.MainControl.instance.IsOpenedModalDialog());
			Assert.Equal("topViewBattle", Main.MainControl.instance.CurrentView.name);
		}
	}

	[Fact]
	public void EmptyUserSearchShowsItsDialogAndASecondSearchListsPlayers()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			Run("tap m_ButtonSearchUser");
			Run("wait 2");
			Run("tap btnSearch");
			Until(() => Shown("InfomationDialog(Clone)"), "the empty search's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("type nameField PLAYER");
			Run("tap btnSearch");
			Until(() => Shown("/Main/SNSViewControl/m_SearchUser/ProfileList/Container/DefaultItem(Clone)"), "the players found");
			Assert.Equal("PLAYER03", Find("/Main/SNSViewControl/m_SearchUser/ProfileList/Container/DefaultItem(Clone)/txtName").GetComponent<UnityEngine.UI.Text>().text);
		}
	}

	[Fact]
	public void ConnectionErrorDialogShowsItsMessage()
	{
		using (var play = new Play("PLAYER02"))
		{
			Run("type m_ifServerAddress 127.0.0.1:" + FreePort());
			Run("type m_Sno PLAYER02");
			Run("tap Main");
			Until(() => play.Log.Contains("[Dialog] Connection error: 処理できませんでした。"), "the connection error's dialog with its message", 20);
		}
	}
}
