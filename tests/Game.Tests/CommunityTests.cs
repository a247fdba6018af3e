using System.Linq;
using Main.CacheData;
using Xunit;
using static Play;

// Community and shop jobs as a user types them, PLAYER02 and PLAYER03 on one server (the second
// player is driven through the server's own handlers).
[Collection("Engine")]
public class CommunityTests
{
	const string Windows = "/Main/WindowsManager/";
	const string Tabs = "/Main/FooterMenu/timeLineView/TimeLineTabList/Container/DefaultItem(Clone)#";

	/// <summary>The server's answer to a request of that player, as their connection would get it.</summary>
	static R As<R>(Play play, string sno, System.Func<GameServer.State, GameServer.Lobby, R> request)
	{
		lock (play.Server.State)
		{
			var id = play.Server.State.Auth(new message.ReqAuth { sno = sno }, null).userId;
			return request(play.Server.State, new GameServer.Lobby { State = play.Server.State, UserId = id });
		}
	}

	static void Hold(string window)
	{
		Run("press " + Windows + window + "/m_btnOk 0,0");
		Run("wait 2");
		Run("release");
	}

	[Fact]
	public void FriendInviteCodeMakesBothPlayersFollowEachOther()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER03");
			Run("tap m_ButtonFriendInvite");
			Run("wait 1");
			Run("type m_InputFieldFriendCode 00000003");
			Run("tap m_ButtonSubmit");
			Until(() => play.Log.Contains("招待コードが正しくありません。"), "the wrong code's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("type m_InputFieldFriendCode 00000001");
			Run("tap m_ButtonSubmit");
			Until(() => play.Log.Contains("お互いにフォローしました。"), "the invite's dialog");
			Assert.NotNull(ObservableUserData.Follow.Get(1));
			var followers = As(play, "PLAYER02", (s, l) => s.GetFollowerList(new message.ReqGetFollowerList(), l)).profile;
			var follows = As(play, "PLAYER02", (s, l) => s.GetFollowList(new message.ReqGetFollowList(), l)).userFollowProfile;
			Assert.Equal("PLAYER03", followers.Single().name);
			Assert.Equal("PLAYER03", follows.Single().profile.name);
		}
	}

	[Fact]
	public void GuildMemberReadsAndPostsOnTheGuildTimeline()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			lock (play.Server.State) play.Server.State.AddGuild("Alpha", "PLAYER02", "PLAYER03");
			As(play, "PLAYER02", (s, l) => s.GuildTweet(new message.ReqGuildTweet { guildId = 1 }, l));
			play.Login("PLAYER03");
			Run("call timeLineView TimeLineView.Show");
			Run("wait 2");
			Run("tap " + Tabs + "2/m_btnTab");
			Until(() => play.Log.Contains("ReqGetGuildTweet -> ResGetGuildTweet"), "the guild timeline");
			Run("wait 1");
			Assert.Equal("Alpha", Find("m_txtGuildName").GetComponent<UnityEngine.UI.Text>().text);
			Run("tap /Main/FooterMenu/timeLineView/GuildTimeLinePanel/m_TweetButton");
			Run("wait 1");
			Run("type " + Windows + "TweetInput/inputTweet よろしく");
			Run("tap " + Windows + "TweetInput/btnTweet");
			Until(() => play.Log.Contains("ReqGuildTweet -> ResGuildTweet"), "the post");
			var tweets = As(play, "PLAYER02", (s, l) => s.GetGuildTweet(new message.ReqGetGuildTweet { guildId = 1 }, l)).tweetInfo;
			Assert.Equal(new[] { 2, 1 }, tweets.Select(t => t.userId));
		}
	}

	[Fact]
	public void GuildAdminWindowsSendTheirRequests()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			lock (play.Server.State)
				foreach (var name in new[] { "Alpha", "Beta", "Gamma" }) play.Server.State.AddGuild(name, "PLAYER02", "PLAYER03");
			play.Login("PLAYER02");
			Run("call " + Windows + "GuildCommentInput GuildWindowOpener.Open 1");
			Run("wait 1");
			Run("type " + Windows + "GuildCommentInput/m_inputComment よろしく");
			Run("tap " + Windows + "GuildCommentInput/m_btnSubmit");
			Until(() => play.Log.Contains("ReqSetGuildUserMessage -> ResSetGuildUserMessage"), "the comment");
			Run("call " + Windows + "GuildConfirmForceLeave GuildWindowOpener.Open 2 2");
			Run("wait 1");
			Hold("GuildConfirmForceLeave");
			Until(() => play.Log.Contains("[Dialog] 強制脱退"), "the kick's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("call " + Windows + "GuildConfirmMigration GuildWindowOpener.Open 1 2");
			Run("wait 1");
			Hold("GuildConfirmMigration");
			Until(() => play.Log.Contains("[Dialog] ギルドマスター移譲"), "the hand-over's dialog");
			Run("wait 1");
			Run("tap okButton");
			// Alpha is PLAYER03's now: its dissolve is refused.
			Run("call " + Windows + "GuildConfirmDissolve GuildWindowOpener.Open 1");
			Run("wait 1");
			Hold("GuildConfirmDissolve");
			Until(() => play.Log.Contains("ギルドの管理者ではありません。"), "the refusal's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("tap " + Windows + "GuildConfirmDissolve/m_btnCancel");
			Run("wait 1");
			Run("call " + Windows + "GuildConfirmDissolve GuildWindowOpener.Open 2");
			Run("wait 1");
			Hold("GuildConfirmDissolve");
			Until(() => play.Log.Contains("[Dialog] ギルド解散"), "the dissolve's dialog");
			Run("wait 1");
			Run("tap okButton");
			var guilds = As(play, "PLAYER03", (s, l) => s.GetGuildList(new message.ReqGetGuildList(), l)).guildList;
			Assert.Equal(new[] { "Alpha", "Gamma" }, guilds.Select(g => g.name));
			Assert.Equal(2, guilds[0].guildMaster.userId);
			Assert.Equal(new[] { 1, 3 }, ObservableUserData.User.guildList.Select(g => g.guildId));
		}
	}

	[Fact]
	public void GuildMemberLeavesThroughItsConfirmation()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			lock (play.Server.State) play.Server.State.AddGuild("Alpha", "PLAYER02", "PLAYER03");
			play.Login("PLAYER03");
			Run("call " + Windows + "GuildConfirmLeave GuildWindowOpener.Open 1");
			Run("wait 1");
			Hold("GuildConfirmLeave");
			Until(() => play.Log.Contains("[Dialog] ギルド脱退: ギルドを脱退しました。"), "the leave's dialog");
			Assert.Empty(ObservableUserData.User.guildList);
			Assert.Equal(1, As(play, "PLAYER02", (s, l) => s.GetGuildInfo(new message.ReqGetGuildInfo { guildId = 1 }, l)).guildInfo.memberNum);
		}
	}

	/// <summary>Opens the shop and answers its age check (under 16: a monthly limit of 5000).</summary>
	static void OpenShop()
	{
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
			Run("tap /Main/viewShop/bitCoinList/Container/DefaultItem(Clone)#3/btnBuy");
			Until(() => play.Log.Contains("今月の購入上限（5000）を超えます。"), "the monthly limit's dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("tap /Main/viewShop/bitCoinList/Container/DefaultItem(Clone)#1/btnBuy");
			Until(() => play.Log.Contains("[Dialog] 確認: ビットマネーを購入しますか？"), "the confirmation");
			Run("wait 1");
			Run("tap okButton");
			Until(() => play.Log.Contains("[Dialog] エラー: 現在ご購入いただけません。"), "the refusal");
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
			Run("tap /Main/viewShop/primeList/Container/DefaultItem(Clone)#2/btnBuy");
			Until(() => play.Log.Contains("有償ビットマネーが足りません。所持：0 必要：500"), "the money dialog");
			Run("wait 1");
			Run("tap okButton");
			Run("tap /Main/viewShop/primeList/Container/DefaultItem(Clone)#1/btnBuy");
			Until(() => play.Log.Contains("ReqCheckPrime -> ResCheckPrime"), "the membership check");
			Until(() => play.Log.Contains("[Dialog] エラー: 現在ご購入いただけません。"), "the subscription's refusal");
			var res = As(play, "PLAYER02", (s, l) => s.BuyPrimeByBitMoney(new message.ReqBuyPrimeByBitMoney { purchaseId = 10010 }, l));
			Assert.NotEqual(0, res.errorCode);
			Assert.Equal(0, res.user.primeEndDate);
		}
	}
}
