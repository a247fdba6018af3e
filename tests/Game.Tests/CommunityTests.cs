/*
 * Drives the community and shop screens the way a user would, with Run, Until and Find from Play,
 * while the other player's requests go straight to the in-process server's handlers. Each test
 * builds a Play for the players' snos and seeds server state under a lock on play.Server.State. It
 * then logs in one player, taps through the UI and waits on lines in play.Log or on cached user
 * data before asserting. As authenticates a sno and calls a handler with a Lobby for that user, so
 * a test can check the server's side after the UI acts. Open and Confirm drive guild windows by
 * calling their Ready and Open methods directly.
 */
using System.Linq;
using Main.CacheData;
using Xunit;
using static Play;

// Community and shop jobs as a user types them, PLAYER02 and PLAYER03 on one server (the second
// player is driven through the server's own handlers).
[Collection("Engine")]
public class CommunityTests
{
	/// <summary>
	/// Path prefixes for the window manager, SNS view and footer timeline objects; the tests append
	/// child paths to them for tap, type and Find.
	/// </summary>
	const string Windows = "/Main/WindowsManager/";
	const string Sns = "/Main/SNSViewControl/";
	const string TimeLine = "/Main/FooterMenu/timeLineView/";

	/// <summary>The server's answer to a request of that player, as their connection would get it.</summary>
	static R As<R>(Play play, string sno, System.Func<GameServer.State, GameServer.Lobby, R> request)
	{
		// Takes the same lock the tests take while seeding guilds and follows, so the auth and the
		// handler call run as one step against the shared state.
		lock (play.Server.State)
		{
			// Auth gets a null second argument and only its userId is kept; the Lobby built next
			// carries that id, so the handler answers as that player.
			var id = play.Server.State.Auth(new message.ReqAuth { sno = sno }, null).userId;
			return request(play.Server.State, new GameServer.Lobby { State = play.Server.State, UserId = id });
		}
	}

	/// <summary>Opens the timeline page from home and a guild's tab (the second, the first guild's, by default).</summary>
	static void GuildTimeLine(Play play, int tab = 2)
	{
		Run("tap btnTimeLine");
		Run("wait 2");
		// The tab is chosen by the clone's index suffix: the default 2 ends the path in
		// DefaultItem(Clone)#2, the first guild's tab, and a test seeding two guilds passes 3 for
		// the second.
		Run("tap " + TimeLine + "TimeLineTabList/Container/DefaultItem(Clone)#" + tab + "/m_btnTab");
		// Waits for the guild-tweet round trip in the log, and the wait after it lets the rows
		// fill before a caller reads them.
		Until(() => play.Log.Contains("ReqGetGuildTweet -> ResGetGuildTweet"), "the guild timeline");
		Run("wait 1");
	}

	[Fact]
	public void PlayerIsFollowedFromARecommendationUnfollowedAndReported()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			Run("tap m_ButtonSearchUser");
			Run("wait 2");
			// Follows the first recommended player; with PLAYER03 the only other player, the
			// follow is stored for user id 2, which the wait below checks in the cached follow
			// data.
			Run("tap " + Sns + "m_SearchUser/recommendList/Container/DefaultItem(Clone)/tglFollow/bunnton");
			Run("wait 2");
			// The follow window asks for confirmation; its btnFollow confirms both this follow and
			// the unfollow further down.
			Run("tap " + Windows + "FollowWindow/btnFollow");
			Until(() => ObservableUserData.Follow.Get(2) != null, "the follow");
			Run("tap m_ButtonFollow");
			Run("wait 2");
			Run("tap " + Sns + "m_Follow/profileList/Container/DefaultItem(Clone)/tglFollow/bunnton");
			Run("wait 2");
			Run("tap " + Windows + "FollowWindow/btnFollow");
			Until(() => play.Log.Contains("ReqRemoveFollow -> ResRemoveFollow"), "the unfollow");
			// The server's own follow list for PLAYER02 must be empty after the unfollow, not just
			// the list on screen.
			Assert.Empty(As(play, "PLAYER02", (s, l) => s.GetFollowList(new message.ReqGetFollowList(), l)).userFollowProfile);
			// PLAYER03's post on the timeline: its poster's profile reports them.
			As(play, "PLAYER03", (s, l) => s.Tweet(new message.ReqTweet { message = "hello" }, l));
			// Back from the follow list and the search view (the home button is the current tab's, off).
			Run("key Escape");
			Run("wait 2");
			Run("key Escape");
			Run("wait 2");
			Run("tap btnTimeLine");
			// The plain timeline loads through ReqGetTweet rather than the guild variant, so this
			// waits for that round trip.
			Until(() => play.Log.Contains("ReqGetTweet -> ResGetTweet"), "the timeline");
			Run("wait 1");
			// Opens the poster's profile from the timeline's follow panel; the bad-reputation
			// button and the OK after it send the report, and the test ends on the confirming
			// dialog.
			Run("tap " + TimeLine + "FollowPanel/FollowList/Container/DefaultItem(Clone)/btnFollow");
			Run("wait 2");
			Run("tap " + Windows + "FollowWindow/m_ButtonBadReputation");
			Run("wait 1");
			Run("tap okButton");
			Until(() => play.Log.Contains("[Dialog] お知らせ: 不信報告を受け付けました。"), "the report's dialog");
		}
	}

	[Fact]
	public void FollowPastTheLimitShowsTheLimitWindow()
	{
		// Fifty extra players, PLAYER10 to PLAYER59, which PLAYER02 follows before logging in, so
		// the next follow from a recommendation is over the follow limit.
		var others = Enumerable.Range(10, 50).Select(i => "PLAYER" + i).ToArray();
		using (var play = new Play(new[] { "PLAYER02", "PLAYER03" }.Concat(others).ToArray()))
		{
			// The follows are seeded straight into the server state under its lock instead of
			// through the UI.
			lock (play.Server.State) play.Server.State.AddFollows("PLAYER02", others);
			play.Login("PLAYER02");
			Run("tap m_ButtonSearchUser");
			Run("wait 2");
			Run("tap " + Sns + "m_SearchUser/recommendList/Container/DefaultItem(Clone)/tglFollow/bunnton");
			Run("wait 2");
			Run("tap " + Windows + "FollowWindow/btnFollow");
			// The limit window is shown by the client: its text carries the count of 10, and no
			// ReqFollow in the log shows the request was never sent.
			Until(() => Find(Windows + "LimitFollower").activeSelf, "the limit window");
			Assert.Equal("あと10人フォロワーが増えるとフォロー上限が増えます。", Find(Windows + "LimitFollower/txtSlotText01").GetComponent<UnityEngine.UI.Text>().text);
			Assert.DoesNotContain("ReqFollow ->", play.Log);
		}
	}

	[Fact]
	public void FollowedPlayerIsFoundAndMarkedFavourite()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			// PLAYER02 already follows user id 2 through the server handler before login, so the
			// favourite toggle below acts on an existing follow.
			As(play, "PLAYER02", (s, l) => s.Follow(new message.ReqFollow { userId = 2 }, l));
			play.Login("PLAYER02");
			Run("tap m_ButtonSearchUser");
			Run("wait 2");
			// A name that matches no player comes first; the test waits for the not-found dialog
			// and closes it before the real search.
			Run("type " + Sns + "m_SearchUser/nameField NOBODY");
			Run("tap " + Sns + "m_SearchUser/btnSearch");
			Until(() => play.Log.Contains("プレイヤーが見つかりませんでした。"), "the not-found dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("type " + Sns + "m_SearchUser/nameField PLAYER03");
			Run("tap " + Sns + "m_SearchUser/btnSearch");
			// Waits until some ProfileComponent under the search view holds an Item whose user is
			// PLAYER03; rows whose Item is still null are skipped.
			Until(() => Find(Sns + "m_SearchUser").GetComponentsInChildren<Main.Community.ProfileComponent>().Any(r => r.Item != null && r.Item.user.name == "PLAYER03"), "the player found");
			Run("wait 2");
			Run("tap " + Sns + "m_SearchUser/profileList/Container/DefaultItem(Clone)/tglFavorite/bunnton");
			Until(() => ObservableUserData.Follow.Get(2).favoriteFlg, "the favourite");
			// Single() also proves there is still exactly one follow, so the flag was set on the
			// existing follow and no second one was added.
			Assert.True(As(play, "PLAYER02", (s, l) => s.GetFollowList(new message.ReqGetFollowList(), l)).userFollowProfile.Single().favoriteFlg);
		}
	}

	[Fact]
	public void FriendInviteCodeMakesBothPlayersFollowEachOther()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER03");
			Run("tap m_ButtonFriendInvite");
			Run("wait 1");
			// The first code is rejected with the wrong-code dialog, which must be closed before
			// the second code is typed.
			Run("type m_InputFieldFriendCode 00000003");
			Run("tap m_ButtonSubmit");
			Until(() => play.Log.Contains("招待コードが正しくありません。"), "the wrong code's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("type m_InputFieldFriendCode 00000001");
			Run("tap m_ButtonSubmit");
			Until(() => play.Log.Contains("お互いにフォローしました。"), "the invite's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("tap m_ButtonFollower");
			Run("wait 2");
			// The UI's follower list shows PLAYER02, and the server then reports PLAYER03 as
			// PLAYER02's only follower and only follow, so the invite wrote both directions.
			Assert.Equal("PLAYER02", Find(Sns + "m_Follower/profileList/Container/DefaultItem(Clone)/txtName").GetComponent<UnityEngine.UI.Text>().text);
			var followers = As(play, "PLAYER02", (s, l) => s.GetFollowerList(new message.ReqGetFollowerList(), l)).profile;
			var follows = As(play, "PLAYER02", (s, l) => s.GetFollowList(new message.ReqGetFollowList(), l)).userFollowProfile;
			Assert.Equal("PLAYER03", followers.Single().name);
			Assert.Equal("PLAYER03", follows.Single().profile.name);
		}
	}

	/// <summary>The guild timeline's rows: each row's author name (a reply's in its own header) and text.</summary>
	static string[] GuildRows()
	{
		// Each SNSTweetComponent row becomes name:text; a reply keeps its author in textName1 and
		// other rows in textName0, so Item.isReply picks the field. Rows come out in child order,
		// the order they are shown.
		return Find(TimeLine + "GuildTimeLinePanel/FollowList/Container").GetComponentsInChildren<Main.Sns.Follow.SNSTweetComponent>()
			.Select(r => r.transform.Find(r.Item.isReply ? "textName1" : "textName0").GetComponent<UnityEngine.UI.Text>().text + ":" + r.transform.Find("textComment").GetComponent<UnityEngine.UI.Text>().text).ToArray();
	}

	[Fact]
	public void GuildMemberReadsAndPostsOnTheGuildTimeline()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			lock (play.Server.State)
			{
				// Both players are in both guilds; the post below goes to guildId 2 and is read on
				// the second guild's tab, Delta's.
				play.Server.State.AddGuild("Alpha", "PLAYER02", "PLAYER03");
				play.Server.State.AddGuild("Delta", "PLAYER02", "PLAYER03");
			}
			// The message holds a word the timeline shows masked: the row reads hello* while the
			// server keeps the full text, as the later assertion on the stored messages shows.
			As(play, "PLAYER02", (s, l) => s.GuildTweet(new message.ReqGuildTweet { guildId = 2, message = "hello ばか" }, l));
			play.Login("PLAYER03");
			// Tab 3 is the second guild's tab, since tab 2 is the first guild's.
			GuildTimeLine(play, 3);
			Assert.Equal("Delta", Find("m_txtGuildName").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal(new[] { "PLAYER02:hello*" }, GuildRows());
			Run("tap " + TimeLine + "GuildTimeLinePanel/m_TweetButton");
			Run("wait 1");
			Run("type " + Windows + "TweetInput/inputTweet よろしく");
			Run("tap " + Windows + "TweetInput/btnTweet");
			// The new post heads the rows, and the server also returns the guild's tweets newest
			// first.
			Until(() => GuildRows().Length == 2, "the post on the timeline");
			Assert.Equal("PLAYER03:よろしく", GuildRows()[0]);
			var tweets = As(play, "PLAYER02", (s, l) => s.GetGuildTweet(new message.ReqGetGuildTweet { guildId = 2 }, l)).tweetInfo;
			Assert.Equal(new[] { "よろしく", "hello ばか" }, tweets.Select(t => t.message));
			// Back home and to the timeline again reloads the guild's posts: the rows stay, a reply under its post.
			As(play, "PLAYER02", (s, l) => s.GuildTweet(new message.ReqGuildTweet { guildId = 2, tweetId = 2, message = "はい" }, l));
			Run("key Escape");
			Run("wait 2");
			Run("tap btnTimeLine");
			// Splitting the log on the request marker gives one more piece than it occurs, so a
			// length of 3 means the second guild-tweet load has happened.
			Until(() => play.Log.Split("ReqGetGuildTweet ->").Length == 3, "the reload");
			Run("wait 1");
			// After the reload the new post comes first, then the reply, then the post it answers.
			Assert.Equal(new[] { "PLAYER03:よろしく", "PLAYER02:はい", "PLAYER02:hello*" }, GuildRows());
		}
	}

	[Fact]
	public void LiveStreamTermsAgreedOpenThePublishMenuAndTheSettingsRow()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			// The on-air marker starts hidden and must still be hidden after the publish attempt.
			Assert.False(Find("m_NicoNicoOnAir").activeSelf);
			Run("tap btnNicoNico");
			Until(() => Find(Windows + "NicoNicoTermDialog").activeSelf, "the terms");
			// Closing the terms without agreeing must not open the publish menu.
			Run("tap " + Windows + "NicoNicoTermDialog/btnClose");
			Run("wait 1");
			Assert.False(Find(Windows + "NicoNicoDialog").activeSelf);
			Run("tap btnNicoNico");
			Until(() => Find(Windows + "NicoNicoTermDialog").activeSelf, "the terms again");
			Run("tap " + Windows + "NicoNicoTermDialog/m_ButtonDecide");
			Until(() => Find(Windows + "NicoNicoDialog").activeSelf, "the publish menu");
			Run("wait 0.5");
			Run("tap " + Windows + "NicoNicoDialog/startPublishButton");
			// The publish view can't open in this run, so the test waits for that log line and
			// then checks that the menu closed and the marker stayed off.
			Until(() => play.Log.Contains("the publish view does not open"), "the publish view's request");
			Run("wait 1");
			Assert.False(Find(Windows + "NicoNicoDialog").activeSelf);
			Assert.False(Find("m_NicoNicoOnAir").activeSelf);
			Run("tap AcBattleGuiMenuButton");
			Until(() => Find("/Main/AcConfigMenueWindow/Panel").activeSelf, "the settings window");
			// One frame step lets the settings rows set themselves up; the live-stream row is
			// shown there once the terms have been agreed.
			Run("step");
			Assert.True(Find("/Main/AcConfigMenueWindow/Panel/NicoNico").activeSelf);
		}
	}

	[Fact]
	public void RoomInviteToTheGuildShowsOnItsTimeline()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			lock (play.Server.State) play.Server.State.AddGuild("Alpha", "PLAYER02", "PLAYER03");
			play.Login("PLAYER02");
			// Creates a custom room from the battle menu on a random stage; the create request
			// must finish before the room's invite button is used.
			Run("tap btnBattle");
			Run("wait 2");
			Run("tap btnCreateCustomRoom");
			Run("wait 2");
			Run("tap btnRandomStage");
			Run("wait 2");
			Run("tap /Main/FooterMenu/regulationView/btnStart");
			Until(() => play.Log.Contains("ReqCreateCustomRoom -> ResCreateCustomRoom"), "the custom room");
			Run("wait 1");
			Run("tap /Main/FooterMenu/customRoomView/btnGame");
			Run("wait 1");
			Run("type " + Windows + "InviteBattleRoom/inputTweet 一緒に遊ぼう");
			Run("tap " + Windows + "InviteBattleRoom/btnSubmitGuild");
			Run("wait 2");
			// Picks the first guild in the post-target list, the only guild PLAYER02 is in.
			Run("tap " + Windows + "GuildConfirmSelectPost/m_guildList/Container/DefaultItem(Clone)/m_button");
			Until(() => play.Log.Contains("ReqInviteCustomRoomGuild -> ResInviteCustomRoomGuild"), "the invite");
			// PLAYER03, a member, finds the room invite with its typed message in the guild's
			// customRoom list, read through guildId 1.
			var rooms = As(play, "PLAYER03", (s, l) => s.GetGuildTweet(new message.ReqGetGuildTweet { guildId = 1 }, l)).customRoom;
			Assert.Equal("一緒に遊ぼう", rooms.Single().userMessage);
		}
	}

	[Fact]
	public void GuildAdminWindowsSendTheirRequests()
	{
		using (var play = new Play("PLAYER02", "PLAYER03", "PLAYER04"))
		{
			lock (play.Server.State)
			{
				// Alpha has a third member so that a force-leave still leaves members for the
				// transfer and the leave that follow.
				play.Server.State.AddGuild("Alpha", "PLAYER02", "PLAYER03", "PLAYER04");
				play.Server.State.AddGuild("Beta", "PLAYER02", "PLAYER03");
			}
			play.Login("PLAYER02");
			GuildTimeLine(play);
			// An expression string that Open passes on to a window's Ready call: the first entry
			// of the cached guild list.
			const string alpha = "ObservableUserData.User.guildList[0]";
			Open("GuildCommentInput", alpha + ", null null");
			Run("type " + Windows + "GuildCommentInput/m_inputComment よろしく");
			Run("tap " + Windows + "GuildCommentInput/m_btnSubmit");
			Until(() => play.Log.Contains("ReqSetGuildUserMessage -> ResSetGuildUserMessage"), "the comment");
			// Forces out members[2] of Alpha as cached, then closes the result dialog.
			Confirm(play, "GuildConfirmForceLeave", alpha + "," + alpha + ".members[2] null", "[Dialog] 強制脱退");
			// Cancelling the transfer only closes it: the view under it stays.
			Run("tap btnHome");
			Run("wait 2");
			Run("tap m_ButtonSearchUser");
			Run("wait 2");
			// The current view's name is kept before the migration window opens, so the cancel can
			// be shown to leave it unchanged.
			var view = Main.MainControl.instance.CurrentView.name;
			Open("GuildConfirmMigration", alpha + "," + alpha + ".members[1] null");
			Run("tap " + Windows + "GuildConfirmMigration/m_btnCancel");
			Run("wait 1");
			Assert.Equal(view, Main.MainControl.instance.CurrentView.name);
			// Hands Alpha to members[1]; the server later reports master userId 2, PLAYER03, in
			// line with the refused dissolve below.
			Confirm(play, "GuildConfirmMigration", alpha + "," + alpha + ".members[1] null", "[Dialog] ギルドマスター移譲");
			// Alpha is PLAYER03's now: its dissolve is refused.
			Confirm(play, "GuildConfirmDissolve", alpha + " null", "ギルドの管理者ではありません。");
			Run("tap " + Windows + "GuildConfirmDissolve/m_btnCancel");
			Run("wait 1");
			// guildList[1] is Beta, and its dissolve goes through.
			Confirm(play, "GuildConfirmDissolve", "ObservableUserData.User.guildList[1] null", "[Dialog] ギルド解散");
			Confirm(play, "GuildConfirmLeave", alpha + " null", "[Dialog] ギルド脱退: ギルドを脱退しました。");
			// After leaving Alpha the cached list is empty, and the server, asked as PLAYER03,
			// lists only Alpha with one member left out of three.
			Assert.Empty(ObservableUserData.User.guildList);
			var guilds = As(play, "PLAYER03", (s, l) => s.GetGuildList(new message.ReqGetGuildList(), l)).guildList;
			Assert.Equal(new[] { "Alpha" }, guilds.Select(g => g.name));
			Assert.Equal(2, guilds[0].guildMaster.userId);
			Assert.Equal(1, guilds[0].memberNum);
		}
	}

	/// <summary>Opens a window with these arguments, as a scene's wiring would.</summary>
	static void Open(string window, string args)
	{
		// The call command runs the named method on the window's object: first Ready with the
		// argument string, then Open, then a wait for the window to show.
		Run("call " + Windows + window + " " + window + ".Ready " + args);
		Run("call " + Windows + window + " " + window + ".Open");
		Run("wait 1");
	}

	/// <summary>Opens a confirmation, holds its OK down and closes the dialog that follows.</summary>
	static void Confirm(Play play, string window, string args, string dialog)
	{
		Open(window, args);
		// The OK is pressed, held for two seconds and then released instead of tapped.
		Run("press " + Windows + window + "/m_btnOk 0,0");
		Run("wait 2");
		Run("release");
		// The expected dialog text also serves as the wait's description.
		Until(() => play.Log.Contains(dialog), dialog);
		Run("wait 1");
		Run("tap okButton");
	}

	/// <summary>Opens the shop and answers its age check (under 16: a monthly limit of 5000).</summary>
	static void OpenShop()
	{
		// ShopMenuView.Show is called directly; the first age button and the charge check's submit
		// then set the monthly limit of 5000 the shop tests rely on.
		Run("call viewShop ShopMenuView.Show");
		Run("wait 2");
		Run("tap " + Windows + "AgeCheckDialog/btnAge00");
		Run("wait 1");
		Run("tap " + Windows + "ChargeCheckDialog/btnSubmit");
		Run("wait 1");
	}

	[Fact]
	public void CurrencyPackPurchaseEndsWithTheRefusalDialog()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			OpenShop();
			// The third pack would go over the 5000 monthly limit, so a dialog refuses it before
			// any request; the first pack passes that check and reaches the confirmation.
			Run("tap /Main/viewShop/bitCoinList/Container/DefaultItem(Clone)#3/btnBuy");
			Until(() => play.Log.Contains("今月の購入上限（5000）を超えます。"), "the monthly limit's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("tap /Main/viewShop/bitCoinList/Container/DefaultItem(Clone)#1/btnBuy");
			Until(() => play.Log.Contains("[Dialog] 確認: ビットマネーを購入しますか？"), "the confirmation");
			Run("wait 1");
			Run("tap okButton");
			Until(() => play.Log.Contains("[Dialog] エラー: 現在ご購入いただけません。"), "the refusal");
			// The server answers ReqChargeItem with an error, and the saved month total stays 0,
			// so a refused charge is never counted.
			Assert.Contains("ReqChargeItem -> ERROR", play.Log);
			Assert.Equal(0, AcSave.GetCurrentMonthTotalCharge());
		}
	}

	[Fact]
	public void MembershipWithTooLittleMoneyShowsItsDialog()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			OpenShop();
			// The second membership needs 500 paid currency and the player has 0, so the client
			// refuses it; the first goes to ReqCheckPrime on the server and still ends in the
			// refusal dialog.
			Run("tap /Main/viewShop/primeList/Container/DefaultItem(Clone)#2/btnBuy");
			Until(() => play.Log.Contains("有償ビットマネーが足りません。所持：0 必要：500"), "the money dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("tap /Main/viewShop/primeList/Container/DefaultItem(Clone)#1/btnBuy");
			Until(() => play.Log.Contains("ReqCheckPrime -> ResCheckPrime"), "the membership check");
			Until(() => play.Log.Contains("[Dialog] エラー: 現在ご購入いただけません。"), "the subscription's refusal");
		}
	}
}
