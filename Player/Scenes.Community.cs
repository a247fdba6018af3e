// The Main scene's community and shop parts: the follow and guild windows, and the shop view with
// its age and charge-limit dialogs. The engine gives the rest of each window's fields blanks.
using System.Linq;
using Main.CacheData;
using Main.Common;
using Main.Windows;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MainCommunity(GameObject main, Component footer, Component windows)
    {
        if (windows == null) return;
        // A player's profile window: its card panel opens with a scale tween that drives its layout height.
        var follow = Once(windows, "Main.Windows.FollowWindow");
        if (follow != null)
        {
            var cardParam = Child(follow.gameObject, "Main.Common.CardParamPanel");
            cardParam.gameObject.AddComponent<uTools.uTweenScaleExt>();
            cardParam.gameObject.AddComponent<LayoutElement>();
            Set(follow, "cardParam", cardParam);
        }
        foreach (var window in new[] { "LimitFollower", "TweetInput", "InviteBattleRoom", "GuildConfirmSelectPost", "AgeCheckDialog" })
            Once(windows, "Main.Windows." + window);
        // The guild's admin windows, opened as the guild screens' buttons would (GuildWindowOpener).
        // The confirmations are held down on OK: the hold is on the OK button itself.
        foreach (var window in new[] { "GuildCommentInput", "GuildConfirmLeave", "GuildConfirmDissolve", "GuildConfirmForceLeave", "GuildConfirmMigration" })
        {
            var admin = Once(windows, "Main.Windows." + window);
            if (admin == null) continue;
            admin.gameObject.AddComponent<GuildWindowOpener>();
            if (window == "GuildCommentInput") continue;
            var ok = Child<Button>(admin.gameObject, "m_btnOk");
            Set(admin, "m_btnOk", ok);
            Set(admin, "m_longPress", ok.gameObject.AddComponent<EventHelperLongPressConfirm>());
        }
        // The timeline rows' follow button (a poster's profile, whence a report), and the guild
        // timeline's own list, whose posts and replies go to the guild.
        var timeLine = footer == null ? null : footer.GetComponentInChildren(GameAssembly.GetType("Main.Sns.Follow.TimeLineView"), true);
        if (timeLine != null)
        {
            var personal = timeLine.GetComponentInChildren(GameAssembly.GetType("Main.Sns.Follow.SNSTweetComponent"), true);
            if (personal != null) Set(personal, "btnFollows", new System.Collections.Generic.List<Button> { Child<Button>(personal.gameObject, "btnFollow") });
            var guild = Once(timeLine, "Main.Sns.Follow.GuildTimeLinePanel");
            var list = Child(guild.gameObject, "Main.Sns.Follow.FollowList");
            Set(list, "m_timeLineType", global::Main.Sns.Follow.ETimeLineType.Guild);
            var row = Child(list.gameObject, "Main.Sns.Follow.SNSTweetComponent");
            row.gameObject.name = "DefaultItem";
            Set(row, "m_timeLineView", timeLine);
            Set(row, "btnReply", Child<Button>(Blank(row.gameObject, "reply"), "btnReply"));
            Set(row, "btnFollows", new System.Collections.Generic.List<Button> { Child<Button>(row.gameObject, "btnFollow") });
            Set(list, "DefaultItem", row);
            Set(list, "Container", Blank(list.gameObject, "Container").transform);
            Set(guild, "m_followList", list);
        }
        // The monthly limits the charge-limit dialog shows, by the age chosen (under 16, 16 to 19, adult).
        var charge = Once(windows, "Main.Windows.ChargeCheckDialog");
        if (charge != null) Set(charge, "limitAmount", new[] { "5000", "20000", "-" });
        // The shop: MainControl's view, which the gacha tab also opens.
        var control = main.GetComponent(GameAssembly.GetType("Main.MainControl"));
        var shop = Child(main, "Main.Shop.ShopMenuView");
        if (control != null && shop != null)
        {
            shop.gameObject.name = "viewShop";
            Set(control, "viewShop", shop);
            var gacha = footer == null ? null : footer.GetComponentInChildren(GameAssembly.GetType("Main.Zalvaza.MenuListView"), true);
            if (gacha != null) Set(gacha, "viewShop", shop);
        }
    }

    /// <summary>
    /// The guild screens' buttons that open the admin windows (comment, leave, dissolve, kick, hand
    /// over): the guild's top view, which holds them, is not in the scripts, so the host opens the
    /// window this sits on for one of the user's guilds (by id; a member by user id), with the
    /// guild's detail fetched first as that view shows it.
    /// </summary>
    public class GuildWindowOpener : MonoBehaviour
    {
        public void Open(int guildId)
        {
            Open(guildId, 0);
        }

        public void Open(int guildId, int userId)
        {
            var guild = ObservableUserData.User.guildList.FirstOrDefault(g => g.guildId == guildId);
            if (guild == null) { Debug.LogError("not in guild " + guildId); return; }
            Observable.WhenAll(ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN), ObservableMasterData.Load<AcMasterDataNgword>(),
                ObservableUserData.GetGuildInfo(guild).Select(_ => Unit.Default)).Subscribe(_ =>
            {
                guild = ObservableUserData.User.guildList.First(g => g.guildId == guildId);
                var member = guild.members.FirstOrDefault(p => p.userId == userId);
                var windows = Singleton<WindowsManager>.Instance;
                if (GetComponent<GuildCommentInput>() != null)
                    windows.Show<GuildCommentInput, Tuple<structure.Guild, string>, string>(Tuple.Create(guild, ""), null);
                else if (GetComponent<GuildConfirmLeave>() != null) windows.Show<GuildConfirmLeave, structure.Guild>(guild);
                else if (GetComponent<GuildConfirmDissolve>() != null) windows.Show<GuildConfirmDissolve, structure.Guild>(guild);
                else if (GetComponent<GuildConfirmForceLeave>() != null) windows.Show<GuildConfirmForceLeave, Tuple<structure.Guild, structure.Profile>>(Tuple.Create(guild, member));
                else windows.Show<GuildConfirmMigration, Tuple<structure.Guild, structure.Profile>>(Tuple.Create(guild, member));
            });
        }
    }
}
