// The host's scene builders, shared parts: the dialogs every screen opens (Main's four dialogs, the
// battle and config menus' dialog manager).
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The texts every screen reads (common, home, network; loaded at once and kept), and the dialog
    /// manager of the battle and config menus with its (inactive) dialog template.
    /// </summary>
    static partial void StaticsShared(GameObject root)
    {
        foreach (var group in new[] { TEXT_GROUP_INDEX.COMMON, TEXT_GROUP_INDEX.MAIN, TEXT_GROUP_INDEX.NETWORK })
        {
            var loader = Child(root, "AcMasterDataTextLoader");
            if (loader == null) break;
            loader.name = "TextLoader" + group;
            Set(loader, "m_loadingTextGroup", group);
        }
        // The socket's error dialog shows the error's message as its content.
        var socketDialog = root.GetComponentInChildren<UIWidgets.Dialog>(true);
        var socketHelper = socketDialog == null ? null : socketDialog.GetComponent("ObservableSocketDialogHelper");
        if (socketHelper != null)
        {
            socketDialog.ContentText = Child<Text>(socketDialog.gameObject, "errorMsgText");
            Set(socketHelper, "errorMsgText", socketDialog.ContentText);
        }
        var manager = Child(root, "CommonDialogManager");
        if (manager == null) return;
        var go = Blank(manager.gameObject, "CommonDialog");
        go.SetActive(false);
        var template = Add(go, "CommonDialog");
        Set(template, "m_txtTitle", Child<Text>(template.gameObject, "m_txtTitle"));
        Set(template, "m_txtBody", Child<Text>(template.gameObject, "m_txtBody"));
        var button = Child<Button>(template.gameObject, "m_buttonTemplate");
        Child<Text>(button.gameObject, "Text");
        Set(template, "m_buttonTemplate", button);
        Set(manager, "m_template", template);
    }

    /// <summary>MainControl's information, confirm, second confirm and waiting dialogs.</summary>
    static partial void MainShared(GameObject main, Component control)
    {
        if (control == null) return;
        Set(control, "InfomationDialog", MainDialog(main, "InfomationDialog", "Main.Common.InformationDialogHelper", "ok"));
        Set(control, "ConfirmDialog", MainDialog(main, "ConfirmDialog", "Main.Common.ConfirmDialogHelper", "ok", "cancel"));
        Set(control, "ConfirmDialog2", MainDialog(main, "ConfirmDialog2", "Main.Common.ConfirmDialogHelper", "ok", "cancel"));
        Set(control, "WaitingDialog", MainDialog(main, "WaitingDialog", "Main.Common.WaitingDialogHelper", "abort"));
    }

    /// <summary>
    /// A dialog of Main: title and message, its helper's buttons (each with its label) and the
    /// close tween (a cancel button starts it, as the scene wires it). The first button is the one
    /// the dialog shows again after Show (DefaultButton).
    /// </summary>
    static UIWidgets.Dialog MainDialog(GameObject main, string name, string helperScript, params string[] buttons)
    {
        var dialog = Child<UIWidgets.Dialog>(main, name);
        dialog.TitleText = Child<Text>(dialog.gameObject, "TitleText");
        dialog.ContentText = Child<Text>(dialog.gameObject, "ContentText");
        var helper = Add(dialog.gameObject, helperScript);
        var tween = Add(dialog.gameObject, "Main.Common.DialogTween");
        foreach (var b in buttons)
        {
            var button = Child<Button>(dialog.gameObject, b + "Button");
            Set(helper, b + "Button", button);
            Set(helper, b + "Text", Child<Text>(button.gameObject, b + "Text"));
            if (dialog.DefaultButton == null) dialog.DefaultButton = button;
            if (b == "cancel") button.onClick.AddPersistentListener(tween, "HideStart");
        }
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// A scene wires each reference to one of its screens to the screen: every serialized field
    /// still null whose class is that of a view the scene holds once points at that view. A plain
    /// MainContentView is no screen of its own (a view's banner field is of that class).
    /// </summary>
    static void WireScreens(GameObject root)
    {
        var viewType = GameAssembly.GetType("Main.Common.MainContentView");
        if (viewType != null)
            WireTo(root, root.GetComponentsInChildren(viewType, true).Where(v => v.GetType() != viewType)
                .GroupBy(v => v.GetType()).Where(g => g.Count() == 1).Select(g => g.First()).ToArray());
    }

    /// <summary>
    /// Points every serialized field still null under root whose class is that of one of the given
    /// objects at that object, as a scene wires the parts of a screen to its one manager or part.
    /// </summary>
    static void WireTo(GameObject root, params Component[] ones)
    {
        var byType = ones.Where(o => o != null).ToDictionary(o => o.GetType());
        foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true))
            for (var t = c.GetType(); t != null && t.Assembly == GameAssembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Component one;
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && byType.TryGetValue(f.FieldType, out one)
                        && one != c && f.GetValue(c) == null)
                        f.SetValue(c, one);
                }
    }
}
