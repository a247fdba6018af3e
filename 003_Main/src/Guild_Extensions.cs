/*
 * Extension methods on a guild. They run permission checks for the current user (master, leave,
 * dissolve, hand over, post), return NG-word filtered name, short name, description and notice,
 * and give a member count. Each method accepts a null guild and returns false, 0 or an empty
 * string.
 */
using UnityEngine;

using common;
using structure;
using message;

public static class Guild_Extensions
{
    public static bool IsGuildMaster(this Guild aGuild)
    {
        if (null == aGuild) return false;
        // Compares the guild master's userId with the user ID cached in
        // Main.CacheData.ObservableUserData.
        return aGuild.guildMaster.userId == Main.CacheData.ObservableUserData.User.userId;
    }

    public static bool IsSetInfo(this Guild aGuild)
    {
        // True only when members is non-null and has at least one entry.
        if (null == aGuild || null == aGuild.members) return false;
        return 0 < aGuild.members.Count;
    }

    public static bool CanLeave(this Guild aGuild)
    {
        if (null == aGuild) return false;
        // The master cannot leave; a non-master member can leave only while joinStatus is JOINED.
        return !IsGuildMaster(aGuild) && (aGuild.joinStatus == Guild.JoinStatus.JOINED);
    }

    public static bool CanDissolve(this Guild aGuild)
    {
        if (null == aGuild) return false;
        return IsGuildMaster(aGuild);
    }

    public static bool CanMigration(this Guild aGuild)
    {
        if (null == aGuild) return false;
        // Handing over needs at least one other member, so MemberNum must be 2 or more.
        return IsGuildMaster(aGuild) && 1 < MemberNum(aGuild);
    }

    public static bool CanPost(this Guild aGuild)
    {
        if (null == aGuild) return false;
        return aGuild.joinStatus == Guild.JoinStatus.JOINED;
    }

    /// <summary>
    /// ギルド名(NGワードで置換)
    /// </summary>
    public static string Name(this Guild aGuild)
    {
        if (null == aGuild) return string.Empty;

        var name = aGuild.name;
        // CheckWord rewrites only the local copy. If the NG-word master is not valid, the text is
        // returned unfiltered, and ShortName, Description and Notice do the same.
        if (Singleton<AcMasterDataNgword>.IsValid)
        {
            Singleton<AcMasterDataNgword>.Instance.CheckWord(ref name);
        }
        return name;
    }

    /// <summary>
    /// ギルド略称(NGワードで置換)
    /// </summary>
    public static string ShortName(this Guild aGuild)
    {
        if (null == aGuild) return string.Empty;

        var name = aGuild.shortName;
        if (Singleton<AcMasterDataNgword>.IsValid)
        {
            Singleton<AcMasterDataNgword>.Instance.CheckWord(ref name);
        }
        return name;
    }

    /// <summary>
    /// ギルド説明文(NGワードで置換)
    /// </summary>
    public static string Description(this Guild aGuild)
    {
        if (null == aGuild) return string.Empty;

        var description = aGuild.description;
        if (Singleton<AcMasterDataNgword>.IsValid)
        {
            Singleton<AcMasterDataNgword>.Instance.CheckWord(ref description);
        }
        return description;
    }

    /// <summary>
    /// ギルドお知らせ(NGワードで置換)
    /// </summary>
    public static string Notice(this Guild aGuild)
    {
        if (null == aGuild) return string.Empty;

        var notice = aGuild.notice;
        if (Singleton<AcMasterDataNgword>.IsValid)
        {
            Singleton<AcMasterDataNgword>.Instance.CheckWord(ref notice);
        }
        return notice;
    }

    /// <summary>
    /// ギルドメンバー数
    /// (注意)ギルドメンバーの名前を含む詳細情報取得前のみ一致。
    /// </summary>
    public static int MemberNum(this Guild aGuild)
    {
        if (null == aGuild) return 0;

        int retValue = 0;
        // Uses the summary memberNum field while members is empty. For example, memberNum 12 with
        // an empty list gives 12.
        if (aGuild.members.IsNullOrEmptyList())
        {
            retValue = aGuild.memberNum;
        }
        else
        {
            retValue = aGuild.members.Count;
        }
        return retValue;
    }
}
