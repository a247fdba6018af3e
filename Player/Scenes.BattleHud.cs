// The battle scene's heads-up parts (Game): each hero's name plate (made per hero from its prefab,
// kept in depth order by the name sorter), the top and bottom bars that slide in and out, the stage
// and song panel, the battle tips (a window faded in and out), the allies' HP panel, and the UI root's
// dash text (the hero action's text).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void GameHud(GameObject game)
    {
        // The name plates: a plate per registered hero on a screen rect, placed over its hero through the main camera.
        var names = Blank(game, "AcBattleGuiPlayerNameManager");
        names.AddComponent<RectTransform>();
        var plates = Add(names, "AcBattleGuiPlayerNameManager");
        Set(plates, "m_pfbPlayerName", Resources.Load<GameObject>("Scene/PlayerName"));
        Set(plates, "m_gameCamera", MainCamera(game));
        Child(game, "AcBattleGuiNameSorter");

        // The top and bottom bars: tween group 0 slides each in from off screen (forward) and out (reverse).
        SlideBar(game, "AcBattleGuiHeader", 100f);
        SlideBar(game, "AcBattleGuiFooter", -100f);

        // The stage and song panel; the players-preparing count shows only in an online matched battle (no custom room).
        var stage = Child(game, "AcBattleGuiStageAndSong");
        var prepare = Blank(stage.gameObject, "PrepareWait");
        prepare.SetActive(false);
        Set(stage, "m_goPrepareWait", prepare);

        // The battle tips: a window, unseen until it opens with one tip at a time, and the tips' texts. The open list
        // fades it in and, before the tip's 2 s end, out again (its end marks the window closed); the close list fades it out.
        var advice = Child(game, "AcBattleGuiAdvice");
        var window = Blank(advice.gameObject, "Window");
        window.AddComponent<CanvasGroup>().alpha = 0f;
        Set(advice, "m_txtAnnounce", Child<Text>(window, "Announce"));
        Set(advice, "m_twOpenCloseList", new uTools.uTweener[] { Prefabs.Fade(window, 1f, 1.6f, 0.2f), Prefabs.Fade(window, 0f, 0f, 0.2f) });
        Set(advice, "m_twCloseList", new uTools.uTweener[] { Prefabs.Fade(window, 1f, 0f, 0.2f) });
        Set(Child(advice.gameObject, "AcMasterDataTextLoader"), "m_loadingTextGroup", TEXT_GROUP_INDEX.BATTLE_TIPS);

        // The allies' panel: an HP gauge slot for each of the two team mates (blank art).
        Child(game, "AcBattleGuiAllyHeroManager");

        // The UI root (found by its tag) with the operation window's dash text, where a hero with a hero action writes the action's text.
        var uiRoot = Blank(game, "MainUIRoot");
        uiRoot.tag = "MainUIRoot";
        Child<Text>(Blank(Blank(Blank(uiRoot, "CanvasCompass"), "Stick"), "OperationWindow"), "TextDash");
    }

    /// <summary>A sliding bar's script with its bar (a screen rect) and the one slide tween as its tween group 0.</summary>
    static void SlideBar(GameObject game, string script, float offY)
    {
        var part = Child(game, script);
        var bar = Blank(part.gameObject, "Bar");
        bar.AddComponent<RectTransform>();
        var slide = bar.AddComponent<uTools.uTweenAnchoredPosition>();
        slide.from = new Vector2(0, offY);
        slide.duration = 0.3f;
        slide.enabled = false;
        var group = Add(bar, "AcUguiTweenGroup");
        Set(group, "TweenList", new uTools.uTweener[] { slide });
        var list = Add(part.gameObject, "AcUguiTweenGroupList");
        var groups = Array.CreateInstance(group.GetType(), 1);
        groups.SetValue(group, 0);
        Set(list, "TweenGroupList", groups);
        Set(part, "m_twGroupList", list);
    }
}
