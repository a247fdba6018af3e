/*
 * Serializable settings that choose the effect shown for a buff or debuff and how it attaches to
 * or follows a hero bone or named transform, with hide and follow options.
 */
using System;
using UnityEngine;

[Serializable]
public class AcBattleBuffDebuffEffectSetting
{
    public string EffectName;

    /// <summary>
    /// 複数通りあるエフェクト。
    /// </summary>
    public string[] VariationEffectNames;

    public bool IsAttachBone;
    public HumanBodyBones AttachBone;

    public bool IsAttachTransform;
    public string TransformName = string.Empty;

    public bool isFollowBone;
    public HumanBodyBones followBone;
    public BuffDebuffEffectHideType hideType = BuffDebuffEffectHideType.ScaleOnly;
    public float followInter = 8.0f;
    public FollowFlag followFlag = FollowFlag.XZ;

    /// <summary>
    /// スロウ中も等速度で追従するかどうか
    /// スロウ中も等速で追従させたい場合は true
    /// </summary>
    public bool isIgnoreFollowTimeScale = true; // スキル攻撃力アップの円柱追従の影響のため強制override
    
    /// <summary>
    /// エフェクト名または複数通りのエフェクト名のうちの一つを取得する
    /// </summary>
    public string GetEffectNameOrVariationEffectName(int variationIndex = -1)
    {
        // A non-empty EffectName always wins. A negative index also returns EffectName, which is
        // then null or empty. A null array or out-of-range index gives null; with two variations
        // and index 1, the second name is returned.
        if (!string.IsNullOrEmpty(EffectName))
        {
            return EffectName;
        }

        if (variationIndex < 0)
        {
            return this.EffectName;
        }

        if (this.VariationEffectNames != null && this.VariationEffectNames.Length > variationIndex)
        {
            return this.VariationEffectNames[variationIndex];
        }
        return null;
    }
}
