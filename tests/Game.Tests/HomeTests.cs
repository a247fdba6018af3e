/*
 * Drives the running game through Play's static helpers (Find, Run, Until) and checks the UI tree,
 * the client's cached user data and the message log of each session. Each test opens its own Play
 * as PLAYER02 and often seeds the server's State under its lock before the login, so the login's
 * replies already carry that data. The small readers below all look at the same global scene.
 * Counts come from play.Log, which keeps everything since the session began, so a count is
 * compared either to a total since login or to a value taken earlier. The shared "Engine"
 * collection keeps xUnit from running these tests in parallel against that one engine.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Main.CacheData;
using Main.Sns;
using Xunit;
using static Play;

// The home jobs (the home's popups, the login reward's choice, the time-reward slots, the timeline,
// the missions, the user data the views load) as README's user types them, from the boot screen as
// PLAYER02 (the server's first player, user id 1).
[Collection("Engine")]
public class HomeTests
{
	/// <summary>
	/// A window counts as open only when its object exists under WindowsManager and is itself
	/// active; a window never created gives null from Find and reads as closed.
	/// </summary>
	static bool IsOpen(string window)
	{
		var go = Find("/Main/WindowsManager/" + window);
		return go != null && go.activeSelf;
	}

	/// <summary>Waits for the window to open, then a moment for its parts to start, as a user looks before tapping.</summary>
	static void Opened(string window)
	{
		// The timeout label passed with each Until names what was being waited for, so a failed
		// wait says which step hung.
		Until(() => IsOpen(window), "the window " + window);
		Run("wait 0.5");
	}

	static int Count(Play play, string text)
	{
		// Escape makes the marker match literally, so any regex-special character in it is not
		// read as a pattern; this counts non-overlapping matches over the whole session log.
		return Regex.Matches(play.Log, Regex.Escape(text)).Count;
	}

	static string ViewName()
	{
		return Main.MainControl.instance.CurrentView.name;
	}

	static string HeaderMoney()
	{
		// The header's money is read as displayed text, so the tests compare strings such as "400"
		// and not numbers.
		return Find("/Main/profileControl/playerInfo/txtMoney").GetComponent<UnityEngine.UI.Text>().text;
	}

	[Fact]
	public void HomeShowsTheServersNewsOnceItsHeroReactsToATapAndItsBannerOpensTheMissions()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Assert.Contains("Is jumped = True", play.Log);
			// The first row of the news list must carry the server's news sender exactly as the
			// server sends it.
			Assert.Equal("運営チーム", Find("/Main/FooterMenu/highlightView/infoList/Container/DefaultItem(Clone)/m_TextName").GetComponent<UnityEngine.UI.Text>().text);
			// The news row's colour 0xFFFFFFFF tints its background white.
			Assert.Equal(UnityEngine.Color.white, Find("/Main/FooterMenu/highlightView/infoList/Container/DefaultItem(Clone)/m_ImageBackground").GetComponent<UnityEngine.UI.Image>().color);
			Until(() => ViewName() == "topViewHome", "home");
			var hero = Main.MainControl.instance.HeroManager;
			// Both the animator and its Idle00 state are awaited, so the tap below starts from
			// idle and the Touch check cannot pass by chance.
			Until(() => hero.HeroAnimator() != null && hero.Animator().IsStateName("Idle00"), "the home hero idle");
			Run("tap mk00_00_home(Clone)");
			// Frames are stepped after the tap so the animator has time to switch state before it
			// is read.
			Run("step 2");
			Assert.True(hero.Animator().IsStateName("Touch"));
			Run("tap /Main/homeBanner/images/bannerImage(Clone)");
			// The banner does not open a window; it switches the current view to the mission page.
			Until(() => ViewName() == "missionView", "the banner's mission page");
		}
	}

	[Fact]
	public void TodaysLoginRewardAndARankingRewardAreTakenAndNotShownAgain()
	{
		using (var play = new Play("PLAYER02"))
		{
			// The lock is held because the server reads State on its own thread; user 1 gets a
			// login streak and a ranking reward before the login, so both arrive with the first
			// highlight.
			lock (play.Server.State) { play.Server.State.GiveLoginStreak(1, 3); play.Server.State.GiveRankingReward(1, 2); }
			// A tap's exception before the login (an address without a port), logged by the event system, is reported by it.
			Run("type m_ifServerAddress localhost");
			Run("tap Main");
			play.Login("PLAYER02");
			Until(() => play.Log.Contains("ReqSendErrorReport -> ResSendErrorReport"), "the error report sent after login");
			Assert.Contains("GameServer:   IndexOutOfRangeException: Index was outside the bounds of the array.", play.Log);
			Opened("LoginRewardGet");
			// Today's 100 BM and the ranking's 300 BM came with the login.
			Assert.Equal("400", HeaderMoney());
			// The choice moves from the first toggle to the second before the submit, and the
			// server records reserveRewardId 2 for it.
			Run("toggle /Main/WindowsManager/LoginRewardGet/tglSelect0 off");
			Run("toggle /Main/WindowsManager/LoginRewardGet/tglSelect1 on");
			Run("tap /Main/WindowsManager/LoginRewardGet/btnSubmit");
			Until(() => !IsOpen("LoginRewardGet"), "the window closed after the choice");
			Assert.Contains("ReqReserveLoginReward -> ResReserveLoginReward", play.Log);
			// Single() also asserts that the streak list holds exactly one entry.
			Assert.Equal(2, ObservableUserData.Highlight.rewardLoginStraightList.Single().reserveRewardId);
			Opened("SimpleRewardGet");
			Assert.Equal("300 BM", Find("/Main/WindowsManager/SimpleRewardGet/txtRewardName").GetComponent<UnityEngine.UI.Text>().text);
			Run("tap /Main/WindowsManager/SimpleRewardGet/btnClose");

			Run("tap btnBattle");
			Until(() => ViewName() == "topViewBattle", "the Battle tab");
			// The home's completion marker is counted before the return, so the wait ends exactly
			// when this next home visit has run its popup step.
			int visits = Count(play, "OnViewComplateProc Finished");
			Run("tap btnHome");
			Until(() => Count(play, "OnViewComplateProc Finished") == visits + 1, "the next home visit's popups");
			// Two highlight requests means one at login and one on this visit: the home fetched
			// again, and the rewards already taken did not reopen.
			Assert.Equal(2, Count(play, "ReqGetHighlight ->"));
			Assert.False(IsOpen("LoginRewardGet") || IsOpen("SimpleRewardGet"));
		}
	}

	[Fact]
	public void ADueTimeRewardOpensWithALevelUpAndAWaitingOneWithoutMoneyOffersTheShop()
	{
		using (var play = new Play("PLAYER02"))
		{
			// Due rewards fill the three slots a non-member has (slot 3 stays locked and empty); 95 exp is 5 short of level 2.
			lock (play.Server.State) { play.Server.State.GiveDueRewards(1, 3); play.Server.State.GiveExp(1, 95); }
			play.Login("PLAYER02");
			Run("tap btnTimeReward");
			Opened("TimeRewardWindow");
			// The locked fourth slot's item stays in the initial state even though rewards were
			// given.
			Assert.Equal(structure.TimeReward.State.initial, Find("/Main/WindowsManager/TimeRewardWindow/slot3").GetComponent<TimeRewardComponent>().Item.state);
			Run("tap /Main/WindowsManager/TimeRewardWindow/slot0/btnOpen");
			Opened("TimeRewardOpen");
			Run("tap /Main/WindowsManager/TimeRewardOpen/btnOpen");
			// Slot 0 is the waiting reward: opening it now asks for money, and with none the
			// client logs its shop offer, which cancelButton then dismisses.
			Until(() => play.Log.Contains("ビットマネーが足りません"), "the shop offer");
			Run("tap cancelButton");
			Run("tap /Main/WindowsManager/TimeRewardOpen/btnClose");
			Until(() => !IsOpen("TimeRewardOpen"), "the open window closed");

			Run("tap btnTimeReward");
			Opened("TimeRewardWindow");
			// The slot's component is kept before the tap, so the same slot can be checked after
			// its reward is taken.
			var slot1 = Find("/Main/WindowsManager/TimeRewardWindow/slot1").GetComponent<TimeRewardComponent>();
			Run("tap /Main/WindowsManager/TimeRewardWindow/slot1/btnOpen");
			Opened("TimeRewardCardGet");
			// One open request in total shows that the money-less attempt on slot 0 sent nothing
			// to the server.
			Assert.Equal(1, Count(play, "ReqOpenTimeReward ->"));
			// Once its card is given, the opened slot's item is back in the initial state.
			Assert.Equal(structure.TimeReward.State.initial, slot1.Item.state);
			Run("tap /Main/WindowsManager/TimeRewardCardGet/btnClose");
			// Closing the card window leads into the level-up window, because the reward's exp
			// carries the seeded 95 past the level-2 mark.
			Opened("LvUpRewardGet");
			Assert.Equal("2", Find("/Main/WindowsManager/LvUpRewardGet/txtLevel").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("2", Find("/Main/profileControl/playerInfo/txtLevel").GetComponent<UnityEngine.UI.Text>().text);
		}
	}

	[Fact]
	public void PostsAppearOnTheTimelineAndPageInOnScrollAndABlankOneCannotBeSent()
	{
		// A second player is registered so that a stranger's posts can be written later in the
		// test.
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			Run("tap btnTimeLine");
			Until(() => play.Log.Contains("ReqGetTweet ->"), "the timeline's posts");
			// The texts are a blank one, two real posts, then post3 to post22 (Range(3, 20) runs
			// from 3 to 22), so 22 posts can be sent and one cannot.
			foreach (var text in new[] { "   ", "はじめまして", "よろしく" }.Concat(Enumerable.Range(3, 20).Select(i => "post" + i)))
			{
				Run("tap /Main/FooterMenu/timeLineView/FollowPanel/btnTweet");
				Opened("TweetInput");
				Run("type /Main/WindowsManager/TweetInput/inputTweet " + text);
				var said = Run("tap /Main/WindowsManager/TweetInput/btnTweet");
				// A text that is empty once trimmed leaves the send button disabled; Run reports
				// the refused tap, and the window is then closed by hand.
				if (text.Trim().Length == 0) { Assert.Contains("can't be tapped now", said); Run("tap /Main/WindowsManager/TweetInput/btnClose"); }
				Until(() => !IsOpen("TweetInput"), "the post window closed");
			}
			// 22 and not 23, because the blank post never reached the server.
			Until(() => Count(play, "ReqTweet ->") == 22, "22 posts sent");
			const string list = "/Main/FooterMenu/timeLineView/FollowPanel/FollowList";
			var rows = Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>();
			// The list is newest first, so the last two posts sent head it.
			Assert.Equal(new[] { "post22", "post21" }, rows.Take(2).Select(r => r.Item.content));

			// Opened again, the timeline shows a page of 20; scrolled to its bottom, it pages in the 2 left.
			Run("key Escape");
			Until(() => ViewName() == "topViewHome", "home");
			Run("tap btnTimeLine");
			// The second fetch returns one page of 20 rows, which leaves the two oldest posts out.
			Until(() => Count(play, "ReqGetTweet ->") == 2 && Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>().Length == 20, "the first page");
			// Setting the position to 1 first makes the move to 0 a real change of scroll
			// position, and reaching the bottom asks for the next page.
			Run("call " + list + "/scrollRect ScrollRect.set_verticalNormalizedPosition 1");
			Run("call " + list + "/scrollRect ScrollRect.set_verticalNormalizedPosition 0");
			Until(() => Count(play, "ReqGetTweet ->") == 3, "the next page");
			Until(() => Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>().Length == 22, "22 posts listed");
			// The added page brings the two oldest posts in at the end, oldest last.
			Assert.Equal(new[] { "よろしく", "はじめまして" }, Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>().Skip(20).Select(r => r.Item.content));

			// A reply to a post is sent naming it and shows in the row under it, which now carries the reply button.
			Run("tap " + list + "/Container/DefaultItem(Clone)#22/reply/btnReply");
			Opened("TweetInput");
			Run("type /Main/WindowsManager/TweetInput/inputTweet こちらこそ");
			Run("tap /Main/WindowsManager/TweetInput/btnTweet");
			Until(() => Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>().Length == 23, "the reply listed");
			rows = Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>();
			Assert.Equal(new[] { "はじめまして", "こちらこそ" }, rows.Skip(21).Select(r => r.Item.content));
			// The reply row shares the original post's tweetId, is flagged as a reply and now
			// holds the reply button, which the original row no longer shows.
			Assert.True(rows[22].Item.isReply && rows[22].Item.replyButton && rows[22].Item.tweetId == rows[21].Item.tweetId);
			Assert.False(rows[21].Item.replyButton);

			// A stranger's (PLAYER03's: neither followed nor in a guild) post and reply show their author's name.
			lock (play.Server.State)
			{
				// A Lobby for user 2 over the same State lets the test call Tweet just as that
				// player's request would; the first call names post22's tweetId, so it becomes a
				// reply to that post.
				var stranger = new GameServer.Lobby { State = play.Server.State, UserId = 2 };
				play.Server.State.Tweet(new message.ReqTweet { tweetId = rows[0].Item.tweetId, message = "やあ" }, stranger);
				play.Server.State.Tweet(new message.ReqTweet { message = "どうも" }, stranger);
			}
			Run("key Escape");
			Until(() => ViewName() == "topViewHome", "home");
			Run("tap btnTimeLine");
			Until(() => Count(play, "ReqGetTweet ->") == 4 && Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>().Length == 21, "the stranger's post and reply");
			rows = Find(list + "/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>();
			// The stranger's new post is newest, and the stranger's reply sits right under post22,
			// each with its author's name.
			Assert.Equal(new[] { "PLAYER03:どうも", "PLAYER02:post22", "PLAYER03:やあ" }, rows.Take(3).Select(r => r.Item.name + ":" + r.Item.content));
		}
	}

	[Fact]
	public void ACompletedMissionIsClaimedAndAnIncompleteOneCannotBe()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Run("tap btnMission");
			const string row = "/Main/FooterMenu/missionView/MissionPanel/Container/DefaultItem(Clone)/";
			// The take button appears only once the mission rows are filled, so both its existence
			// and its being active in the hierarchy are awaited.
			Until(() => Find(row + "btnTake") != null && Find(row + "btnTake").activeInHierarchy, "the completed mission's take button");
			Run("wait 0.5");
			Run("tap " + row + "btnTake");
			Opened("SimpleRewardGet");
			Assert.Contains("ReqTakeMissionReward -> ResTakeMissionReward", play.Log);
			Assert.Equal("300 BM", Find("/Main/WindowsManager/SimpleRewardGet/txtRewardName").GetComponent<UnityEngine.UI.Text>().text);
			// After the claim the mission stays listed with its progress reset to 0/3, and its
			// take button is refused.
			Until(() => Find(row + "txtMissionProgress").GetComponent<UnityEngine.UI.Text>().text == "0/3", "the mission left");
			Assert.Contains("can't be tapped now", Run("tap " + row + "btnTake"));
			Assert.Equal("300", HeaderMoney());

			// The reward pays for opening the waiting time reward now.
			Run("tap /Main/WindowsManager/SimpleRewardGet/btnClose");
			Until(() => !IsOpen("SimpleRewardGet"), "the reward window closed");
			Run("key Escape");
			// The check is on the view's type and not its name, so any home view counts as
			// arrival.
			Until(() => Main.MainControl.instance.CurrentView is SNSHomeView, "the home screen");
			Run("wait 1");
			Run("tap btnTimeReward");
			Opened("TimeRewardWindow");
			Run("tap /Main/WindowsManager/TimeRewardWindow/slot0/btnOpen");
			Opened("TimeRewardOpen");
			Run("tap /Main/WindowsManager/TimeRewardOpen/btnOpen");
			Opened("TimeRewardCardGet");
			// Opening the waiting reward now costs 1 of the 300 paid by the mission, leaving 299.
			Assert.Equal("299", HeaderMoney());
		}
	}

	[Fact]
	public void TheReviewPopupAfterABestRankUpSetsTheReviewFlag()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			// What a ranked battle's result leaves behind (AcBattleGuiController): a best rank-up to rank 1.
			ObservableUserData.User.battleRank = structure.BattleRank.FIRST;
			Singleton<AcGameStatus>.Instance.rankBattleResult = new AcGameStatus.RankBattleResult(true, false, true, false);
			Run("tap btnBattle");
			Until(() => ViewName() == "topViewBattle", "the Battle tab");
			// Coming back to the home after the Battle tab is what shows the rank-up popup.
			Run("tap btnHome");
			Opened("BattleRankUp");
			Run("tap /Main/WindowsManager/BattleRankUp/btnClose");
			// Closing the rank-up popup leads on to the review popup, and the flag only shows in
			// the user data after the server's reply, hence the wait.
			Until(() => ObservableUserData.User.reviewFlg > 0, "the review flag set from the review popup");
			Assert.Contains("ReqSetReviewFlg -> ResSetReviewFlg", play.Log);
		}
	}

	[Fact]
	public void ACardGachasDetailOpensTheWebPageWindowAtThatGachasAddress()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Run("tap btnGacha");
			Until(() => ViewName() == "topViewGacha", "the Gacha tab");
			Run("wait 1");
			// The second card gacha row's banner is tapped, and its detail address carries g=2 for
			// that gacha.
			Run("tap /Main/FooterMenu/topViewGacha/cardGachaList/Container/DefaultItem(Clone)#2/btnBanner");
			Opened("SimpleHtmlWindow");
			Assert.Equal("お知らせ", Find("/Main/WindowsManager/SimpleHtmlWindow/txtTitle").GetComponent<UnityEngine.UI.Text>().text);
			// The address is built on the session server's own HTTP port, so the page is requested
			// from this test's server.
			Assert.Equal("http://127.0.0.1:" + play.Server.HttpPort + "/cardgacha?g=2&p=1", Find("/Main/WindowsManager/SimpleHtmlWindow/webView").GetComponent<AcWebViewBase>().Url);
			Run("key Escape");
			// Escape closes the window, and the check waits two seconds for the close to finish.
			Run("wait 2");
			Assert.False(IsOpen("SimpleHtmlWindow"));
		}
	}
}
