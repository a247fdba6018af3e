/*
 * A strip-shaped damage field. SetParameters stores the owner and computes the damage once through
 * CalcSkillPower, which also fills paramBuffer. A hero that enters is hit immediately, and Update
 * hits each tracked hero again for every damageInterval its wrapper Time holds. Each hit sends an
 * AttackParam and then a knockback along the field's local X axis, away from the field's centre
 * line. LifeTime counts down to zero in Update.
 */
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcBattleSkillTeslaCoilField : AcBattleSkillFieldBase<AcBattleHeroControl, object>
{
    public int Id;
    public float EffectDuration;

    private int damage;
    private float damageInterval;
    private ATK_ATTR attribute;
    private float pushPower;
    private float width;
    private float warpMargin;

    private AcBattleHeroControl heroControl;

    private Transform transformCache;

    private int defaultLayerMask;

    /// <summary>
    /// Reduced by game time every Update and floored at zero.
    /// </summary>
    public float LifeTime;

    /// <summary>
    /// One list is filled by CalcSkillPower and attached by reference to every attack this field
    /// sends.
    /// </summary>
    private List<float> paramBuffer = new List<float>();

    private void Awake()
    {
        transformCache = transform;
        // Used only as the raycast mask in GetWarpPosition.
        defaultLayerMask = LayerMask.GetMask("Default");
    }

    public void SetParameters(AcBattleHeroControl heroControl, float damageInterval, ATK_ATTR attribute, float pushPower, float width, float warpMargin)
    {
        this.heroControl = heroControl;
        this.damageInterval = damageInterval;
        // Damage is fixed here, so later changes to the owner do not affect hits from this field.
        damage = AcBattleUtility.CalcSkillPower(this.heroControl.BattlePlayer, this.heroControl.HeroReal.HeroSpecialParamGrowth.SkillParamLink, this.heroControl.HeroReal.HeroSpecialParamGrowth, 1f, ref paramBuffer, 262144);
        this.attribute = attribute;
        this.pushPower = pushPower;
        this.width = width;
        this.warpMargin = warpMargin;
    }

    protected override bool IsValidTarget(AcBattleHeroControl otherHeroControl)
    {
        if(otherHeroControl == null)
        {
            return false;
        }
        if(otherHeroControl.IsDead)
        {   // ステルス中でも当たる仕様.
            return false;
        }
        // The target rule is read from the owner's special skill link each time a target is
        // checked.
        switch(heroControl.HeroReal.HeroSpecialParamGrowth.SkillParamLink.target)
        {
        case 40:    // paratys member only
            if(heroControl.UserId != otherHeroControl.UserId)
            {
                return false;
            }
            break;
        case 20:    // enemy only
            if(heroControl.Hero.GroupId == otherHeroControl.Hero.GroupId)
            {
                return false;
            }
            break;
        case 30:    // party member_out
            if(heroControl.Hero.GroupId != otherHeroControl.Hero.GroupId)
            {
                return false;
            }
            break;
        case 100:   // party member_in
            if(heroControl.UserId == otherHeroControl.UserId)
            {
                return false;
            }
            break;
        }
        return true;
    }

    protected override void OnObjectEnter(AcBattleHeroControl targetObject)
    {
        SendDamage(targetObject);
    }

    private void SendDamage(AcBattleHeroControl targetHeroControl)
    {
        // 戦闘中かチェック.
        if(!AcBattleUtility.IsBattleRunning() || targetHeroControl.Hero.Hp <= 0 || targetHeroControl.Hero.IsDeading())
        {
            return;
        }
        if(IsDamageIgnorableTarget(targetHeroControl))
        {
            return;
        }
        // ダメージの送信.
        var param = new AttackParam();
        param.attr = attribute;
        param.power = damage;
        param.owner = heroControl.Hero;
        param.sender = heroControl.Hero;
        param.param = paramBuffer;
        param.hit_pos = GetHitPosition(targetHeroControl.Hero);
        AcBattleController.NotifyAttack(heroControl, targetHeroControl.Hero, ref param);

        // ノックバックの送信.
        var dir = GetPushDirection(targetHeroControl.Hero);
        float subValue = 0f;
        // Movement against the push direction adds to the push. For example, with pushPower 5,
        // direction (1,0,0) and speed (-2,0,0), the dot product is -2, so the push strength
        // becomes 7. Movement along or across the direction adds nothing.
        float subRate = Vector3.Dot(dir, targetHeroControl.Hero.Speed);
        if(subRate < 0f)
        {
            subValue = Mathf.Abs(subRate);
        }
        targetHeroControl.PushFromDamage(dir * (pushPower + subValue), 0, false, true);
    }

    private bool IsDamageIgnorableTarget(AcBattleHeroControl targetHeroControl)
    {   // 後隙HEROACTION所持時は被弾判定影響を受けない仕様のため、判定対象者のデータを参照してダメージ処理を判断する
        var heroActionSkillInfo = targetHeroControl.HeroReal.HeroActionParamGrowth.SkillParamLink;
        // Only a target whose hero-action skill id is 7030 and which reports IsHeroActionAfter is
        // skipped.
        if(heroActionSkillInfo.id == 7030 && targetHeroControl.Hero.IsHeroActionAfter())
        {
            return true;
        }
        return false;
    }

    private Vector3 GetHitPosition(AcBattleObject targetBattleObject)
    {
        // The hit point lies behind the target, at its radius times HitEffectPosDistRate, raised
        // to half its height.
        var dir = -targetBattleObject.trans.forward;
        dir.Normalize();

        var position = targetBattleObject.trans.position + dir * targetBattleObject.Radius * targetBattleObject.HitEffectPosDistRate;
        position.y += targetBattleObject.Height * 0.5f;
        return position;
    }

    private Vector3 GetPushDirection(AcBattleObject targetBattleObject)
    {
        var displacement = targetBattleObject.trans.position - transformCache.position;
        var dot = Vector3.Dot(displacement, transformCache.TransformDirection(Vector3.right));
        // A target exactly on the centre line, with a dot product of 0, is pushed toward local +X.
        if(dot >= 0)
        {
            return transformCache.TransformDirection(Vector3.right);
        }
        else
        {
            return -transformCache.TransformDirection(Vector3.right);
        }
    }

    private Vector3 GetWarpPosition(AcBattleObject targetBattleObject)
    {
        var displacement = targetBattleObject.trans.position - transformCache.position;
        var dot = Vector3.Dot(displacement, transformCache.TransformDirection(Vector3.right));
        var normalized = Vector3.zero;
        if(dot >= 0)
        {
            normalized = transformCache.TransformDirection(Vector3.right);
        }
        else
        {
            normalized = -transformCache.TransformDirection(Vector3.right);
        }
        dot = Mathf.Abs(dot);

        // This distance clears half the width plus the target's radius plus the margin. For
        // example, width 4, radius 0.5 and margin 0.5 give 3. A target 1 unit off the line moves 2
        // more, ending 3 from the line.
        var distance = width * 0.5f + targetBattleObject.Radius + warpMargin;

        if(dot < distance)
        {
            distance -= dot;
        }

        var diff = normalized * distance;

        // Moves the target toward the computed point through AcBattleUtility's two-step raycast
        // check, against the Default layer mask.
        return AcBattleUtility.GetRaycastedPositionByTwoStepCheck(
            targetBattleObject.trans.position,
            targetBattleObject.trans.position + diff,
            targetBattleObject.Height * 0.5f,
            targetBattleObject.Radius,
            defaultLayerMask);
    }

    protected override void Update()
    {
        base.Update();

        LifeTime -= AcGameTimer.Obj.deltaTime;
        LifeTime = Mathf.Max(LifeTime, 0f);

        for(int i = 0; i < Wrappers.Count; i++)
        {
            var wrapper = Wrappers[i];
            // Each hit subtracts one interval and keeps the remainder. For example, with an
            // interval of 0.5, a Time of 1.2 gives two hits this frame and leaves 0.2.
            while(wrapper.Time >= damageInterval)
            {
                wrapper.Time -= damageInterval;
                SendDamage(wrapper.TargetObject);
            }
        }
    }
}
