/*
 * Holds per-Id override settings for effects spawned by a timeline. Apply looks for the first
 * setting whose Id matches. It gets or adds an AcBattleTimelineEffectOverrideObject on the effect,
 * copies the show-time, hide-time and particle-speed fields into it and calls Play. With no
 * settings or no match the effect is left untouched; with duplicate Ids only the first entry is
 * used.
 */
using UnityEngine;

/// <summary>
/// Timelineで指定したUnityエフェクトの挙動を変更するためのクラス
/// </summary>
public class AcBattleTimelineEffectOverride : MonoBehaviour
{
    /// <summary>
    /// 特定Idのエフェクトの挙動を変更するためのデータクラス
    /// </summary>
    [System.Serializable]
    public class OverrideSetting
    {
        public int Id;
        public bool IsShowingTimeEnabled;
        public float ShowingTime;
        public bool IsHidingTimeEnabled;
        public float HidingTime;
        public bool IsChangingParticleSystemSpeedEnabled;
        public float ParticleSystemSpeed;
    }

    public OverrideSetting[] Settings;

    //ID指定でエフェクトの設定
    public void Apply(int id, GameObject effectObject)
    {
        if(this.Settings!=null)
        {
            for (int j = 0; j < this.Settings.Length; j++)
            {
                OverrideSetting setting = this.Settings[j];

                if (setting.Id == id)
                {
                    // GetOrAddComponent reuses a component already on the object, so each Apply
                    // overwrites its fields and Play restarts its timer.
                    AcBattleTimelineEffectOverrideObject overrideObject = effectObject.GetOrAddComponent<AcBattleTimelineEffectOverrideObject>();
                    this.CopySettingToObject(setting, overrideObject);
                    overrideObject.Play();

                    break;
                }
            }
        }

    }

    // 特定エフェクト設定データを生成中のエフェクトオブジェクトに複製
    private void CopySettingToObject(OverrideSetting setting, AcBattleTimelineEffectOverrideObject overrideObject)
    {
        if (overrideObject != null && setting != null)
        {
            // The flags are copied on every Apply because the override object clears them in
            // Update once they fire.
            overrideObject.IsShowingTimeEnabled = setting.IsShowingTimeEnabled;
            overrideObject.ShowingTime = setting.ShowingTime;

            overrideObject.IsHidingTimeEnabled = setting.IsHidingTimeEnabled;
            overrideObject.HidingTime = setting.HidingTime;

            overrideObject.IsChangingParticleSystemSpeedEnabled = setting.IsChangingParticleSystemSpeedEnabled;
            overrideObject.ParticleSystemSpeed = setting.ParticleSystemSpeed;
        }
    }
}
