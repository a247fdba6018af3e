/*
 * Plays the Boot and Main scenes through Play's helpers, checking the active scene, UI state and
 * the client's cached user record. A new player types a server address and a serial, is refused
 * for a short one, signs up with a picked icon and a name, and is taken into the tutorial battle,
 * whose skip and result exit lead back to Main. A registered player logs straight into the home
 * screen, and switching to the Battle tab replaces the home view.
 */
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The Player's scenes and typed input, as a user runs them, against the stand-in server.
[Collection("Engine")]
public class PlayerTests
{
	[Fact]
	public void NewPlayerGoesFromBootThroughSignUpToTheFirstTutorial()
	{
		using (var play = new Play())
		{
			// With no player given, Play only starts the server, so the address and its port are
			// typed by hand.
			Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
			Run("type m_Sno SHORT");
			Run("tap Main");
			// The short serial is refused by a dialog, and the scene stays Boot.
			Until(() => Find("DialogTemplate(Clone)") != null && Find("DialogTemplate(Clone)").activeSelf, "the boot screen's SNO dialog");
			Assert.Equal("Boot", SceneManager.GetActiveScene().name);

			Run("type m_Sno PLAYER01");
			Run("tap Main");
			Until(() => SceneManager.GetActiveScene().name == "Main" && Find("SignUpControl") != null && Find("SignUpControl").activeSelf, "the sign-up screen");
			// The icon tapped is the one selected, and the new player's.
			const string rows = "/Main/SignUpControl/profileIconList/Container/DefaultItem(Clone)#";
			// The icon list is filled after the sign-up screen appears, so the wait is for a third
			// row before the tap.
			Until(() => Find(rows + "3") != null, "the sign-up's icons");
			Run("wait 1");
			Run("tap " + rows + "2/btnSelect");
			Run("wait 1");
			// Selecting row 2 clears row 1's mark, so only one icon is ever marked.
			Assert.False(Find(rows + "1/imgSelected").activeSelf);
			Assert.True(Find(rows + "2/imgSelected").activeSelf);
			// The tapped row's icon id is kept so the new user's iconNo can be compared with it
			// after the sign-up.
			int picked = Find(rows + "2").GetComponent<Main.SignUp.ProfileIconComponent>().Item.icon.id;
			Run("type /Main/SignUpControl/nameField Alice");
			Run("tap /Main/SignUpControl/btnSignUp10Submit");
			Run("wait 3");
			Run("tap /Main/SignUpControl/btnLogin00Submit");

			Until(() => SceneManager.GetActiveScene().name == "Game", "the first tutorial battle");
			Assert.Equal(AcGameStatus.EBattleMode.Tutorial, Singleton<AcGameStatus>.Instance.battleMode);
			Assert.Equal("Alice", Main.CacheData.ObservableUserData.User.name);
			Assert.Equal("PLAYER01", Main.CacheData.ObservableUserData.User.sno);
			Assert.Equal(picked, Main.CacheData.ObservableUserData.User.iconNo);

			// The tutorial battle: its first step shows the skip button; the skip ends the battle,
			// the result flow reports it (ReqFinishTutorialBattle) and its exit leads back to Main.
			Until(() => Find("AcBattleGuiTutorialSkipButton") != null && Find("AcBattleGuiTutorialSkipButton").activeInHierarchy, "the tutorial's skip button");
			Run("tap AcBattleGuiTutorialSkipButton");
			// The game status records tutorial 1000 once the finished battle has been reported,
			// before the result window opens.
			Until(() => Singleton<AcGameStatus>.Instance.tutorials.Contains(1000), "the finished tutorial battle reported");
			Until(() => AcBattleGuiResultInfo.IsOpen(), "the result window");
			Run("tap m_btnResultExit");
			Until(() => SceneManager.GetActiveScene().name == "Main", "scene Main again");
		}
	}

	[Fact]
	public void RegisteredPlayerGoesFromBootToTheHomeScreenAndTheBattleTab()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Until(() => Main.CacheData.ObservableUserData.Highlight != null, "the home's highlight");
			var home = (Main.Sns.SNSHomeView)Main.MainControl.instance.CurrentView;
			// The home shows one time-reward slot in use out of the three available.
			Until(() => home.m_TimeReward.m_SlotNumUse.text == "1", "the home's time reward slots");
			Assert.Equal("3", home.m_TimeReward.m_SlotNumMax.text);
			Assert.Equal("PLAYER02", Main.CacheData.ObservableUserData.User.name);

			Run("tap btnBattle");
			var battle = Commands.Find("topViewBattle").GetComponent<Main.Common.MainContentView>();
			Until(() => Main.MainControl.instance.CurrentView == battle && battle.gameObject.activeSelf, "the Battle tab's view");
			Run("wait 1");
			// After the switch the home view is inactive, not merely covered.
			Assert.False(home.gameObject.activeSelf);
		}
	}
}
