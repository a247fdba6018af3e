// The host's scene builders, shared parts: the dialogs every screen opens (Main's four dialogs, the
// battle and config menus' dialog manager).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The dialog manager of the battle and config menus, with its (inactive) dialog template.</summary>
    static partial void StaticsShared(GameObject root)
    {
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
    /// close tween. The first button is the one the dialog shows again after Show (DefaultButton).
    /// </summary>
    static UIWidgets.Dialog MainDialog(GameObject main, string name, string helperScript, params string[] buttons)
    {
        var dialog = Child<UIWidgets.Dialog>(main, name);
        dialog.TitleText = Child<Text>(dialog.gameObject, "TitleText");
        dialog.ContentText = Child<Text>(dialog.gameObject, "ContentText");
        var helper = Add(dialog.gameObject, helperScript);
        Add(dialog.gameObject, "Main.Common.DialogTween");
        foreach (var b in buttons)
        {
            var button = Child<Button>(dialog.gameObject, b + "Button");
            Set(helper, b + "Button", button);
            Set(helper, b + "Text", Child<Text>(button.gameObject, b + "Text"));
            if (dialog.DefaultButton == null) dialog.DefaultButton = button;
        }
        dialog.gameObject.SetActive(false);
        return dialog;
    }
}
