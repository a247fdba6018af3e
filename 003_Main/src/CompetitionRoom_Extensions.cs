/*
 * Extension methods that give the room screens what they need about a competition room. They check
 * ownership against the cached current user ID. They return the room name, owner name and comment
 * with NG words filtered. They also build fixed-text labels for the join setting, duration, start
 * time, team split, rule state, rank limit and capacity. Every method accepts a null room and then
 * returns false or an empty string.
 */
using System.Linq;
using System.Collections.Generic;

using common;
using BattleRegulation = common.BattleRegulation;
using structure;
using message;

using Main.Community.UserGuild;
using Network.WebSocket;

public static class CompetitionRoom_Extensions
{
    public static bool IsOwner(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return false;
        // Ownership means createUserId equals the user ID held in
        // Main.CacheData.ObservableUserData.
        return aCompeRoom.createUserId == Main.CacheData.ObservableUserData.User.userId;
    }

    public static bool IsOwnerOrJoined(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return false;
        return aCompeRoom.IsOwner() || aCompeRoom.isJoined;
    }

    /// <summary>
    /// True for the creator who has chosen not to fight (isJoinHost false). A non-owner always gets
    /// false.
    /// </summary>
    public static bool IsOwnerAndDontBattle(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return false;
        return aCompeRoom.IsOwner() && !aCompeRoom.isJoinHost;
    }

    /// <summary>
    /// 部屋名 (NGワードで置換)
    /// </summary>
    public static string Name(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;

        var name = aCompeRoom.name;
        // CheckWord rewrites only the local copy through ref, so aCompeRoom.name keeps its raw
        // value. If the NG-word master is not valid yet, the raw name is returned unfiltered.
        // OwnerName and Comment follow the same pattern.
        if (Singleton<AcMasterDataNgword>.IsValid)
        {
            Singleton<AcMasterDataNgword>.Instance.CheckWord(ref name);
        }
        return name;
    }

    /// <summary>
    /// 部屋オーナー名 (NGワードで置換)
    /// </summary>
    public static string OwnerName(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;

        var name = aCompeRoom.sponsorUserName;
        if (Singleton<AcMasterDataNgword>.IsValid)
        {
            Singleton<AcMasterDataNgword>.Instance.CheckWord(ref name);
        }
        return name;
    }

    /// <summary>
    /// メッセージ (NGワードで置換)
    /// </summary>
    public static string Comment(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;

        var comment = aCompeRoom.comment;
        if (Singleton<AcMasterDataNgword>.IsValid)
        {
            Singleton<AcMasterDataNgword>.Instance.CheckWord(ref comment);
        }
        return comment;
    }

    /// <summary>
    /// 自身が部屋にいる時、バトルに参戦するか(true/false)
    /// (自身が部屋にいない時、このパラメータは無効。バトルにも参戦できない)
    /// isJoinHostをテキスト化
    /// </summary>
    public static string IsJoinHostTxt(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;
        return aCompeRoom.isJoinHost ? "参加する" : "参加しない";
    }

    /// <summary>
    /// バトル時間(分)
    /// </summary>
    public static string CompeTimeTxt(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;
        // The minutes value gets 分 appended, so 30 becomes "30分".
        return aCompeRoom.competitionTermMinutes + "分";
    }

    /// <summary>
    /// 開始時刻
    /// </summary>
    public static string StartTimeTxt(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;
        var startTime = ServerDateTime.FromUnixTime(aCompeRoom.competitionStartTime);
        return startTime.Format08() + "～";
    }

    /// <summary>
    /// 陣営わけ方法
    /// </summary>
    public static string TeamDivisionTxt(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;

        string teamDevisionStr = string.Empty;
        // Any distType other than the three listed returns an empty string.
        switch (aCompeRoom.distType)
        {
            case TeamDistributeType.RANDOM:
                // ランダム
                teamDevisionStr = "ランダム";
                break;

            case TeamDistributeType.GUILD_FIRST:
                // ギルド優先
                teamDevisionStr = "ギルド優先";
                break;

            case TeamDistributeType.MANY_GUILD:
                // ギルドのみ
                teamDevisionStr = "ギルドのみ";
                break;
        }
        return teamDevisionStr;
    }

    /// <summary>
    /// ユーザー任意設定
    /// </summary>
    public static string CustomRuleTxt(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;

        if (null == aCompeRoom.regulationList) return "設定なし";

        bool isOfficial = true;

        // The room counts as official only when each official regulation has a same-typed
        // regulation in the room that IsSame accepts. A missing type makes FirstOrDefault return
        // null, which IsSame treats as a mismatch. Extra room regulations outside the official
        // types are not checked. If the official list is empty, every room with a regulation list
        // reads as official.
        List<BattleRegulation> officials = Singleton<AcMasterDataCustomRule>.Instance.GetOfficialBattleRegulationList();
        foreach (var official in officials)
        {
            BattleRegulation target = aCompeRoom.regulationList.regulations.FirstOrDefault(x => x.type == official.type);

            if (!official.IsSame(target))
            {
                isOfficial = false;
                break;
            }
        }

        string retValue = string.Empty;
        // When the rules are not official, the label depends only on whether any regulation is
        // enabled.
        if (isOfficial)
        {
            retValue = "公式ルール";
        }
        else if (aCompeRoom.regulationList.regulations.Any(x => x.enabled))
        {
            retValue = "設定あり";
        }
        else
        {
            retValue = "設定なし";
        }
        return retValue;
    }

    /// <summary>
    /// 参加ランク制限
    /// </summary>
    public static string RankTxt(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;
        // joinRank is cast to structure.BattleRank, and GuildUtility produces the label.
        return GuildUtility.GetJoinRankToString((structure.BattleRank)aCompeRoom.joinRank);
    }

    /// <summary>
    /// 部屋定員
    /// </summary>
    public static string CapacityTxt(this CompetitionRoom aCompeRoom)
    {
        if (null == aCompeRoom) return string.Empty;
        return aCompeRoom.capacity + "人";
    }
}
