/*
 * Gives a hero a timed aura. Initialize creates a separate SilentAuraField object with a capsule
 * trigger sized by range, keeps it inactive, and prepares a looping effect under the hero. TurnOn
 * enables the field and plays the effect for duration seconds. Update counts that time down and
 * turns both off when the time runs out, the battle stops, or the hero dies. LateUpdate moves the
 * field to the hero every frame and holds the effect at the rotation captured by TurnOn. OnDestroy
 * removes the field, because it lives on its own GameObject.
 */
using UnityEngine;

public class AcBattleSkillSilentAuraHero : MonoBehaviour
{
    /// <summary>
    /// The effect scale is range divided by this value. For example, a range of 5 gives a uniform
    /// scale of 0.5.
    /// </summary>
    private const float ReferenceEffectRadius = 10.0f;

    private AcBattleSkillSilentAuraField silentAuraField;

    private AcBattleHeroControl heroControl;

    private float duration;

    private float lifeTime;

    private AcBattleFxInOutEffect effect;

    private float effectScale;

    private Quaternion effectRotation;

    private Transform effectTransform;

    public void Initialize(AcBattleHeroControl heroControl, float duration, float time, float interval, float range, AcMasterDataCardSkillRecord skillRecord)
    {
        this.heroControl = heroControl;
        this.duration = duration;

        this.effectScale = range / AcBattleSkillSilentAuraHero.ReferenceEffectRadius;

        silentAuraField = CreateSilentAuraField(time, interval, range, skillRecord);
        silentAuraField.gameObject.SetActive(false);

        this.PrepareEffect();
    }

    private void PrepareEffect()
    {
        // Attaches under the "Character1_Reference" child if it exists, and otherwise under this
        // object's own transform.
        Transform effectParent = this.transform.FindDeepChild("Character1_Reference") ?? this.transform;

        GameObject effectObj = Singleton<AcBattleFactory>.Instance.CreateEffect(
                                    "fx_dv00_special_loop",
                                    Vector3.zero,
                                    Quaternion.identity,
                                    Vector3.one,
                                    1.0f,
                                    effectParent,
                                    true);

        if (effectObj != null)
        {
            this.effectTransform = effectObj.transform;
            this.effect = effectObj.GetComponent<AcBattleFxInOutEffect>();
            if (this.effect != null)
            {
                this.effect.DestroyWhenOut = true;
                this.effect.InactivateInsteadDestroyWhenOut = true;
            }

            // The effect stays hidden until TurnOn plays it in.
            effectObj.SetActive(false);
        }
    }

    public void TurnOn()
    {
        if (silentAuraField != null)
        {
            silentAuraField.gameObject.SetActive(true);

            // Each TurnOn resets the countdown, so calling it again restarts the full duration.
            this.lifeTime = this.duration;

            if (this.effect != null)
            {
                this.effect.PlayIn(false);
                this.effect.InitialScale = new Vector3(this.effectScale, this.effectScale, this.effectScale);

                // The rotation is captured once here, and LateUpdate reapplies it every frame so
                // the effect does not turn with the hero.
                this.effectRotation = this.heroControl.Hero.trans.rotation;
            }
        }
    }

    private void TurnOff()
    {
        if (silentAuraField != null)
        {
            silentAuraField.gameObject.SetActive(false);

            if (this.effect != null)
            {
                this.effect.PlayOut(false, 0);
            }
        }
    }

    private AcBattleSkillSilentAuraField CreateSilentAuraField(float time, float interval, float range, AcMasterDataCardSkillRecord skillRecord)
    {
        GameObject silentAuraFieldObject = new GameObject("SilentAuraField");
        silentAuraFieldObject.layer = LayerMask.NameToLayer("BulletObj");
        // Registered through AcBattle3dRoot rather than parented to the hero, which is why
        // LateUpdate moves it and OnDestroy destroys it.
        AcBattle3dRoot.Regist(silentAuraFieldObject, true);

        AcBattleSkillSilentAuraField silentAuraField = silentAuraFieldObject.AddComponent<AcBattleSkillSilentAuraField>();
        silentAuraField.Initialize(heroControl, time, interval, skillRecord);

        CapsuleCollider collider = silentAuraFieldObject.AddComponent<CapsuleCollider>();
        collider.radius = range;
        collider.isTrigger = true;
        // The capsule spans the hero's height plus range above and below. For example, a Height of
        // 2 and a range of 5 give a height of 12 centred at 1, which reaches from -5 to 7 on the
        // local Y axis. The field's own Y band then narrows which heroes count.
        collider.height = heroControl.Hero.Height + range * 2.0f;
        collider.center = new Vector3(0, heroControl.Hero.Height * 0.5f, 0);

        return silentAuraField;
    }

    private void Update()
    {
        // A lifeTime of zero means the aura is idle, so nothing is checked.
        if (this.lifeTime > 0.0f)
        {
            this.lifeTime -= AcGameTimer.Obj.deltaTime;

            if (this.lifeTime <= 0.0f || !AcBattleUtility.IsBattleRunning() || heroControl.Hero.Hp <= 0 || heroControl.Hero.IsDeading())
            {
                // Clamping to zero stops further countdown, so TurnOff runs once per activation.
                this.lifeTime = 0.0f;
                this.TurnOff();
            }
        }
    }

    private void LateUpdate()
    {
        if (silentAuraField != null)
        {
            silentAuraField.transform.position = heroControl.Hero.trans.position;
        }

        if (this.effectTransform != null)
        {
            this.effectTransform.rotation = this.effectRotation;
        }
    }

    private void OnDestroy()
    {
        if (silentAuraField != null)
        {
            GameObject.Destroy(silentAuraField.gameObject);
        }
    }
}
