/*
 * Maps the three element attributes to their icon sprite paths; any other value gives an empty
 * string, which AcResourceCache.LoadAsync ignores.
 */
using UnityEngine;

/// <summary>
/// リソースパス取得
/// </summary>
public static class AcResourcePath
{
    /// <summary>
    /// 属性アイコン用スプライトリソースパス取得
    /// </summary>
    public static string GetAttributeIcon(EAttributeType aAttribute)
    {
        switch (aAttribute)
        {
            case EAttributeType.Fire: return "Common/ui_cmn_icon_type_fire00";
            case EAttributeType.Water: return "Common/ui_cmn_icon_type_water00";
            case EAttributeType.Tree: return "Common/ui_cmn_icon_type_tree00";
        }

        return string.Empty;
    }
}
