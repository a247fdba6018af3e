/*
 * On start, fills the lose-result reward image with a fixed icon loaded through
 * AcBattleGuiResourceHolder.
 */
using UnityEngine.UI;

public class AcBattleGuiResultBattleLoseReward : LcMonoBehaviour
{
    [UnityEngine.SerializeField]
    private Image m_image = null;

    protected override void _onStart()
    {
        base._onStart();

        AcBattleGuiResourceHolder.GetIcon("Icon/ui_menu_datacard00", (spr) =>
        {
            m_image.sprite = spr;
        });
    }
}
