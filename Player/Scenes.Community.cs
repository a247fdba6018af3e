// The Main scene's community and shop parts: the community views and their player lists, the follow
// and guild windows, the guild timeline's list, and the shop view with its age and charge-limit
// dialogs. The engine gives the rest of each view's and window's fields blanks.
using Main.Common;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MainCommunity(GameObject main, Component footer, Component windows)
    {
        if (windows == null) return;
        // The community views the SNS view control names (follows, followers, player search,
        // friend invite), each with its own lists: a player's row has its follow and favourite
        // toggles, a recommendation its follow toggle.
        var sns = Once(main.transform, "Main.Sns.SNSViewControl");
        if (sns != null)
        {
            var follow = CommunityView(sns, "m_Follow", "Main.Community.User.FollowListView");
            var follower = CommunityView(sns, "m_Follower", "Main.Community.User.FollowerListView");
            var search = CommunityView(sns, "m_SearchUser", "Main.Community.User.SearchUserView");
            foreach (var view in new[] { follow, follower, search })
            {
                var list = Child(view.gameObject, "Main.Community.ProfileList");
                list.gameObject.name = "profileList";
                Set(view, "profileList", list);
                var row = Template(list, "Main.Community.ProfileComponent");
                Set(row, "tglFollow", ToggleButton(row, "tglFollow"));
                Set(row, "tglFavorite", ToggleButton(row, "tglFavorite"));
            }
            Recommendations(search);
        }
        // A player's profile window: its card panel opens with a scale tween that drives its layout height.
        var profile = Once(windows, "Main.Windows.FollowWindow");
        if (profile != null)
        {
            var cardParam = Child(profile.gameObject, "Main.Common.CardParamPanel");
            cardParam.gameObject.AddComponent<uTools.uTweenScaleExt>();
            cardParam.gameObject.AddComponent<LayoutElement>();
            Set(profile, "cardParam", cardParam);
        }
        foreach (var window in new[] { "LimitFollower", "TweetInput", "InviteBattleRoom", "GuildConfirmSelectPost", "AgeCheckDialog" })
            Once(windows, "Main.Windows." + window);
        // The guild's admin windows. The confirmations are held down on OK: the hold is on the OK button itself.
        foreach (var window in new[] { "GuildCommentInput", "GuildConfirmLeave", "GuildConfirmDissolve", "GuildConfirmForceLeave", "GuildConfirmMigration" })
        {
            var admin = Once(windows, "Main.Windows." + window);
            if (admin == null || window == "GuildCommentInput") continue;
            var ok = Child<Button>(admin.gameObject, "m_btnOk");
            Set(admin, "m_btnOk", ok);
            Set(admin, "m_longPress", ok.gameObject.AddComponent<EventHelperLongPressConfirm>());
        }
        // The timeline's recommendations (shown while it is empty), its rows' follow button (a
        // poster's profile, whence a report), and the guild timeline's own list, whose posts and
        // replies go to the guild.
        var timeLine = footer == null ? null : footer.GetComponentInChildren(GameAssembly.GetType("Main.Sns.Follow.TimeLineView"), true);
        if (timeLine != null)
        {
            var panel = timeLine.GetComponentInChildren(GameAssembly.GetType("Main.Sns.Follow.FollowPanel"), true);
            if (panel != null) Recommendations(panel);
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
            // The gacha tab's and a multi draw's not-enough-money dialog go to the shop.
            foreach (var view in main.GetComponentsInChildren<Main.Zalvaza.BasePlayGachaView>(true))
                Set(view, "onGoShop", Event(shop));
        }
    }

    /// <summary>A view's list of recommended players (its recommendList), a row's follow toggle on each.</summary>
    static void Recommendations(Component view)
    {
        var list = Child(view.gameObject, "Main.Community.RecommendList");
        list.gameObject.name = "recommendList";
        Set(view, "recommendList", list);
        var row = Template(list, "Main.Community.RecommendComponent");
        Set(row, "tglFollow", ToggleButton(row, "tglFollow"));
    }

    /// <summary>A row's on/off button (Main.Util.ToggleButton) of that name.</summary>
    static Component ToggleButton(Component row, string name)
    {
        var toggle = Child(row.gameObject, "Main.Util.ToggleButton");
        toggle.gameObject.name = name;
        return toggle;
    }

    /// <summary>A view of the SNS view control, set as the field of that name and named so.</summary>
    static Component CommunityView(Component sns, string field, string script)
    {
        var view = Child(sns.gameObject, script);
        view.gameObject.name = field;
        Set(sns, field, view);
        return view;
    }
}
