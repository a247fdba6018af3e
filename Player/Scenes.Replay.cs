// The Game scene's replay and spectate parts: the watch screen (team rows, camera toggles, UI
// button, hero details) with its panel of every player's info, the replay's speed and camera
// buttons, the result window's next-replay button, and the word table the replay checks its
// players' names with.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void GameReplay(GameObject game)
    {
        // The word table sits with the battle's tables (kept across scenes).
        var tables = GameObject.Find("AcStaticSystem");
        if (tables != null && tables.transform.Find("MasterData") != null && Object.FindObjectOfType(GameAssembly.GetType("AcMasterDataNgword")) == null)
            Add(tables.transform.Find("MasterData").gameObject, "AcMasterDataNgword");

        var watch = Child(game, "AcBattleGuiBattleWatch");
        if (watch != null)
        {
            var ui = Child<Button>(watch.gameObject, "btnUI");
            ui.onClick.AddListener(Handler(watch, "ToggleUI"));
            Set(watch, "m_txtUIButton", Child<Text>(ui.gameObject, "Text"));
            var upper = Blank(watch.gameObject, "Upper");
            var lower = Blank(watch.gameObject, "Lower");
            var other = Blank(watch.gameObject, "Other");
            Set(watch, "m_goUpperUI", new[] { upper });
            Set(watch, "m_goLowerUI", new[] { lower });
            Set(watch, "m_goOtherUI", new[] { other });
            // The camera toggles are one group: the one turned on is the camera.
            var cameraGroup = other.AddComponent<ToggleGroup>();
            foreach (var camera in new[] { "Live", "Hero", "Overhead" })
            {
                var toggle = Child<Toggle>(other, "tgl" + camera + "Camera");
                toggle.group = cameraGroup;
                Set(watch, "m_toggle" + camera + "Camera", toggle);
            }
            foreach (var team in new[] { "blue", "red" })
            {
                var rows = Rows(upper, "AcBattleGuiBattleWatchHeroInfo", team + "Hero", 3, row =>
                {
                    row.gameObject.AddComponent<Toggle>();
                    row.gameObject.AddComponent<Image>();
                    Set(row, "m_selectedImage", Child<Image>(row.gameObject, "selected"));
                    Set(row, "m_selectedArrow", Child<Image>(row.gameObject, "arrow"));
                });
                Set(watch, "m_" + team + "TeamInfoList", rows);
            }
            Set(watch, "m_heroDetailBlue", PlayerInfo(lower, "heroDetailBlue"));
            Set(watch, "m_heroDetailRed", PlayerInfo(lower, "heroDetailRed"));

            Child(other, "AcBattleGuiReplaySpeedButton");
            var cameraButton = Child(other, "AcBattleGuiReplayCameraButton");
            cameraButton.gameObject.AddComponent<Button>().onClick.AddListener(Handler(cameraButton, "changeType"));
            Set(cameraButton, "m_txtCameraType", Child<Text>(cameraButton.gameObject, "Text"));
        }

        // The result window's replay part: the next replay's button and its countdown.
        var result = game.GetComponentInChildren(GameAssembly.GetType("AcBattleGuiResultInfo"), true);
        if (result != null)
        {
            var window = Blank(result.gameObject, "m_goReplayWindow");
            Set(result, "m_goReplayWindow", window);
            Child<Button>(window, "btnAutoReplay").onClick.AddListener(Handler(result, "OnButtonAutoReplay"));
            Set(result, "m_imgAutoReplayDelay", Child<Image>(window, "m_imgAutoReplayDelay"));
        }

        // The panel (shown with the watch screen) slides open and closed; the footer fades the other way.
        var panelObject = Blank(watch != null ? watch.gameObject : game, "AcBattleGuiBattleWatchPanel");
        // Its open position lies above where the panel is laid out (closed).
        panelObject.AddComponent<uTools.uTweenAnchoredPosition>().to = new Vector2(0, 300);
        var panel = Add(panelObject, "AcBattleGuiBattleWatchPanel");
        if (panel != null)
        {
            var pull = Child<Button>(panelObject, "ReplayPanelPullButton");
            Set(panel, "ReplayPanelPullButton", pull);
            Set(panel, "m_txtPullButton", Child<Text>(pull.gameObject, "Text"));
            Set(panel, "footerTweenAlpha", Child<uTools.uTweenAlpha>(panelObject, "footer"));
            foreach (var team in new[] { "Blue", "Red" })
                Set(panel, team + "TeamPlayerInfos", Rows(panelObject, "AcBattleGuiReplayPlayerInfo", team + "Player", 3, info => PlayerInfoParts(info)));
        }
    }

    /// <summary>A serialized field's value, as the scene file holds it.</summary>
    static object Field(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        return null;
    }

    /// <summary>count children of parent with the script, as an array of its type, each made up by fill.</summary>
    static System.Array Rows(GameObject parent, string script, string name, int count, System.Action<Component> fill)
    {
        var array = System.Array.CreateInstance(GameAssembly.GetType(script), count);
        for (int i = 0; i < count; i++)
        {
            var item = Child(parent, script);
            item.gameObject.name = name + i;
            fill(item);
            array.SetValue(item, i);
        }
        return array;
    }

    static Component PlayerInfo(GameObject parent, string name)
    {
        var info = Child(parent, "AcBattleGuiReplayPlayerInfo");
        info.gameObject.name = name;
        PlayerInfoParts(info);
        return info;
    }

    /// <summary>A player's info: four cards with their fade and rarity, the stats, and the params shown with or without a player.</summary>
    static void PlayerInfoParts(Component info)
    {
        var cards = new GameObject[4];
        var rarities = new GameObject[4];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i] = Child<Image>(info.gameObject, "card" + i).gameObject;
            cards[i].AddComponent<uTools.uTweenAlpha>();
            rarities[i] = Child<Image>(info.gameObject, "rarity" + i).gameObject;
        }
        Set(info, "CardImageObjects", cards);
        Set(info, "CardRarityObjects", rarities);
        Set(info, "PlayerParams", new[] { Blank(info.gameObject, "params") });
        Set(info, "NoDataParams", new[] { Blank(info.gameObject, "noData") });
    }
}
