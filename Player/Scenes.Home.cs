// The home screen's parts of the Main scene: the home view with its buttons and banners, the pages its
// buttons open (highlight, timeline, missions), the SNS view control that names them, and the windows
// the home opens under the windows manager. Like a scene file, it wires the buttons to their pages.
using System;
using Main.Common;
using Main.Sns;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MainHome(GameObject main, Component footer, Component windows)
    {
        if (footer == null || windows == null) return;
        var sns = Once(main.transform, "Main.Sns.SNSViewControl");
        var control = main.GetComponent<global::Main.MainControl>();
        if (control != null) Set(control, "sNSViewControl", sns);
        // The on-air button: hidden, MainControl shows it while a broadcast is live.
        var onAir = Child<Button>(main, "m_NicoNicoOnAir");
        onAir.gameObject.SetActive(false);
        if (control != null) Set(control, "m_NicoNicoOnAir", onAir);

        // The pages the home's buttons open.
        var highlight = HighlightPage(footer);
        var timeLine = TimeLinePage(footer, sns);
        var missionView = Child(footer.gameObject, "Main.Common.MainContentView");
        missionView.gameObject.name = "missionView";
        var missions = MissionList(missionView.gameObject);
        Set(sns, "m_Highlight", highlight);
        Set(sns, "m_Mission", missions);

        var home = (SNSHomeView)Child(footer.gameObject, "Main.Sns.SNSHomeView");
        home.gameObject.name = "topViewHome";
        Set(footer, "topViewHome", home);
        Set(sns, "m_Home", home);
        home.m_TimeReward = new SNSHomeView.TimeReward { m_Button = Child<Button>(home.gameObject, "btnTimeReward") };
        home.m_Highlight = new SNSHomeView.Highlight { m_Button = Child<Button>(home.gameObject, "btnHighlight") };
        home.m_Highlight.m_Button.onClick.AddListener(Handler(highlight, "Show"));
        home.m_TimeLine = new SNSHomeView.TimeLine { m_Button = Child<Button>(home.gameObject, "btnTimeLine") };
        home.m_TimeLine.m_Button.onClick.AddListener(Handler(timeLine, "Show"));
        home.m_Mission = new SNSHomeView.Mission { m_Button = Child<Button>(home.gameObject, "btnMission") };
        home.m_Mission.m_Button.onClick.AddListener(Handler(missionView, "Show"));
        home.m_Mission.m_Button.onClick.AddListener(() => ((global::Main.Sns.Mission.MissionPanel)missions).SetVisible(true));
        home.m_NicoNico = new SNSHomeView.NicoNico { m_Button = Child<Button>(home.gameObject, "btnNicoNico") };   // the live stream's terms, then its menu
        // The rotation banners: a page per banner, made from the banner prefab under the banner root (a
        // layer of the scene's own, as the home builds the pages before it is shown); and the effect
        // played per new time reward. Prefabs sit under an inactive holder.
        var prefabs = Blank(home.gameObject, "prefabs");
        prefabs.SetActive(false);
        var bannerImage = Child<Button>(prefabs, "bannerImage");
        bannerImage.gameObject.AddComponent<LayoutElement>();
        Child<RawImage>(bannerImage.gameObject, "image");
        var banner = new SNSHomeView.Banner { m_Root = Blank(main, "homeBanner"), m_BannerImagePrefab = bannerImage.gameObject };
        banner.m_BannerImageRoot = Blank(banner.m_Root, "images");
        home.m_Banner = banner;
        var effect = Blank(prefabs, "timeRewardStart");
        effect.AddComponent<Animator>();
        home.m_Home = new SNSHomeView.Home { m_TimeRewardStart = new SNSHomeView.Home.TimeRewardStart { m_Root = Blank(home.gameObject, "timeRewardStart"), m_EffectPrefab = effect } };

        HomeWindows(windows);
        if (control != null) Set(control, "simpleHtmlWindow", WebPageWindow(windows));
    }

    /// <summary>
    /// The web page window the home's pages open (MainControl.SimpleHtmlWindow): its pages by index, each
    /// an address on the web view server (8 inquiry, 11 card gacha and 12 hero gacha with the gacha and
    /// pattern the code fills in, 14 card list; 13 purchase and 15 banner take the opener's address), and
    /// its open/close tween, whose end lifts the input block that opening and closing set.
    /// </summary>
    static Component WebPageWindow(Component windows)
    {
        var window = Once(windows, "Main.Windows.SimpleHtmlWindow");
        window.gameObject.AddComponent<uTools.uTweenAlpha>();
        var urls = new string[16];
        urls[8] = "{WEBVIEW_URL}inquiry";
        urls[11] = "{WEBVIEW_URL}cardgacha?g={GACHA_ID}&p={PATTERN}";
        urls[12] = "{WEBVIEW_URL}herogacha?g={GACHA_ID}&p={PATTERN}";
        urls[14] = "{WEBVIEW_URL}cardlist";
        var type = window.GetType().GetNestedType("UrlInfo", System.Reflection.BindingFlags.NonPublic);
        var pages = Array.CreateInstance(type, urls.Length);
        for (int i = 0; i < urls.Length; i++)
        {
            pages.SetValue(Activator.CreateInstance(type, true), i);
            if (urls[i] != null) Set(pages.GetValue(i), "url", urls[i]);
        }
        Set(window, "urlInfo", pages);
        return window;
    }

    /// <summary>
    /// The highlight page: the news list (rows under a scroll view, each row reading its place in it),
    /// the next day's login-streak reward with its change button, and the member's login reward.
    /// </summary>
    static Component HighlightPage(Component footer)
    {
        var view = Child(footer.gameObject, "Main.Sns.Highlight.HighlightView");
        view.gameObject.name = "highlightView";
        var reward = Child(view.gameObject, "Main.Sns.Highlight.LoginRewardPanel");
        Set(reward, "txtRewardName", Child<Text>(Blank(reward.gameObject, "rewardName"), "txtRewardName"));
        Set(reward, "btnChange", Child<Button>(reward.gameObject, "btnChange"));
        Set(view, "m_LoginRewardPanel", reward);
        Set(view, "m_PrimeRewardPanel", Child(view.gameObject, "Main.Sns.Highlight.PrimeRewardPanel"));
        var list = Child<NomalListPanel<global::Main.Sns.Highlight.SNSInfoComponent, global::Main.Sns.Highlight.SNSInfoItem>>(view.gameObject, "infoList");
        list.gameObject.AddComponent<RectTransform>();
        var scroll = list.gameObject.AddComponent<ScrollRect>();
        scroll.content = Blank(list.gameObject, "Container").AddComponent<RectTransform>();
        var row = Child<global::Main.Sns.Highlight.SNSInfoComponent>(list.gameObject, "DefaultItem");
        row.gameObject.AddComponent<RectTransform>();
        Set(list, "DefaultItem", row);
        Set(list, "Container", scroll.content);
        Set(list, "scrollRect", scroll);
        Set(view, "m_InfoList", list);
        return view;
    }

    /// <summary>
    /// The timeline page: its tabs (private, then a guild's), the private timeline (posts of the
    /// player's own timeline, with the post button) and the guild timeline, made once.
    /// </summary>
    static Component TimeLinePage(Component footer, Component sns)
    {
        var view = Once(footer, "Main.Sns.Follow.TimeLineView");
        view.gameObject.name = "timeLineView";
        var panel = Child(view.gameObject, "Main.Sns.Follow.FollowPanel");
        Set(panel, "m_timeLineView", view);
        Set(panel, "m_TweetButton", Child<Button>(panel.gameObject, "btnTweet"));
        var list = Child(panel.gameObject, "Main.Sns.Follow.FollowList");
        Set(list, "m_timeLineType", global::Main.Sns.Follow.ETimeLineType.Personal);
        var row = Child(list.gameObject, "Main.Sns.Follow.SNSTweetComponent");
        row.gameObject.name = "DefaultItem";
        Set(row, "m_timeLineView", view);
        Set(row, "btnReply", Child<Button>(Blank(row.gameObject, "reply"), "btnReply"));
        Set(list, "DefaultItem", row);
        Set(list, "Container", Blank(list.gameObject, "Container").transform);
        Set(panel, "followList", list);
        Set(view, "m_followPanel", panel);
        Set(sns, "m_TimeLine", panel);
        var guild = Once(view, "Main.Sns.Follow.GuildTimeLinePanel");
        Set(guild, "m_timeLineView", view);
        Set(view, "m_guildTimeLinePanel", guild);
        Set(sns, "m_GuildTimeLine", guild);
        var tabs = Child(view.gameObject, "Main.Sns.Follow.TimeLineTabList");
        var tab = Child(tabs.gameObject, "Main.Sns.Follow.TimeLineTab");
        tab.gameObject.name = "DefaultItem";
        Set(tab, "m_timeLineView", view);
        Set(tabs, "DefaultItem", tab);
        Set(view, "m_tabList", tabs);
        return view;
    }

    /// <summary>
    /// The mission list: a row per mission, whose group header and progress bar each sit in a frame the
    /// row shows or hides (as does the reward name), and whose take button claims the reward.
    /// </summary>
    static Component MissionList(GameObject view)
    {
        var list = Child(view, "Main.Sns.Mission.MissionPanel");
        var row = Child(list.gameObject, "Main.Sns.Mission.MissionComponent");
        row.gameObject.name = "DefaultItem";
        Set(row, "imgHeader", Child<Image>(Blank(row.gameObject, "header"), "imgHeader"));
        Set(row, "imgMissionProgress", Child<Image>(Blank(row.gameObject, "progress"), "imgMissionProgress"));
        Set(row, "txtRewardName", Child<Text>(Blank(row.gameObject, "rewardName"), "txtRewardName"));
        Set(row, "missionPanel", list);
        Set(list, "DefaultItem", row);
        Set(list, "Container", Blank(list.gameObject, "Container").transform);
        return list;
    }

    /// <summary>
    /// The windows the home opens (they register themselves with the manager on Start): the popups of
    /// the first visit, the login-reward choice, the time-reward slots and what opening one shows, the
    /// post window, the mission reward, the maintenance dialog and the live stream's terms and menu.
    /// </summary>
    static void HomeWindows(Component windows)
    {
        foreach (var window in new[] { "LoginBannerPopup", "LoginRewardGet", "LoginRewardSerial", "BattleRankUp", "ReviewReminder",
            "FollowLimitUp", "SimpleRewardGet", "PrimeReminder", "TweetInput", "TimeRewardOpen", "TimeRewardCardGet", "LvUpRewardGet",
            "RecommendPrime", "MaintenanceDialog" })
            Once(windows, "Main.Windows." + window);
        foreach (var window in new[] { "NicoNicoTermDialog", "NicoNicoDialog" })
            Once(windows, "Main.Common.UI." + window);
        // The level-up window: each reward's text sits in its row, hidden when empty.
        var lvUp = Once(windows, "Main.Windows.LvUpRewardGet");
        foreach (var reward in new[] { "Nomal", "Prime" })
            Set(lvUp, "txtReward" + reward, Child<Text>(Blank(lvUp.gameObject, "reward" + reward), "txtReward" + reward));
        // The rank-up window: the art and rarity of up to five cards the new rank unlocks, in their frame.
        var rankUp = Once(windows, "Main.Windows.BattleRankUp");
        var unlock = Blank(rankUp.gameObject, "objUnlockCard");
        Set(rankUp, "objUnlockCard", unlock);
        foreach (var list in new[] { "imgCard", "imgCardRank" })
        {
            var images = new Image[5];
            for (int i = 0; i < images.Length; i++) images[i] = Child<Image>(unlock, list + i);
            Set(rankUp, list, images);
        }
        // The login-streak choice: each option's text sits in the option's frame, hidden when empty.
        var change = Once(windows, "Main.Windows.LoginRewardChange");
        for (int i = 0; i < 3; i++)
        {
            var option = Blank(change.gameObject, "select" + i);
            Set(change, "tglSelect" + i, option.AddComponent<Toggle>());
            Set(change, "txtSelect" + i, Child<Text>(option, "txtSelect" + i));
        }
        // The time-reward window: a slot component per slot of the server (4; those past the account's
        // slots are locked), each with its countdown bar and text in a frame of their own.
        var timeReward = Once(windows, "Main.Windows.TimeRewardWindow");
        var contents = new global::Main.Windows.TimeRewardWindow.Content[4];
        for (int i = 0; i < contents.Length; i++)
        {
            var slot = Child<TimeRewardComponent>(timeReward.gameObject, "slot" + i);
            var countDown = Blank(slot.gameObject, "countDown");
            Set(slot, "imgCountDownBar", Child<Image>(countDown, "imgCountDownBar"));
            Set(slot, "txtCountDown", Child<Text>(countDown, "txtCountDown"));
            contents[i].m_TimeRewardComponent = slot;
        }
        Set(timeReward, "m_Contents", contents);
        // The full-slots windows the battle menu and the timeline open: NoDataSlot asks whether to battle
        // anyway (btnBattle; btnClose stays), NoDataSlot2 only tells. The member offer's btnPrime sits in a
        // frame of a group that members don't see.
        foreach (var window in new[] { "NoDataSlot", "NoDataSlot2" })
        {
            var noSlot = Once(windows, "Main.Windows." + window);
            Set(noSlot, "btnPrime", Child<Button>(Blank(Blank(noSlot.gameObject, "prime"), "frame"), "btnPrime"));
        }
    }
}
