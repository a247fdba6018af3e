/*
 * Runs a timed healing circle around a hero. Initialize builds an inactive HealAuraField with a
 * capsule trigger and prepares a hidden looping effect, and TurnOn activates both for duration
 * seconds. Update turns them off when time runs out, the battle stops or the hero dies. LateUpdate
 * keeps the field on the hero and holds the effect's rotation, and OnDestroy removes the separate
 * field object.
 */
using battle;
using UnityEngine;

/// <summary>
/// 特殊スキル「ヒーリングサークル」対応
/// </summary>
public class AcBattleSkillHealAuraHero : MonoBehaviour
{
    /// <summary>
    /// The effect is authored for this radius; a range of 9 gives a scale of 1.5.
    /// </summary>
    private const float ReferenceEffectRadius = 6.0f;
    private AcBattleSkillHealAuraField healAuraField;
    private AcBattleHeroControl heroControl;
    private float duration;
    private float lifeTime;
    private AcBattleFxInOutEffect effect;
    private float effectScale;
    private Quaternion effectRotation;
    private Transform effectTransform;

    public void Initialize(AcBattleHeroControl heroControl, int skillRecordId, float duration, float ratio, float interval, float range)
    {
        this.heroControl = heroControl;
        this.duration = duration;
        effectScale = range / ReferenceEffectRadius;
        healAuraField = CreateHealAuraField(skillRecordId, ratio, interval, range);
        healAuraField.gameObject.SetActive(false);

        PrepareEffect();
    }

    private void PrepareEffect()
    {
        // Attaches to the named child when one is found, and otherwise to this transform.
        Transform parent = TransformExtension.FindDeepChild(transform, "Character1_Reference") ?? transform;
        GameObject effect = AcBattleFactory.Instance.CreateEffect("fx_mk00_special_loop", Vector3.zero, Quaternion.identity, Vector3.one, 1.0f, parent, true, true);

        if (effect != null)
        {
            effectTransform = effect.transform;
            this.effect = effect.GetComponent<AcBattleFxInOutEffect>();

            if (this.effect != null)
            {
                // The flags are set so that finishing the out phase inactivates the effect instead
                // of destroying it, which lets TurnOn play it again.
                this.effect.DestroyWhenOut = true;
                this.effect.InactivateInsteadDestroyWhenOut = true;
            }
            effect.SetActive(false);
        }
    }

    /// <summary>
    /// ヒーリングサークルオン
    /// </summary>
    public void TurnOn()
    {
        if (healAuraField != null)
        {
            healAuraField.gameObject.SetActive(true);
            // Resetting the lifetime on every TurnOn restarts the full duration.
            lifeTime = duration;

            if (effect != null)
            {
                effect.PlayIn(false);
                effect.InitialScale = new Vector3(effectScale, effectScale, effectScale);
                // The rotation is captured once; LateUpdate reapplies it so the effect does not
                // turn with the hero.
                effectRotation = heroControl.Hero.trans.rotation;
            }
        }
    }

    /// <summary>
    /// ヒーリングサークルオフ
    /// </summary>
    private void TurnOff()
    {
        if (healAuraField != null)
        {
            healAuraField.gameObject.SetActive(false);

            if (effect != null)
            {
                effect.PlayOut(false, 0);
            }
        }
    }

    private AcBattleSkillHealAuraField CreateHealAuraField(int skillRecordId, float ratio, float interval, float range)
    {
        GameObject go = new GameObject("HealAuraField");
        go.layer = LayerMask.NameToLayer("BulletObj");
        // The field is registered with AcBattle3dRoot instead of being parented to the hero, so
        // LateUpdate moves it and OnDestroy removes it.
        AcBattle3dRoot.Regist(go, true);
        
        AcBattleSkillHealAuraField field = go.AddComponent<AcBattleSkillHealAuraField>();
        field.Initialize(heroControl, skillRecordId, ratio, interval);

        CapsuleCollider collider = go.AddComponent<CapsuleCollider>();
        collider.radius = range;
        collider.isTrigger = true;
        // Covers the hero plus range above and below; for example, height 2 and range 6 give 14,
        // centered at half the hero's height.
        collider.height = heroControl.Hero.Height + range * 2;
        collider.center = new Vector3(0, heroControl.Hero.Height * 0.5f, 0);

        return field;
    }

    private void Update()
    {
        // lifeTime is above zero only while the circle is on.
        if (lifeTime > 0)
        {
            lifeTime -= AcGameTimer.Obj.deltaTime;

            if (lifeTime <= 0
                || !AcBattleUtility.IsBattleRunning()
                || heroControl.Hero.Hp <= 0
                || heroControl.Hero.IsDeading())
            {
                // Zeroing stops these checks until the next TurnOn.
                lifeTime = 0;
                TurnOff();
            }
        }
    }

    private void LateUpdate()
    {
        if (healAuraField != null)
        {
            // Runs after movement each frame, so the field tracks the hero's final position.
            healAuraField.transform.position = heroControl.Hero.trans.position;
        }

        if (effectTransform != null)
        {
            effectTransform.rotation = effectRotation;
        }
    }

    void OnDestroy()
    {
        if (healAuraField != null)
        {
            Destroy(healAuraField.gameObject);
        }
    }
}
