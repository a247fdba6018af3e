// The config area's parts of the scenes: the settings window (AcConfigMenueWindow) that Main and the
// battle both hold, with its rows and the menu button that opens it, and the persistent objects of
// the platform sign-in and account link.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The platform login data, the account-link controller and its notice panel (confirm,
    /// success, failure, already linked) with the panel's buttons.
    /// </summary>
    static partial void StaticsConfig(GameObject root)
    {
        Child(root, "AcHspData");
        Child(root, "AcIdpMappingController");
        var dialog = Child(root, "AcIdpMappingGuiConfirmDialog");
        if (dialog == null) return;
        var panel = TweenPanel(dialog, "Panel");
        Set(dialog, "m_twTarget", panel.GetComponent(GameAssembly.GetType("AcTweenTarget")));
        Set(dialog, "m_twgrpOpenClose", panel.GetComponent(GameAssembly.GetType("AcUguiTweenGroup")));
        Set(dialog, "m_txtTitle", Child<Text>(panel, "m_txtTitle"));
        Set(dialog, "m_txtDetail", Child<Text>(panel, "m_txtDetail"));
        var ok = ConfigButton(dialog, panel, "m_btnOk", "OnButtonOk");
        Set(dialog, "m_btnOk", ok);
        Set(dialog, "m_txtOk", Child<Text>(ok.gameObject, "Text"));
        Set(dialog, "m_btnOkFacebook", Child<Button>(panel, "m_btnOkFacebook"));
        Set(dialog, "m_btnCancel", ConfigButton(dialog, panel, "m_btnCancel", "OnButtonCancel"));
        Set(dialog, "m_btnRevert", ConfigButton(dialog, panel, "m_btnRevert", "OnButtonRevert"));
        Set(dialog, "m_btnOverride", ConfigButton(dialog, panel, "m_btnOverride", "OnButtonOverride"));
    }

    static partial void MainConfig(GameObject main, Component footer, Component windows)
    {
        ConfigWindow(main);
    }

    static partial void GameConfig(GameObject game)
    {
        ConfigWindow(game);
    }

    /// <summary>
    /// The settings window under the scene's root, and the menu button that opens it. The window's
    /// panel is its tween target and carries its open/close tween; under the panel, the close and
    /// exit buttons and a row per setting. Rows that only the home screen offers (account link,
    /// transfer, clear cache) and the exit (retire) button that only the battle offers say so with
    /// their scene flags (AcConfigMenuContentEnable).
    /// </summary>
    static void ConfigWindow(GameObject root)
    {
        var menu = Child(root, "AcBattleGuiMenuButton");
        if (menu != null) menu.gameObject.AddComponent<Button>().onClick.AddListener(Handler(menu, "OnButtonMenu"));
        var window = Once(root.transform, "AcConfigMenueWindow");
        if (window == null) return;
        var panel = TweenPanel(window, "Panel");
        var targets = window.gameObject.AddComponent(GameAssembly.GetType("AcTweenTargetList"));
        var target = panel.GetComponent(GameAssembly.GetType("AcTweenTarget"));
        var list = Array.CreateInstance(target.GetType(), 1);
        list.SetValue(target, 0);
        Set(targets, "TweenTargetList", list);
        Set(window, "m_twtgtList", targets);
        Set(window, "m_twgrpOpenClose", panel.GetComponent(GameAssembly.GetType("AcUguiTweenGroup")));
        ConfigButton(window, panel, "btnClose", "OnClose");
        SceneFlags(ConfigButton(window, panel, "btnExit", "OnExit").gameObject, false);

        var sound = Row(panel, "SoundVolume", null);
        foreach (var item in new[] { "SE", "BGM", "Voice", "SystemVoice" })
        {
            var parts = new AcConfigMenuContentSoundVolume.Item();
            var go = Blank(sound.gameObject, item);
            parts.m_ButtonDown = Child<Button>(go, "m_ButtonDown");
            parts.m_ButtonUp = Child<Button>(go, "m_ButtonUp");
            parts.m_TextVolume = Child<Text>(go, "m_TextVolume");
            Set(sound, "m_Item" + item, parts);
        }
        foreach (var name in new[] { "QualityLevel", "TurnAroundSpeed" })
        {
            var row = Row(panel, name);
            Set(row, "m_btnDown", ConfigButton(row, row.gameObject, "m_btnDown", "OnDown"));
            Set(row, "m_btnUp", ConfigButton(row, row.gameObject, "m_btnUp", "OnUp"));
        }
        var compass = Row(panel, "CompassPos");
        ConfigButton(compass, compass.gameObject, "m_btnDown", "OnDown");
        ConfigButton(compass, compass.gameObject, "m_btnUp", "OnUp");
        foreach (var name in new[] { "CameraAutoReset", "CameraReverseLR", "MinimapRotate", "TopUIOffset", "BottomUIOffset", "VisibleFriend" })
        {
            var row = Row(panel, name);
            ConfigButton(row, row.gameObject, "btnSwitch", "OnSwitch");
        }
        var notification = Row(panel, "LocalNotification", "m_TextTimeReward");
        ConfigButton(notification, notification.gameObject, "btnTimeReward", "OnButtonTimeReward");

        var cache = Child(panel, "AcConfigMenuContentClearAssetCache");
        cache.name = "ClearAssetCache";
        ConfigButton(cache, cache.gameObject, "btnClearCache", "ClearCache");
        SceneFlags(cache.gameObject, true);

        var achievement = Row(panel, "Achievement", null);
        ConfigButton(achievement, achievement.gameObject, "btnAchievement", "OnButton");

        var link = Child(panel, "AcConfigMenuContentAccountLink");
        link.name = "AccountLink";
        Set(link, "m_txtValue", Child<Text>(link.gameObject, "m_txtValue"));
        Set(link, "m_NormalLinkButton", ConfigButton(link, link.gameObject, "m_NormalLinkButton", "OpenMapping").gameObject);
        Set(link, "achievement", achievement);
        SceneFlags(link.gameObject, true);

        TransferRows(panel);

        Row(panel, "NicoNico", null);

        // The developers' rows: each removes itself when it starts (AcConfigMenuDebugContent).
        foreach (var debug in new[] { "DebugSessionInfo:OnButtonClick", "DebugCopySocketLog:OnButtonClick", "DebugDeviceInfo:Show",
            "DebugVisibleNameAi:OnButtonSwitch", "DebugCard:OnButtonClickUnlockAllCard", "DebugChangeBattleRank:OnButtonClick",
            "DebugClearTutorial:OnButtonClick", "DebugUnlockAllHero:OnButtonClick", "DebugShowAssetBundleStatus:ShowStatus" })
        {
            var names = debug.Split(':');
            var row = Row(panel, names[0], null);
            ConfigButton(row, row.gameObject, "btn" + names[1], names[1]);
        }
    }

    /// <summary>
    /// The account transfer: the row's button opens the form; the form issues a code (the issue
    /// panel shows it with the player's name) or opens the input panel, whose code and name fields
    /// show what the user types in the texts the panel sends.
    /// </summary>
    static void TransferRows(GameObject panel)
    {
        var row = Child(panel, "AcConfigMenuTransferLink");
        row.name = "TransferLink";
        SceneFlags(row.gameObject, true);
        var form = Child(panel, "AcConfigMenuTransferForm");
        form.name = "TransferForm";
        Set(row, "mTransferForm", form);
        ConfigButton(row, row.gameObject, "btnTransfer", "OpenTransferCode");
        ConfigButton(form, form.gameObject, "btnIssue", "OpenTransferIssue");
        ConfigButton(form, form.gameObject, "btnInput", "OpenTransferInput");
        ConfigButton(form, form.gameObject, "btnClose", "Close");

        var issue = Child(form.gameObject, "AcConfigMenuTransferIssue");
        issue.name = "TransferIssue";
        Set(issue, "mTransferForm", form.gameObject);
        Set(issue, "mTextCode", Child<Text>(issue.gameObject, "mTextCode"));
        Set(issue, "mTextName", Child<Text>(issue.gameObject, "mTextName"));
        foreach (var handler in new[] { "Close", "CloseAll", "CopyCode", "CopyName" })
            ConfigButton(issue, issue.gameObject, "btn" + handler, handler);
        Set(form, "mTransferIssue", issue.gameObject);

        var input = Child(form.gameObject, "AcConfigMenuTransferInput");
        input.name = "TransferInput";
        Set(input, "mTransferForm", form.gameObject);
        foreach (var field in new[] { "Code", "Name" })
        {
            var inputField = Child<InputField>(input.gameObject, field.ToLower() + "Field");
            var text = Child<Text>(inputField.gameObject, "mText" + field);
            inputField.onValueChanged.AddListener((UnityAction<string>)Delegate.CreateDelegate(typeof(UnityAction<string>), text, "set_text"));
            Set(input, "mText" + field, text);
        }
        foreach (var handler in new[] { "Transfer", "Close", "CloseAll" })
            ConfigButton(input, input.gameObject, "btn" + handler, handler);
        Set(form, "mTransferInput", input.gameObject);

        issue.gameObject.SetActive(false);
        input.gameObject.SetActive(false);
        form.gameObject.SetActive(false);
    }

    /// <summary>A settings row: AcConfigMenuContent&lt;name&gt; on an object of that name, with its value text.</summary>
    static Component Row(GameObject panel, string name, string text = "m_txtValue")
    {
        var row = Child(panel, "AcConfigMenuContent" + name);
        row.name = name;
        if (text != null) Set(row, text, Child<Text>(row.gameObject, text));
        return row;
    }

    /// <summary>A button under parent wired to the owner's handler.</summary>
    static Button ConfigButton(Component owner, GameObject parent, string name, string method)
    {
        var button = Child<Button>(parent, name);
        button.onClick.AddListener(Handler(owner, method));
        return button;
    }

    /// <summary>
    /// A panel, hidden until opened, that a tween target shows and hides, with its open/close tween
    /// group (a fade on the panel's canvas group).
    /// </summary>
    static GameObject TweenPanel(Component owner, string name)
    {
        var panel = Blank(owner.gameObject, name);
        var fade = panel.AddComponent<uTools.uTweenAlpha>();
        fade._canvasGroup = panel.AddComponent<CanvasGroup>();
        fade.from = 0f;
        fade.duration = 0.2f;
        Set(Add(panel, "AcTweenTarget"), "m_goTarget", panel);
        Set(Add(panel, "AcUguiTweenGroup"), "TweenList", new uTools.uTweener[] { fade });
        panel.SetActive(false);
        return panel;
    }

    /// <summary>The scenes a row shows in: the home screen only, or every battle but not home.</summary>
    static void SceneFlags(GameObject row, bool homeOnly)
    {
        var flags = Add(row, "AcConfigMenuContentEnable");
        Set(flags, "m_isEnableMain", homeOnly);
        foreach (var battle in new[] { "SingleBattle", "MultiBattle", "Replay", "Trial", "Tutorial", "Spectate" })
            Set(flags, "m_isEnable" + battle, !homeOnly);
    }
}
