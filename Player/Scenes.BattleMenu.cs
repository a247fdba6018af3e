// The Battle menu's part of the Main scene: the screens its buttons open, beside its top view under
// the footer as the scene holds them (matching, rooms, stages and rules, the single challenge board,
// ranking, replays), the waiting screen's mini game, and the competitions' views, effects and windows.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MainBattleMenu(GameObject main, Component footer, Component windows)
    {
        if (footer == null) return;
        var menu = footer.transform.Find("topViewBattle");
        Child(main, "AcMiniGameManager");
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

        // The stage list: choosing a stage (or a random one) goes on to the custom room; its rule
        // button opens the rule editor.
        var stages = Screen(footer, "Main.Battle.Custom.StageListView", "stageListView");
        if (stages != null && custom != null)
        {
            var panel = Child(stages.gameObject, "Main.Battle.Custom.StagePanel");
            Set(stages, "panel", panel);
            Wire(Template(panel, "Main.Battle.Custom.StageComponent"), "btnSelect", custom, "Show");
            var random = Child<Button>(stages.gameObject, "btnRandomStage");
            Set(stages, "btnRandomStage", random);
            Wire(stages, "btnRandomStage", custom, "Show");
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
            var tabs = Array.CreateInstance(ranking.GetType().GetNestedType("TabButton"), 3);
            for (int i = 0; i < tabs.Length; i++)
            {
                var tab = Activator.CreateInstance(tabs.GetType().GetElementType());
                var button = Child<Button>(ranking.gameObject, "btnTab" + i);
                Set(tab, "button", button);
                Set(tab, "selected", Blank(button.gameObject, "selected"));
                tabs.SetValue(tab, i);
            }
            Set(ranking, "btnTab", tabs);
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
                    // A player row's colours: blue team, red team.
                    var row = Template(players, "Main.Battle.Replay.PlayerComponent");
                    foreach (var colours in new[] { "teamFont", "background", "backgroundLine" }) Set(row, colours, new Color[2]);
                }
            }
        }
        if (windows != null)
            foreach (var window in new[] { "Main.Windows.InviteBattleRoom", "Main.Windows.CompeSearch", "Main.Windows.CompeSelectPrize", "Main.Windows.InputPassword", "Main.Windows.InputComment" })
                Once(windows, window);
        if (menu != null)
        {
            if (ranking != null) Child<Button>(menu.gameObject, "btnRanking").onClick.AddListener(Handler(ranking, "Show"));
            if (replays != null) Child<Button>(menu.gameObject, "btnReplay").onClick.AddListener(Handler(replays, "Show"));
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

    /// <summary>A button of the owner (a field) that calls a public handler of target when tapped, as the scene wires it.</summary>
    static void Wire(Component owner, string button, Component target, string method)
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

        void Start()
        {
            button.onClick.AddListener(Handler(target, method));
        }
    }
}
