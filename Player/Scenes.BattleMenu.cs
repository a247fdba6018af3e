// The Battle menu's part of the Main scene: the screens its buttons open, beside its top view under
// the footer as the scene holds them (matching, rooms, stages and rules, the single challenge board,
// ranking, replays), the waiting screen's mini game, and the competitions' views, effects and windows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MainBattleMenu(GameObject main, Component footer, Component windows)
    {
        if (footer == null) return;
        var menu = footer.transform.Find("topViewBattle");
        Child(main, "AcMiniGameManager");
        Child(main, "Main.Competition.CompeEffectManager");
        Screen(footer, "Main.Battle.Rank.WaitingRankMatch", "waitingRankMatch");
        Screen(footer, "Main.Battle.Common.BattleRoomIdView", "battleRoomIdView");

        // The arena room: its members (one team of three) in slots; a waiting slot hides the hero group.
        var arena = Screen(footer, "Main.Battle.Rank.ArenaRoomView", "arenaRoomView");
        if (arena != null) Set(arena, "friendDeckListPanel", Slots(arena.gameObject, "friendDeckListPanel", "Main.Battle.Rank.FriendDeckListPanel", "Main.Battle.Rank.FriendDeckListComponent", "txtHeroName"));

        // The custom room: a panel for each team (a waiting slot hides its select and change marks),
        // and its rule editor (a screen of its own).

        var custom = Screen(footer, "Main.Battle.Custom.CustomRoomView", "customRoomView");
        var rules = Screen(footer, "Main.Battle.Custom.EditRuleView", "editRuleView");
        if (custom != null)
        {
            for (int team = 1; team <= 2; team++)
                Set(custom, "friendDeckListPanel" + team, Slots(custom.gameObject, "friendDeckListPanel" + team, "Main.Battle.Custom.FriendDeckListPanel", "Main.Battle.Custom.FriendDeckListComponent", "imgSelect", "imgChange"));
            Set(custom, "editRuleView", rules);
        }
        if (rules != null)
        {
            // The rule rows can be edited (a toggle, a value stepped up and down).
            var panel = Child(rules.gameObject, "Main.Battle.Custom.RulePanel");
            var row = Template(panel, "Main.Battle.Custom.RuleComponent");
            Set(row, "editable", true);
            Set(rules, "panel", panel);
        }

        // The battle regulations (the player's own or the official ones, a tab each), shown before
        // a custom room is made (its start buttons go on to the room) and for a competition's rules.
        var regulations = Screen(footer, "Main.Battle.Common.RegulationView", "regulationView");
        if (regulations != null) Set(regulations, "btnTab", Tabs(regulations, 2));

        // The stage list: choosing a stage (or a random one) goes on to the regulations of a custom
        // room (RegulationView.Show(Custom)); its rule button opens the rule editor.
        var stages = Screen(footer, "Main.Battle.Custom.StageListView", "stageListView");
        if (stages != null && regulations != null)
        {
            var panel = Child(stages.gameObject, "Main.Battle.Custom.StagePanel");
            Set(stages, "panel", panel);
            Wire(Template(panel, "Main.Battle.Custom.StageComponent"), "btnSelect", regulations, "Show", 0);
            var random = Child<Button>(stages.gameObject, "btnRandomStage");
            Set(stages, "btnRandomStage", random);
            Wire(stages, "btnRandomStage", regulations, "Show", 0);
            if (rules != null) Child<Button>(stages.gameObject, "btnRule").onClick.AddListener(Handler(rules, "Show"));
        }

        // The single challenge: a hero opens its board, a board cell the choice of two helpers.
        var heroes = Screen(footer, "Main.Battle.Single.SingleMenuView", "singleMenuView");
        var board = Screen(footer, "Main.Battle.Single.SingleBattleView", "singleBattleView");
        var helpers = Screen(footer, "Main.Battle.Single.FriendDeckListView", "friendDeckListView");
        if (heroes != null && board != null && helpers != null)
        {
            var list = Child(heroes.gameObject, "Main.Battle.Single.HeroListPanel");
            Set(heroes, "heroListPanel", list);
            Wire(Template(list, "Main.Battle.Single.HeroListPanelComponent"), "selectButton", board, "Show");
            // The board: sixteen cells and the line rewards at the row and column ends; each cell
            // takes the size of the part it shows (its layout elements). The steps of its effects.
            var cells = Child(board.gameObject, "Main.Battle.Single.ChallengeList");
            Set(board, "challengeList", cells);
            Set(board, "animTime", new[] { 0.5f, 0.5f, 0.5f, 0.5f });
            var cell = Template(cells, "Main.Battle.Single.ChallengePanel");
            cell.gameObject.AddComponent<LayoutElement>();
            foreach (var part in new[] { "objRightEnd", "objBottomEnd", "objChallenge" })
                Set(cell, part, Blank(cell.gameObject, part).AddComponent<LayoutElement>().gameObject);
            Wire(cell, "btnSubmit", helpers, "Show");
            // A helper's row: the user's level and prime mark are shown or hidden with their groups.
            var decks = Child(helpers.gameObject, "Main.Battle.Single.FriendDeckListPanel");
            Set(helpers, "friendDeckListPanel", decks);
            var deck = Template(decks, "Main.Battle.Single.FriendDeckListComponent");
            Part(deck, Blank(deck.gameObject, "level"), "txtUserLevel");
            Part(deck, Blank(deck.gameObject, "prime"), "imgPrime");
        }

        // Ranking (three tabs: the top, around the player, friends) and replays, opened from the menu.
        var ranking = Screen(footer, "Main.Battle.Ranking.RankingView", "rankingView");
        if (ranking != null)
        {
            Set(ranking, "btnTab", Tabs(ranking, 3));
            // A row: the top three ranks and the others each have their own part (name, rank,
            // points, own mark) and height; its follow button opens the follow window.
            var list = Child(ranking.gameObject, "Main.Battle.Ranking.RankingList");
            Set(ranking, "rankingList", list);
            var row = Template(list, "Main.Battle.Ranking.RankingComponent");
            Set(row, "layoutElement", row.gameObject.AddComponent<LayoutElement>());
            Set(row, "rowHeight", new[] { 120f, 80f });
            var parts = new GameObject[4];
            var names = new Text[4];
            var ranks = new Image[4];
            var points = new Text[4];
            var own = new GameObject[4];
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = Blank(row.gameObject, "rank" + (i + 1));
                names[i] = Child<Text>(parts[i], "txtName");
                ranks[i] = Child<Image>(parts[i], "imgRank");
                points[i] = Child<Text>(parts[i], "txtPoint");
                own[i] = Blank(parts[i], "imgOwn");
            }
            Set(row, "objRanking", parts);
            Set(row, "txtName", names);
            Set(row, "imgRank", ranks);
            Set(row, "txtPoint", points);
            Set(row, "imgOwn", own);
            if (windows != null) Once(windows, "Main.Windows.FollowWindow");
        }
        var replays = Screen(footer, "Main.Battle.Replay.ReplayView", "replayView");
        if (replays != null)
        {
            Set(replays, "FeaturedCount", 5);
            Set(replays, "LatestCount", 10);
            // Each list's replay shows the two teams' players.
            foreach (var name in new[] { "featuredList", "latestList" })
            {
                var list = Child(replays.gameObject, "Main.Battle.Replay.ReplayList");
                list.gameObject.name = name;
                Set(replays, name, list);
                var replay = Template(list, "Main.Battle.Replay.ReplayComponent");
                foreach (var team in new[] { "playerList01", "playerList02" })
                {
                    var players = Child(replay.gameObject, "Main.Battle.Replay.PlayerList");
                    players.gameObject.name = team;
                    Set(replay, team, players);
                    // A player: hero, name and cards in groups an empty slot hides; a colour per team.
                    var player = Template(players, "Main.Battle.Replay.PlayerComponent");
                    Part(player, Blank(player.gameObject, "hero"), "imgHero");
                    Part(player, Blank(player.gameObject, "name"), "txtUserName");
                    var cards = Blank(player.gameObject, "cards");
                    for (int i = 1; i <= 4; i++) Part(player, cards, "imgCard0" + i);
                    foreach (var colours in new[] { "teamFont", "background", "backgroundLine" })
                        Set(player, colours, new[] { Color.blue, Color.red });
                }
            }
        }
        // The home camera is the scene's main camera (tagged so), which the competition's environment reads.
        var camera = main.transform.Find("mainCamera");
        if (camera != null) camera.gameObject.tag = "MainCamera";
        var compe = main.GetComponentInChildren<Main.Competition.CompeMenuManager>(true);
        if (compe != null)
        {
            CompeTop(compe);
            // The competition list: a room's row shows its top prizes' rewards in three slots.
            var list = Child(compe.gameObject, "Main.Competition.CompeListView");
            list.gameObject.name = "m_viewList";
            Set(compe, "m_viewList", list);
            var rooms = Child(list.gameObject, "Main.Competition.CompeInfoList");
            rooms.gameObject.name = "m_compeInfoList";
            Set(list, "m_compeInfoList", rooms);
            var row = Template(rooms, "Main.Competition.CompeInfoComponent");
            Set(row, "m_reward", new[] { 0, 1, 2 }.Select(i => Child<Main.Competition.RewardUiSetter>(row.gameObject, "m_reward" + i)).ToArray());
            // Making a competition: its rules are the battle regulations' screen.
            var create = Child(compe.gameObject, "Main.Competition.CompeCreateView");
            create.gameObject.name = "m_viewCreate";
            Set(compe, "m_viewCreate", create);
        }
        if (windows != null)
            foreach (var window in new[] { "Main.Windows.InviteBattleRoom", "Main.Windows.CompeSearch", "Main.Windows.CompeSelectPrize", "Main.Windows.InputPassword", "Main.Windows.InputComment" })
                Once(windows, window);
        if (windows != null) BattleRegulationConfirmWindow(windows);
        // The password window's keypad: a key for each digit.
        var password = windows == null ? null : Once(windows, "Main.Windows.InputPassword");
        if (password != null)
        {
            var keys = new Button[10];
            for (int i = 0; i < keys.Length; i++) keys[i] = Child<Button>(password.gameObject, "m_btnInput" + i);
            Set(password, "m_btnInput", keys);
        }
        if (menu != null)
        {
            if (ranking != null) Child<Button>(menu.gameObject, "btnRanking").onClick.AddListener(Handler(ranking, "Show"));
            if (replays != null) Child<Button>(menu.gameObject, "btnReplay").onClick.AddListener(Handler(replays, "Show"));
        }
    }

    /// <summary>
    /// The rules window (a room's, a match's or a competition's rules, read only): its warning mark
    /// (imgWarning) and a row per rule (on mark, name, value, caution mark; blanks named by their
    /// fields). The rules shown (time, speed) are plain values: no hero or card-type rows.
    /// </summary>
    static void BattleRegulationConfirmWindow(Component windows)
    {
        var window = Once(windows, "Main.Windows.BattleRegulationConfirm");
        var panel = Child(window.gameObject, "Main.Windows.BattleRegulationConfirmPanel");
        panel.name = "panel";
        Template(panel, "Main.Windows.BattleRegulationConfirmComponent");
        Set(window, "panel", panel);
    }

    /// <summary>
    /// A competition room's top: its tab menu (battle log, chat, members, missions; a tab shows its
    /// list and has its select and lock marks).
    /// </summary>
    static void CompeTop(Main.Competition.CompeMenuManager manager)
    {
        var top = Child(manager.gameObject, "Main.Competition.CompeTopView");
        top.gameObject.name = "m_viewTop";
        Set(manager, "m_viewTop", top);
        var menu = Child(top.gameObject, "Main.Competition.CompeTopTabMenu");
        Set(top, "m_tabMenu", menu);
        var tabs = new List<Main.Competition.CompeTopTabMenu.CompeTopTabItem>();
        foreach (var name in new[] { "BattleLog", "Chat", "Member", "Mission" })
        {
            var button = Child<Button>(menu.gameObject, "tab" + name);
            var contents = Blank(menu.gameObject, "contents" + name);
            var list = Child(contents, "Main.Competition.Compe" + name + "List");
            Set(menu, "m_" + char.ToLower(name[0]) + name.Substring(1) + "List", list);
            tabs.Add(new Main.Competition.CompeTopTabMenu.CompeTopTabItem
            {
                BtnTab = button, SelectMark = Blank(button.gameObject, "select"), LockMark = Blank(button.gameObject, "lock"),
                Contents = contents, Scroll = Child<ScrollRect>(contents, "scroll"),
            });
        }
        Set(menu, "m_tabs", tabs.ToArray());
        // The top's parts, which the others name (the push manager updates the tab menu's lists).
        var parts = new List<Component> { menu };
        foreach (var part in new[] { "m_pushManager:CompeTopPushManager", "m_matchingManager:CompeTopMatchingManager", "m_entryCircle:CompeTopEntryCircle",
            "m_justJoinList:CompeTopJustJoinList", "m_mainButton:CompeTopMainButton", "m_btnExpansion:CompeTopBtnExpansion", "m_compeEnvironment:CompeTopEnvironment" })
        {
            var names = part.Split(':');
            var component = Child(top.gameObject, "Main.Competition." + names[1]);
            component.name = names[0];
            if (names[0] != "m_btnExpansion") Set(top, names[0], component);
            parts.Add(component);
        }
        // The result effect's animator: its win states' clips call the effect's steps (their events).
        var result = Child(top.gameObject, "Main.Competition.CompeTopResultEffect");
        Set(top, "m_resultEffect", result);
        var animator = Child<Animator>(result.gameObject, "m_animator");
        Set(result, "m_animator", animator);
        var clips = animator.gameObject.AddComponent<ClipEvents>();
        clips.animator = animator;
        clips.receiver = result;
        clips.triggers = new[] { "BlueTeamWin", "RedTeamWin" };
        clips.events = new[] { "PlayEffectKeyWinLose", "IncreasePoint", "PlayEffectSnowstorm", "PlayEffectTextWinLose" };
        WireTo(top.gameObject, parts.ToArray());
    }

    /// <summary>
    /// The events an animator's clips call (the controller is an asset, not shipped): when one of
    /// the triggers is set, the state it starts plays and calls the receiver's event methods in order.
    /// </summary>
    public sealed class ClipEvents : MonoBehaviour
    {
        public Animator animator;
        public Component receiver;
        public string[] triggers;
        public string[] events;

        void Update()
        {
            foreach (var trigger in triggers)
            {
                if (!animator.GetBool(trigger)) continue;
                animator.ResetTrigger(trigger);
                foreach (var e in events) receiver.GetType().GetMethod(e).Invoke(receiver, null);
            }
        }
    }

    /// <summary>A screen of the battle menu under the footer, named as the menu's fields name it.</summary>
    static Component Screen(Component footer, string script, string name)
    {
        var view = Child(footer.gameObject, script);
        if (view != null) view.gameObject.name = name;
        return view;
    }

    /// <summary>
    /// A room's member slots: a fixed list whose item shows a member; the fields named are put in a
    /// group of their own (the slot shows or hides the group).
    /// </summary>
    static Component Slots(GameObject parent, string name, string list, string item, params string[] grouped)
    {
        var panel = Child(parent, list);
        panel.gameObject.name = name;
        var slot = Template(panel, item);
        var group = Blank(slot.gameObject, "group");
        foreach (var field in grouped) Part(slot, group, field);
        return panel;
    }

    /// <summary>The object of a serialized field of owner (a GameObject, or one with the field's component), made under parent.</summary>
    static GameObject Part(Component owner, GameObject parent, string field)
    {
        var type = owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).FieldType;
        var go = Blank(parent, field);
        Set(owner, field, type == typeof(GameObject) ? go : (object)go.AddComponent(type));
        return go;
    }

    /// <summary>A view's tab buttons (its TabButton: the button and its selected mark), btnTab0, btnTab1, ...</summary>
    static Array Tabs(Component view, int count)
    {
        var tabs = Array.CreateInstance(view.GetType().GetNestedType("TabButton"), count);
        for (int i = 0; i < count; i++)
        {
            var tab = Activator.CreateInstance(tabs.GetType().GetElementType());
            var button = Child<Button>(view.gameObject, "btnTab" + i);
            Set(tab, "button", button);
            Set(tab, "selected", Blank(button.gameObject, "selected"));
            tabs.SetValue(tab, i);
        }
        return tabs;
    }

    /// <summary>
    /// A button of the owner (a field) that calls a public handler of target when tapped, as the
    /// scene wires it (with an int argument when one is given).
    /// </summary>
    static void Wire(Component owner, string button, Component target, string method, params int[] arguments)
    {
        var b = (Button)owner.GetType().GetField(button, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)?.GetValue(owner);
        if (b == null)
        {
            b = Child<Button>(owner.gameObject, button);
            Set(owner, button, b);
        }
        var wire = owner.gameObject.AddComponent<Wired>();
        wire.button = b;
        wire.target = target;
        wire.method = method;
        wire.arguments = arguments;
    }

    /// <summary>
    /// A call the scene file keeps on a button (a persistent listener): it is copied with the button
    /// when a list clones its item, and is added after the item's own handlers when it starts.
    /// </summary>
    public sealed class Wired : MonoBehaviour
    {
        public Button button;
        public Component target;
        public string method;
        public int[] arguments;

        void Start()
        {
            var handler = target.GetType().GetMethod(method, Array.ConvertAll(arguments, a => typeof(int)));
            button.onClick.AddListener(() => handler.Invoke(target, Array.ConvertAll(arguments, a => (object)a)));
        }
    }
}
