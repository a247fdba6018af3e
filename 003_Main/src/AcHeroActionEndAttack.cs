/*
 * Charge-and-release attack. Start turns on the charge effect and resets the timer, and Update
 * shows the UI range once the charge time is reached. End turns the hero toward the release point
 * only when enough time has passed, and counts the success for a manual player. The damage itself
 * is sent in SendSkillInternal to each object in the affect set that passes a raycast. Every hit
 * carries the fly-up parameter buffer that Initialize builds once.
 */
using UnityEngine;
using System.Collections.Generic;
using battle;

/// <summary>
/// ヒーロアクション終了に合わせて攻撃
/// </summary>
public class AcHeroActionEndAttack : AcHeroAction
{
    float chargeTime;
    /// <summary>
    /// 飛ばす力
    /// </summary>
    float force;
    /// <summary>
    /// UIに表示する用の範囲
    /// </summary>
    float rangeForUi;

    float currentChargeTime;

    bool isCharged;

    /// <summary>
    /// The dummy buffer only receives CalcSkillPower's output and is discarded; parameterBuffer is
    /// shared by every AttackParam sent.
    /// </summary>
    List<float> dummyParameterBuffer = new List<float>();
    List<float> parameterBuffer = new List<float>();

    public AcHeroActionEndAttack(float chargeTime, float force, float rangeForUi)
    {
        this.chargeTime = chargeTime;
        this.force = force;
        this.rangeForUi = rangeForUi;
    }

    protected override void Initialize()
    {
        base.Initialize();
        CreateChargeFx();
        SetAllChargeEffectEnabled(false);

        InitializeParamBuffer();
    }

    void InitializeParamBuffer()
    {
        //パラメータ
        parameterBuffer.Clear();
        // Six entries: result type, zero, force, zero, zero, skill id. This is the same layout as
        // the skillType, param1 to param4 and id buffers of the pull action, so force fills the
        // param2 slot.
        parameterBuffer.Add((int)SkillResultType.HIT_EFFECT_FLY_UP);
        parameterBuffer.Add(0);
        parameterBuffer.Add(force);
        parameterBuffer.Add(0);
        parameterBuffer.Add(0);
        parameterBuffer.Add(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);
    }

    protected override void StartInternal()
    {
        SetAllChargeEffectEnabled(true);
        currentChargeTime = 0;
        isCharged = false;
    }

    protected override void CancelInternal()
    {
        SetAllChargeEffectEnabled(false);
        HideActionRange();
    }
    protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
    {
        SetAllChargeEffectEnabled(false);
        HideActionRange();
        // A release before the charge time only stops the action: with chargeTime 1.5, a release
        // at 1.2 does not attack.
        if (totalElapsedTime >= chargeTime)
        {
            RunAttack(toPosition);
        }
    }

    protected override void UpdateInternal(float elapsedTime)
    {
        currentChargeTime += elapsedTime;
        // isCharged makes the range appear once per start, while the timer keeps counting.
        if (currentChargeTime >= chargeTime && !isCharged)
        {
            isCharged = true;
            //範囲表示
            ShowActionRangeByOverride(rangeForUi, -1f, -1f);
        }
    }

    void RunAttack(Vector3 targetPosition)
    {
        //アクション終了時に攻撃
        SetHeroDirection(targetPosition);
        heroControl.Hero.HeroActionAfter();

        // Only a manual player adds to the action count and the player score.
        if (AcBattleController.IsManualPlayer(heroControl))
        {
            //成功したので成功数を増加
            AcBattleController.AddHeroActionCount();
            heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
        }

    }

    /// <summary>
    /// アクションは実行されているが、スキルが発動する前の段階
    /// </summary>
    /// <param name="attackRate"></param>
    /// <param name="attribute"></param>
    protected override void SendSkillInternal(float attackRate, int attribute)
    {
        var affectObjects = GetAffectObjects();
        for (int i = 0; i < affectObjects.Count; ++i)
        {
            var target = affectObjects[i];
            // The distance limit is float.MaxValue, so only a blocked line rules out a target;
            // range comes from the affect set.
            if (heroControl.CheckRaycastTarget(target, float.MaxValue))
            {
                dummyParameterBuffer.Clear();
                AttackParam ap = new AttackParam();
                // The caller's attribute is merged with DAMAGE and FIXED.
                ap.attr = (ATK_ATTR)((int)attribute |
                                     (int)ATK_ATTR.DAMAGE |
                                     (int)ATK_ATTR.FIXED);
                ap.power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref dummyParameterBuffer, attribute);
                ap.owner = heroControl.Hero;
                ap.sender = heroControl.Hero;
                ap.param = parameterBuffer;
                ap.from_pos = heroControl.Hero.trans.position;
                // A point one unit in front of the hero, so the attack direction is the hero's
                // facing.
                ap.to_pos = heroControl.Hero.trans.TransformPoint(Vector3.forward);
                ap.hit_pos = GetHitPosition(target);
                AcBattleController.NotifyAttack(heroControl, target, ref ap);
            }
        }

    }


    public override bool IsChargeComplete
    {
        // This needs a start and the frame-accumulated timer, while EndInternal checks the total
        // time it is given.
        get { return IsStarted && currentChargeTime >= chargeTime; }
    }
}
