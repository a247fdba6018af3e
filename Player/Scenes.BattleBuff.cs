// The Game scene's buff and debuff parts: the manager that turns each hero's buffs and debuffs on and
// off by the lands it stands on (a card skill of a land area shape gives them), and the popup manager
// that names a buff or debuff over the hero it comes on (a pool of popups on a screen rect).
using UnityEngine;

public static partial class Scenes
{
    static partial void GameBuff(GameObject game)
    {
        Child(game, "AcBattleBuffDebuffManager");
        var popup = Blank(game, "AcBattleGuiBuffDebuffPopupManager");
        popup.AddComponent<RectTransform>();
        var popups = Add(popup, "AcBattleGuiBuffDebuffPopupManager");
        Set(popups, "m_mainCamera", MainCamera(game));
        var prefab = Resources.Load<GameObject>("Scene/BuffDebuffPopup");   // one prefab for both: Emit sets a buff's or a debuff's colour
        Set(popups, "m_pfbBuff", prefab);
        Set(popups, "m_pfbDebuff", prefab);
        Set(popups, "m_colBuffLowLevel", Color.yellow);
        Set(popups, "m_colDebuffLowLevel", Color.blue);
    }
}
