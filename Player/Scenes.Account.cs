// The Main scene's account and gacha parts: the account views opened from home (profile, chat
// phrases, level perks, battle analysis, records, hero report), the Hero and Card tabs, the hero
// profile with its medal slots, the gacha result views and the card image the card results show,
// and the deck change, card filter and medal windows.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MainAccount(GameObject main, Component footer, Component windows)
    {
        if (footer == null || windows == null) return;
        Child(main, "Main.World.CardImageControl");
        ChangeDeckCardWindow(windows);
        CardFilterWindow(windows);
        MedalChangeWindow(windows);
        CardTab(footer);
        HeroTab(main, footer);
        GachaResults(main, footer);
        AccountViews(main, footer);
    }

    // ---- views opened from home ----

    /// <summary>
    /// The account views, each with the parts its code reads; home's buttons open the profile, the
    /// phrase slots, the level perks and the battle analysis, which opens the records and the hero report.
    /// </summary>
    static void AccountViews(GameObject main, Component footer)
    {
        var home = footer.GetComponentInChildren<Main.Sns.SNSHomeView>(true);
        var profile = Child(main, "Main.Account.Profile.ProfileView");
        Set(profile, "nameField", Child<InputField>(profile.gameObject, "nameField"));
        Set(profile, "btnSubmit", Child<Button>(profile.gameObject, "btnSubmit"));
        var icons = Child(profile.gameObject, "Main.Account.Profile.ProfileIconList");
        var icon = Template(icons, "Main.Account.Profile.ProfileIconComponent");
        Set(icon, "profileView", profile);
        Set(profile, "profileIconList", icons);

        var phrases = Child(main, "Main.Account.Phrase.PhraseSlotView");
        var phraseList = Child(main, "Main.Account.Phrase.PhraseListView");
        foreach (var slotList in new[] { "phraseAllSlot", "phraseBattleSlot" })
        {
            var list = Child(phrases.gameObject, "Main.Account.Phrase.PhraseSlot");
            list.name = slotList;
            var slot = Template(list, "Main.Account.Phrase.PhraseSlotComponent");
            Set(slot, "PhraseSlotView", phrases);
            var select = Child<Button>(slot.gameObject, "btnSelect");
            select.onClick.AddPersistentListener(phraseList, "Show");   // a slot opens the phrases to pick from
            Set(slot, "btnSelect", select);
            Set(phrases, slotList, list);
        }
        Set(phrases, "tabButtonPanel", Tabs(phrases.gameObject, 2));   // two pages of slots
        var picks = Child(phraseList.gameObject, "Main.Account.Phrase.PhraseList");
        Template(picks, "Main.Account.Phrase.PhraseListComponent");
        Set(phraseList, "phraseList", picks);
        Set(phraseList, "tabButtonPanel", Tabs(phraseList.gameObject, 2));   // chat and battle phrases

        var account = Child(main, "Main.Account.Account.AccountView");
        var perks = Child(account.gameObject, "Main.Account.Account.RightPanel");
        Template(perks, "Main.Account.Account.RightComponent");
        Set(account, "panel", perks);

        var analyze = Child(main, "Main.Account.Analyze.AnalyzeBattleView");
        var records = Child(main, "Main.Account.Analyze.BattleRecordView");
        var recordList = Child(records.gameObject, "Main.Account.Analyze.BattleRecordPanel");
        Template(recordList, "Main.Account.Analyze.BattleRecordComponent");
        Set(records, "battleRecordPanel", recordList);
        var report = Child(main, "Main.Account.Analyze.HeroReportView");
        var reportList = Child(report.gameObject, "Main.Account.Analyze.HeroReportPanel");
        var reportRow = Template(reportList, "Main.Account.Analyze.HeroReportComponent");
        // Five value columns, each on a background image; normal and best colour and font size.
        var values = new Text[5];
        for (int i = 0; i < values.Length; i++)
            values[i] = Child<Text>(Child<Image>(reportRow.gameObject, "value" + i).gameObject, "txtValue");
        Set(reportRow, "txtValues", values);
        Set(report, "heroReportPanel", reportList);
        Set(report, "colText", new[] { Color.white, Color.yellow });
        Set(report, "fontSize", new[] { 24, 28 });
        Open(analyze.gameObject, "btnBattleRecord", records);
        Open(analyze.gameObject, "btnHeroReport", report);

        if (home == null) return;
        Open(home.gameObject, "btnProfile", profile);
        Open(home.gameObject, "btnPhrase", phrases);
        Open(home.gameObject, "btnAccount", account);
        Open(home.gameObject, "btnAnalyze", analyze);
    }

    // ---- the Hero tab and the hero profile ----

    /// <summary>
    /// The Hero tab: the hero list, a row per hero whose one button picks it. The footer's hero profile
    /// event opens the hero profile: name, type, costume icons (from a template), four medal slots.
    /// </summary>
    static void HeroTab(GameObject main, Component footer)
    {
        var tab = Child(footer.gameObject, "Main.Account.Hero.HeroListView");
        tab.name = "topViewHero";
        Set(footer, "topViewHero", tab);
        var list = Child(tab.gameObject, "Main.Battle.Rank.HeroListPanel");
        var row = Template(list, "Main.Battle.Rank.HeroListPanelComponent");
        Set(row, "selectButton", Child<Button>(row.gameObject, "selectButton"));
        Set(tab, "panel", list);

        var profile = Child(main, "Main.Zalvaza.HeroProfileView");
        var onProfile = new UnityEngine.Events.UnityEvent();
        onProfile.AddListener(Handler(profile, "Show"));
        Set(footer, "OnGoToHeroProfileView", onProfile);
        var costumes = Blank(profile.gameObject, "Variation");
        var scroll = Child<ScrollRect>(costumes, "m_ScrollRect");
        scroll.gameObject.AddComponent<RectTransform>();
        var icons = Blank(scroll.gameObject, "m_ItemParent");
        icons.AddComponent<RectTransform>();
        var costume = Blank(costumes, "m_DefaultItem");
        var variation = costume.AddComponent<HeroVariationIcon>();
        variation.m_Button = Child<Button>(costume, "m_Button");
        variation.m_FaceIcon = Child<Image>(costume, "m_FaceIcon");
        variation.m_Cursor = Child<Image>(costume, "m_Cursor");
        variation.m_Arrow = Child<Image>(costume, "m_Arrow");
        Set(profile, "m_Variation", new Main.Zalvaza.HeroProfileView.Variation
        {
            m_DefaultItem = costume, m_ItemParent = icons, m_ScrollRect = scroll, m_OffsetSpace = Blank(costumes, "m_OffsetSpace"),
            m_ArrowLeft = Blank(costumes, "m_ArrowLeft"), m_ArrowRight = Blank(costumes, "m_ArrowRight"),
        });
        var medals = new List<Main.Zalvaza.HeroProfileView.Medal.Item>();
        for (int i = 0; i < 4; i++)
        {
            var slot = Child<Button>(profile.gameObject, "medal" + i);
            var animator = slot.gameObject.AddComponent<Animator>();
            var events = slot.gameObject.AddComponent<Main.Zalvaza.MedalAnimationEvent>();
            // The medal animation's clip ends with its event that sets the new medal's image.
            var clips = slot.gameObject.AddComponent<ClipEvents>();
            clips.animator = animator;
            clips.receiver = events;
            clips.triggers = new[] { "Go To Play" };
            clips.events = new[] { "SetupImage" };
            medals.Add(new Main.Zalvaza.HeroProfileView.Medal.Item
            {
                m_Button = slot, m_ImageBG = Child<Image>(slot.gameObject, "m_ImageBG"), m_ImageIcon = Child<Image>(slot.gameObject, "m_ImageIcon"),
                m_ImageLevelBase = Child<Image>(slot.gameObject, "m_ImageLevelBase"), m_TextLevel = Child<Text>(slot.gameObject, "m_TextLevel"),
                m_Animator = animator, m_AnimationEvent = events,
                m_AnimatorSameColor = Child<Animator>(slot.gameObject, "m_AnimatorSameColor"),
            });
        }
        Set(profile, "m_Medal", new Main.Zalvaza.HeroProfileView.Medal { m_Items = medals });
    }

    // ---- the Card tab ----

    /// <summary>
    /// The Card tab: the card list of the main deck, a row of four cards (or a rank header) per
    /// list entry laid out with its margins, each card a cell with its markers; tapping a card opens
    /// the edit window under its row (its parameter panel grows with a tween), whose buttons put the
    /// card into a deck or try it. The display setting sorts the list; the filter button opens the filter.
    /// </summary>
    static void CardTab(Component footer)
    {
        var tab = Child(footer.gameObject, "Main.Account.DeckEdit.EditDeckView2");
        tab.name = "topViewCard";
        Set(footer, "topViewCard", tab);
        var list = Child(tab.gameObject, "Main.Account.DeckEdit.CardList");
        list.gameObject.AddComponent<RectTransform>();
        Set(list, "scrollRect", ScrollView(list.gameObject));
        Set(tab, "cardList", list);

        var row = Template(list, "Main.Account.DeckEdit.CardRow");
        row.gameObject.AddComponent<EasyLayout.EasyLayout>();
        Set(row, "editDeckView", tab);
        var cells = Child(row.gameObject, "Main.Account.DeckEdit.CardListRow");
        cells.name = "cardListRow";
        cells.gameObject.AddComponent<RectTransform>();
        Set(cells, "m_CardRow", row);
        Set(row, "cardListRow", cells);
        Set(row, "m_CardListRowTrans", cells.transform);
        var cell = Template(cells, "Main.Account.DeckEdit.CardListCell");
        Set(cell, "btnSelect", Child<Button>(cell.gameObject, "btnSelect"));
        foreach (var marker in new[] { "m_ImgNewPrefab", "m_ImgSelectedPrefab", "m_ImgUsingPrefab", "m_ImgBrakeablePrefab", "m_ImgBrakeablePrefabLow", "m_ImgLockPrefab" })
        {
            var prefab = Blank(cell.gameObject, marker);
            prefab.AddComponent<RectTransform>();
            prefab.SetActive(false);
            Set(cell, marker, prefab);
        }

        // The rank header is a prefab the row instantiates and reads its Text from (a clone of an inactive template had none).
        Set(row, "m_SeparaterPrefab", Resources.Load<GameObject>("Scene/CardSeparator"));
        var window = Blank(row.gameObject, "m_CardEditWindowPrefab");
        window.AddComponent<RectTransform>();
        window.SetActive(false);
        var edit = Add(window, "Main.Account.DeckEdit.CardEditWindow2");
        var panel = Child(window, "Main.Common.CardParamPanel");
        panel.gameObject.AddComponent<uTools.uTweenScaleExt>();
        panel.gameObject.AddComponent<LayoutElement>();
        Set(panel, "cardInfoSize", panel.gameObject.AddComponent<RectTransform>());
        Set(edit, "cardParamPanel", panel);
        Set(edit, "btnChange", Child<Button>(window, "btnChange"));
        Set(edit, "btnTrial", Child<Button>(window, "btnTrial"));
        Set(row, "m_CardEditWindowPrefab", window);

        var display = Child(tab.gameObject, "Main.Account.CardDisplaySetting");
        var sort = new Main.Account.CardDisplaySetting.SortCardEvent();
        sort.AddListener(((Main.Account.DeckEdit.EditDeckView2)tab).OnSortCard);
        Set(display, "onSortCard", sort);
        Child<Button>(display.gameObject, "btnSort").onClick.AddListener(Handler(display, "OnSort"));
        Child<Button>(tab.gameObject, "btnFilter").onClick.AddListener(Handler(tab, "OnClickFilter"));
    }

    // ---- gacha ----

    /// <summary>
    /// What the Gacha tab's draws lead to: a multi card draw to its result grid (whose "again"
    /// draws again), a hero draw to the hero's result; the hero gacha and ticket lists' rows.
    /// </summary>
    static void GachaResults(GameObject main, Component footer)
    {
        var gacha = footer.GetComponentInChildren<Main.Zalvaza.MenuListView>(true);
        var single = footer.GetComponentInChildren(GameAssembly.GetType("Main.Zalvaza.CardGacha.CardGachaResultView"), true);
        if (gacha == null || single == null) return;
        var multi = Child(main, "Main.Zalvaza.CardGacha.MultipleGachaResultView");
        var cards = Child(multi.gameObject, "Main.Zalvaza.CardGacha.MultipleGachaCardPanel");
        var card = Template(cards, "Main.Zalvaza.CardGacha.MultipleGachaCardComponent");
        Set(card, "cardGachaResultView", single);
        Set(card, "txtLimitBreak", Child<Text>(Blank(card.gameObject, "limitBreak"), "txtLimitBreak"));   // shown with its badge
        Set(multi, "panel", cards);
        var hero = Child(main, "Main.Zalvaza.HeroGacha.GachaResultView");
        foreach (var view in new Component[] { gacha, multi })
        {
            Set(view, "onResPlayCardGachaSingle", Event(single));
            Set(view, "onResPlayCardGachaMulti", Event(multi));
            Set(view, "onResPlayHeroGacha", Event(hero));
        }

        var heroes = Child(gacha.gameObject, "Main.Zalvaza.HeroGacha.GachaList");
        heroes.name = "heroGachaList";
        var item = Template(heroes, "Main.Zalvaza.HeroGacha.GachaComponent");
        var play = Child<Button>(item.gameObject, "btnPlay1");
        play.image = play.gameObject.AddComponent<Image>();
        Set(item, "btnPlay1", play);
        Set(item, "imgPriceIcon", new Sprite[2]);   // money, ticket
        Set(item, "imgBtnTarget", new Sprite[2]);   // per button style: normal, paid only
        Set(item, "colBtnWindow", new Color[2]);
        Set(item, "colHatching", new Color[2]);
        Set(item, "txtBalloon", Child<Text>(Blank(item.gameObject, "balloon"), "txtBalloon"));
        Set(item, "menuListView", gacha);
        Set(gacha, "heroGachaList", heroes);
        foreach (var tickets in new[] { "ticketList", "cardTicketList" })
        {
            var ticketList = Child(gacha.gameObject, "Main.Zalvaza.HeroGacha.TicketList");
            ticketList.name = tickets;
            Template(ticketList, "Main.Zalvaza.HeroGacha.TicketComponent");
            Set(gacha, tickets, ticketList);
        }
    }

    // ---- windows ----

    /// <summary>
    /// Puts a card into a deck slot: a button per deck (its width tweened), the deck's four slots, the
    /// card's preview, and per parameter (attack, guard, life) four bars, the last two markers under
    /// one parent; the up and down colours.
    /// </summary>
    static void ChangeDeckCardWindow(Component windows)
    {
        var window = Once(windows, "Main.Windows.ChangeDeckCard");
        var decks = Child(window.gameObject, "Main.Windows.ChangeDeckCard_DeckButtonList");
        var deck = Template(decks, "Main.Windows.ChangeDeckCard_DeckButton");
        deck.gameObject.AddComponent<uTools.uTweenScale>();
        Set(deck, "changeDeckCard", window);
        Set(window, "deckButtonList", decks);
        var slots = Child(window.gameObject, "Main.Windows.ChangeDeckCard_CardList");
        slots.name = "cardList";
        var slot = Template(slots, "Main.Windows.ChangeDeckCard_Card");
        Set(slot, "changeDeckCard", window);
        Set(slot, "btnSelect", Child<Button>(slot.gameObject, "btnSelect"));
        Set(slot, "txtLimitBrake", Child<Text>(Blank(slot.gameObject, "limitBreak"), "txtLimitBrake"));
        Set(window, "cardList", slots);
        Set(window, "txtLimitBreakRep", Child<Text>(Blank(window.gameObject, "limitBreakRep"), "txtLimitBreakRep"));
        foreach (var param in new[] { "imgAttack", "imgGuard", "imgLife" })
        {
            var bars = new Image[4];
            bars[0] = Child<Image>(window.gameObject, param + "Over");
            bars[1] = Child<Image>(window.gameObject, param + "Base");
            var markers = Blank(window.gameObject, param + "Markers");
            bars[2] = Child<Image>(markers, "up");
            bars[3] = Child<Image>(markers, "down");
            Set(window, param, bars);
        }
        Set(window, "colUpDown", new[] { Color.green, Color.red });
        var skills = new Text[4];
        for (int i = 0; i < skills.Length; i++) skills[i] = Child<Text>(window.gameObject, "txtSkillName" + i);
        Set(window, "txtSkillName", skills);
        Set(window, "btnSubmit", Child<Button>(window.gameObject, "btnSubmit"));
    }

    static void CardFilterWindow(Component windows)
    {
        var window = Once(windows, "Main.Windows.CardFilter");
        Set(window, "btnSubmit", Child<Button>(window.gameObject, "btnSubmit"));
    }

    /// <summary>The medal window: the slot's medal with its two ability rows, the two medal counts (the hero's, the free ones).</summary>
    static void MedalChangeWindow(Component windows)
    {
        var window = Once(windows, "MedalChangeDialog");
        var abilities = new List<MedalChangeDialog.Equipment.Ability>();
        for (int i = 0; i < 2; i++)
            abilities.Add(new MedalChangeDialog.Equipment.Ability { m_Ability = Child<Text>(window.gameObject, "m_Ability" + i), m_Value = Child<Text>(window.gameObject, "m_Value" + i) });
        Set(window, "m_Equipment", new MedalChangeDialog.Equipment { m_Abilitys = abilities });
        var counts = new List<MedalChangeDialog.Possession.Medal>();
        for (int i = 0; i < 2; i++)
            counts.Add(new MedalChangeDialog.Possession.Medal { m_Name = Child<Text>(window.gameObject, "m_Name" + i), m_Value = Child<Text>(window.gameObject, "m_Count" + i) });
        Set(window, "m_Possession", new MedalChangeDialog.Possession { m_Medals = counts });
        Set(window, "m_ButtonDecide", Child<Button>(window.gameObject, "m_ButtonDecide"));
    }

    // ---- helpers ----

    /// <summary>A button under parent that shows the view.</summary>
    static void Open(GameObject parent, string button, Component view)
    {
        Child<Button>(parent, button).onClick.AddListener(Handler(view, "Show"));
    }

    static UnityEngine.Events.UnityEvent Event(Component view)
    {
        var e = new UnityEngine.Events.UnityEvent();
        e.AddListener(Handler(view, "Show"));
        return e;
    }

    /// <summary>A tab panel with count tab buttons (tab0, tab1, ...).</summary>
    static Component Tabs(GameObject parent, int count)
    {
        var tabs = Child(parent, "Main.Common.TabButtonPanel");
        var buttons = new Button[count];
        for (int i = 0; i < count; i++) buttons[i] = Child<Button>(tabs.gameObject, "tab" + i);
        Set(tabs, "tabButtons", buttons);
        return tabs;
    }

    /// <summary>A scroll view under parent with its content.</summary>
    static ScrollRect ScrollView(GameObject parent)
    {
        var scroll = Child<ScrollRect>(parent, "scrollRect");
        scroll.gameObject.AddComponent<RectTransform>();
        var content = Blank(scroll.gameObject, "content");
        scroll.content = content.AddComponent<RectTransform>();
        return scroll;
    }
}
