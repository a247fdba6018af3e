using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using structure;
using Network.WebSocket;

/// <summary>
/// Helpers on the player record (structure.User): membership ("prime"), follow state, names with
/// banned words replaced, asset paths of the icon and hero, level from exp, money. Each takes the
/// user as its first argument, so they work both as UserEx.X(user) and as user.X().
/// </summary>
public static class UserEx
{
	/// <summary>The end of the membership, from primeEndDate (server unix time); MinValue when none.</summary>
	public static DateTime GetPrimeEndDate(this User aUser)
	{
		if (aUser == null || aUser.primeEndDate <= 0)
		{
			return DateTime.MinValue;
		}
		return ServerDateTime.FromUnixTime(aUser.primeEndDate);
	}

	/// <summary>Time left of the membership (zero or less when it has ended).</summary>
	public static TimeSpan GetPrimeRemainingTime(this User aUser)
	{
		if (aUser == null || aUser.primeEndDate <= 0)
		{
			return TimeSpan.Zero;
		}
		return GetPrimeEndDate(aUser) - ServerDateTime.Now();
	}

	/// <summary>A member while the membership end lies in the future (server time).</summary>
	public static bool IsPrime(this User aUser)
	{
		return GetPrimeRemainingTime(aUser) > TimeSpan.Zero;
	}

	/// <summary>Whether aUser follows aUserId (the follow list held in ObservableUserData).</summary>
	public static bool IsFollow(this User aUser, int aUserId)
	{
		if (aUser == null)
		{
			return false;
		}
		return Main.CacheData.ObservableUserData.IsFollow(aUserId);
	}

	/// <summary>The name with banned words replaced (as is when the banned-word master is not loaded).</summary>
	public static string Name(this User aUser)
	{
		if (aUser == null) return string.Empty;
		return NgChecked(aUser.name);
	}

	/// <summary>The account level reached with the user's exp.</summary>
	public static int Level(this User aUser)
	{
		if (aUser == null) return 0;
		return Singleton<AcMasterDataAccount>.Instance.GetLevelData(aUser.exp).level;
	}

	/// <summary>The money the user can spend: paid only (aIsChargeOnly), else paid plus free.</summary>
	public static int Money(this User aUser, bool aIsChargeOnly = false)
	{
		if (aUser == null) return 0;
		return aIsChargeOnly ? aUser.moneyCharge : aUser.moneyCharge + aUser.moneyFree;
	}

	/// <summary>The user's public profile, as other players see it.</summary>
	public static Profile ToProfile(this User aUser)
	{
		if (aUser == null) return null;
		var profile = new Profile();
		profile.userId = aUser.userId;
		profile.name = aUser.name;
		profile.battleRank = aUser.battleRank;
		profile.followNum = aUser.followNum;
		profile.followerNum = aUser.followerNum;
		profile.isPrime = IsPrime(aUser);
		profile.lastLogin = aUser.lastLogin;
		profile.mainHeroId = aUser.mainHeroId;
		return profile;
	}

	/// <summary>Asset path of the user's profile icon.</summary>
	public static string IconPath(this User aUser)
	{
		if (aUser == null) return string.Empty;
		return Singleton<AcMasterDataExItemIcon>.Instance.Path(aUser.iconNo);
	}

	/// <summary>Asset path of the menu picture of the user's main hero.</summary>
	public static string HeroMenuPath(this User aUser)
	{
		if (aUser == null) return string.Empty;
		return Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(aUser.mainHeroId);
	}

	/// <summary>
	/// The money the client believes the user has, sent with a money purchase so the server can
	/// refuse one made from a stale balance: "userId:paid:free".
	/// </summary>
	public static string UserPrintForBitMoney(this User aUser)
	{
		if (aUser == null) return string.Empty;
		return aUser.userId + ":" + aUser.moneyCharge + ":" + aUser.moneyFree;
	}

	/// <summary>The same for a ticket purchase: "userId:ticketId:count".</summary>
	public static string UserPrintForHeroTicket(this User aUser, TicketInfo aTicket)
	{
		if (aUser == null) return string.Empty;
		int ticketId = (aTicket != null) ? aTicket.id : 0;
		int count = (aTicket != null) ? aTicket.count : 0;
		return aUser.userId + ":" + ticketId + ":" + count;
	}

	internal static string NgChecked(string aText)
	{
		var text = (aText != null) ? aText : string.Empty;
		if (Singleton<AcMasterDataNgword>.IsValid)
		{
			Singleton<AcMasterDataNgword>.Instance.CheckWord(ref text);
		}
		return text;
	}
}

/// <summary>Helpers on another player's public profile (structure.Profile).</summary>
public static class Profile_Extensions
{
	/// <summary>The logged-in user when aProfile is the user's own profile, else null.</summary>
	private static User OwnUser(Profile aProfile)
	{
		var user = Main.CacheData.ObservableUserData.User;
		return (aProfile != null && user != null && user.userId == aProfile.userId) ? user : null;
	}

	public static string Name(this Profile aProfile)
	{
		if (aProfile == null) return string.Empty;
		return UserEx.NgChecked(aProfile.name);
	}

	/// <summary>
	/// Asset path of the player's icon. The protocol's Profile carries no icon number: the user's
	/// own icon for the own profile, else the icon of the player's main hero.
	/// </summary>
	public static string IconPath(this Profile aProfile)
	{
		if (aProfile == null) return string.Empty;
		var own = OwnUser(aProfile);
		if (own != null) return own.IconPath();
		return Singleton<AcMasterDataHero>.Instance.GetGameIconFileById(aProfile.mainHeroId);
	}

	/// <summary>The account level. The protocol's Profile carries no exp: known for the own profile only, else 0.</summary>
	public static int Level(this Profile aProfile)
	{
		var own = OwnUser(aProfile);
		return (own != null) ? own.Level() : 0;
	}

	public static string HeroMenuPath(this Profile aProfile)
	{
		if (aProfile == null) return string.Empty;
		return Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(aProfile.mainHeroId);
	}

	public static string BattleRankPath(this Profile aProfile)
	{
		if (aProfile == null) return string.Empty;
		return aProfile.battleRank.RankPath();
	}

	/// <summary>Logged in within the last GUILD_ONLINE_MEMBER_MINUTE minutes (server time).</summary>
	public static bool IsOnline(this Profile aProfile)
	{
		if (aProfile == null || aProfile.lastLogin <= 0) return false;
		var record = AcMasterDataAll.GetById(cps_Param_All_ID.GUILD_ONLINE_MEMBER_MINUTE);
		if (record == null) return false;
		var since = ServerDateTime.Now() - ServerDateTime.FromUnixTime(aProfile.lastLogin);
		return since.TotalMinutes <= record.param1;
	}
}

/// <summary>Helpers on a competition member (common.CompeMemberProfile).</summary>
public static class CompeMemberProfile_Extensions
{
	/// <summary>The member as a public profile (id and name).</summary>
	public static Profile ToProfile(this common.CompeMemberProfile aMember)
	{
		if (aMember == null) return null;
		var profile = new Profile();
		profile.userId = aMember.userId;
		profile.name = aMember.name;
		return profile;
	}
}

/// <summary>
/// Helpers on timeline posts. A post carries its author's id and name, its text and the ids of its
/// tags: the name and the message with banned words masked (the rows add the tags' texts themselves).
/// </summary>
public static class TweetInfo_Extensions
{
	public static string Name(this TweetInfo aTweet) { return (aTweet != null) ? UserEx.NgChecked(aTweet.name) : string.Empty; }
	public static string Message(this TweetInfo aTweet) { return (aTweet != null) ? UserEx.NgChecked(aTweet.message) : string.Empty; }
	public static string Name(this TweetInfo.Reply aReply) { return (aReply != null) ? UserEx.NgChecked(aReply.name) : string.Empty; }
	public static string Message(this TweetInfo.Reply aReply) { return (aReply != null) ? UserEx.NgChecked(aReply.message) : string.Empty; }
	public static string Name(this GuildTweetInfo aTweet) { return (aTweet != null) ? UserEx.NgChecked(aTweet.name) : string.Empty; }
	public static string Message(this GuildTweetInfo aTweet) { return (aTweet != null) ? UserEx.NgChecked(aTweet.message) : string.Empty; }
	public static string Name(this GuildTweetInfo.GuildTweetReply aReply) { return (aReply != null) ? UserEx.NgChecked(aReply.name) : string.Empty; }
	public static string Message(this GuildTweetInfo.GuildTweetReply aReply) { return (aReply != null) ? UserEx.NgChecked(aReply.message) : string.Empty; }
}

/// <summary>Helpers on a deck (structure.DeckInfo).</summary>
public static class DeckInfo_Extensions
{
	/// <summary>A deck past the user's deck slots (AcMasterDataAccount.DeckSlot) is locked.</summary>
	public static bool IsLock(this DeckInfo aDeck)
	{
		var user = Main.CacheData.ObservableUserData.User;
		if (aDeck == null || user == null) return true;
		return aDeck.index >= Singleton<AcMasterDataAccount>.Instance.DeckSlot(user);
	}
}

/// <summary>Helpers on a time reward slot (structure.TimeReward).</summary>
public static class TimeReward_Extensions
{
	/// <summary>When the slot's reward can be opened (completedDate, a date string of server time).</summary>
	public static DateTime EndDate(this TimeReward aTimeReward)
	{
		if (aTimeReward == null) return DateTime.MinValue;
		return ServerDateTime.FromString(aTimeReward.completedDate);
	}

	/// <summary>
	/// When the slot's countdown started. The protocol's TimeReward carries no start time, so this
	/// is the end time (a countdown of no known length).
	/// </summary>
	public static DateTime StartDate(this TimeReward aTimeReward)
	{
		return EndDate(aTimeReward);
	}
}

/// <summary>Helpers on a friend's news item (structure.FriendInformation) of the home highlight.</summary>
public static class FriendInformation_Extensions
{
	/// <summary>The display record of a friend's news: no banner and no link, on a white ground.</summary>
	public static AcMasterDataInfomationRecord Data(this FriendInformation aInfo)
	{
		var record = new AcMasterDataInfomationRecord();
		record.link_type = (int)MASTER_INFOMATION_ID.LINK_NONE;
		record.color = Color.white;
		return record;
	}

	/// <summary>
	/// The card the news is about. The protocol's FriendInformation carries no card id, so this is
	/// an empty card record (its name is empty); none for a row that is not a friend's news.
	/// </summary>
	public static AcMasterDataCardRecord Card(this FriendInformation aInfo)
	{
		return aInfo == null ? null : new AcMasterDataCardRecord();
	}
}
