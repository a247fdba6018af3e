/*
 * Runs a trigger field that periodically heals the heroes held in the base class's Wrappers.
 * Update adds elapsed time and calls SendHealToTargetObjects once for each full interval. OnEnable
 * presets the timer so that the first heal fires on the first Update after activation.
 * IsValidTarget filters by the caster's special-skill target type and by a vertical band around
 * the caster.
 */
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcBattleSkillHealAuraField : AcBattleSkillFieldBase<AcBattleHeroControl, bool>
{
    public Transform TransformCache;
    private AcBattleHeroControl heroControl;
    private AcSkillParamGrowth skillParamGrowth;
    private List<float> paramsBuffer;
    private float ratio;
    private float interval;
    private float elapsedTime;
    /// <summary>
    /// Default band, used until Initialize or Height replaces it: 3 units above the caster to 2
    /// below.
    /// </summary>
    private float upperYOffset = 3;
    private float lowerYOffset = -2;
    
    public float Height
    {
        set
        { 
            // For example, a height of 2 gives a band from 2 below to 3 above.
            upperYOffset = value * 1.5f;
            lowerYOffset = -value;
        }
    }

    private void Awake()
    {
        TransformCache = transform;
    }

    public void Initialize(AcBattleHeroControl heroControl, int skillRecordId, float ratio, float interval)
    {
        this.heroControl = heroControl;
        paramsBuffer = new List<float>();
        // One slot in the same five-value layout used by other skills (first value 730, four zero
        // params), followed by the record id.
        paramsBuffer.Add(730);
        paramsBuffer.Add(0.0f);
        paramsBuffer.Add(0.0f);
        paramsBuffer.Add(0.0f);
        paramsBuffer.Add(0.0f);
        paramsBuffer.Add(skillRecordId);
        this.ratio = ratio;
        this.interval = interval;
        upperYOffset = heroControl.Hero.Height * 1.5f;
        lowerYOffset = -heroControl.Hero.Height;
    }

    void OnEnable()
    {
        // Starting at a full interval makes the first Update heal at once.
        elapsedTime = interval;
    }

    protected override bool IsValidTarget(AcBattleHeroControl targetHeroControl)
    {
        if (targetHeroControl == null)
        {
            return false;
        }

        if (targetHeroControl.IsDead)
        {
            return false;
        }
        
        // The target rule comes from the caster's special-skill parameters, not from an argument.
        int targetType = heroControl.HeroReal.HeroSpecialParamGrowth.SkillParamLink.target;

        switch (targetType)
        {
            case (int)ETarget.FRIEND:
                if (heroControl.UserId != targetHeroControl.UserId)
                {
                    return false;
                }
                break;
            case (int)ETarget.ENEMY:
                if (heroControl.Hero.GroupId == targetHeroControl.Hero.GroupId)
                {
                    return false;
                }
                break;
            case (int)ETarget.GROUP:
                if (heroControl.Hero.GroupId != targetHeroControl.Hero.GroupId)
                {
                    return false;
                }
                break;
            case (int)AcBattleConstant.ETARGET_MY:
                if (heroControl.UserId == targetHeroControl.UserId)
                {
                    return false;
                }
                break;
        }

        // Height is relative to the caster; for a caster height of 2, targets from 2 below to 3
        // above pass.
        float height = targetHeroControl.Hero.trans.position.y - heroControl.Hero.trans.position.y;

        if (height < lowerYOffset || height > upperYOffset)
        {
            return false;
        }

        return true;
    }

    protected override void Update()
    {
        base.Update();
        elapsedTime += AcGameTimer.Obj.deltaTime;

        // Catches up on missed ticks; for example, an interval of 1 after 2.5 seconds heals twice
        // and keeps 0.5.
        while (elapsedTime >= interval)
        {
            elapsedTime -= interval;
            SendHealToTargetObjects();
        }
    }

    private void SendHealToTargetObjects()
    {
        for (int i = 0; i < Wrappers.Count; i++)
        {
            var wrapper = Wrappers[i];
            AcBattleObject obj = wrapper.TargetObject.Hero;

            // The score counts every tracked target below full HP, including heroes that are not
            // local.
            if (obj.GetRatioHp() < 1.0f)
            {
                heroControl.BattlePlayer.BattlePlayerScore.AddHeroSkillHealCount(1);
            }

            // Only the local player's hero is sent the heal from this client.
            if (wrapper.TargetObject.IsLocalPlayer == false)
            {
                continue;
            }

            AttackParam param;
            param = new AttackParam();
            param.attr = ATK_ATTR.HEAL;

            // The first heal a wrapper receives is a plain HEAL; later ones add HOT, tracked by
            // the wrapper's Data flag.
            if (wrapper.Data == false)
            {
                wrapper.Data = true;
            }
            else
            {
                param.attr |= ATK_ATTR.HOT;
            }
            
            // Truncated to int; for example, MaxHp 1000 at ratio 0.05 heals 50.
            param.power = (int)(obj.MaxHp * ratio);
            param.owner = heroControl.Hero;
            param.sender = heroControl.Hero;
            param.param = paramsBuffer;
            AcBattleController.NotifyAttack(heroControl, obj, ref param, null);
        }
    }
}
