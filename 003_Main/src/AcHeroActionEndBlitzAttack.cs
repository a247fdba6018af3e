/*
 * Implements a charge-and-release hero action. Once charged it shows its range using blitzRange.
 * When the skill is sent, it hits every affected object that passes the raycast check with a
 * skill-powered attack, scaled by attackRatio and carrying a forward push force. SendSkillInternal
 * has no local-player check and sends no sync message of its own, so it acts on whichever client
 * calls it. No charge effect is created.
 */
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcHeroActionEndBlitzAttack : AcHeroAction
{
    private float currentChargeTime;
    private bool isCharged;

    // 攻撃力
    private float attackRatio;
    // 溜め時間
    private float chargeTime;
    // 突進の強さ
    private float force;
    // 当たり判定の範囲
    private float blitzRange;
    /// <summary>
    /// Scratch list passed by ref to CalcSkillPower; cleared before each hit.
    /// </summary>
    private List<float> dummyParamsBuffer = new List<float>();
	/// <summary>
	/// Six-value parameter list shared by every hit: attack kind, an unused attribute slot, push
	/// force at index 2, two unused slots, then the skill record id.
	/// </summary>
	private List<float> paramsBuffer = new List<float>();

    public AcHeroActionEndBlitzAttack(float attackRatio, float chargeTime, float force, float blitzRange)
    {
        this.attackRatio = attackRatio;
        this.chargeTime = chargeTime;
        this.force = force;
        this.blitzRange = blitzRange;
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Clearing before refilling keeps exactly six entries even if Initialize runs again.
        paramsBuffer.Clear();
		paramsBuffer.Add(11f);										// 攻撃種類
		paramsBuffer.Add(0f);										// Attribute
		paramsBuffer.Add(force);                                    // 突進の強さ
        paramsBuffer.Add(0f);										// Attribute
		paramsBuffer.Add(0f);										// Attribute
		paramsBuffer.Add(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);  // スキルレコードID
    }

    protected override void StartInternal()
    {
        currentChargeTime = 0.0f;
        isCharged = false;
    }

    protected override void CancelInternal()
    {
        HideActionRange();
    }

    protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
    {
        // An early release only hides the range; on a full charge the attack bookkeeping runs
        // before the range is hidden.
        if (totalElapsedTime >= chargeTime)
        {
            // 攻撃発動
            RunBlitzAttack(toPosition);
        }

        HideActionRange();
    }
    protected override void UpdateInternal(float elapsedTime)
    {
        currentChargeTime += elapsedTime;

        if (currentChargeTime >= chargeTime && isCharged == false)
        {
            isCharged = true;
            // The range display uses blitzRange instead of the default, and is shown only once per
            // charge because of the isCharged latch.
            ShowActionRangeByOverride(blitzRange, -1f, -1f);
        }
    }

    private void RunBlitzAttack(Vector3 targetPosition)
    {
        SetHeroDirection(targetPosition);
        heroControl.Hero.HeroActionAfter();

        if (AcBattleController.IsManualPlayer(heroControl))
        {
            AcBattleController.AddHeroActionCount();
            heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount();
        }
    }

    protected override void SendSkillInternal(float attackRate, int attribute)
    {
        List<AcBattleObject> objects = GetAffectObjects();
        for (int i = 0; i < objects.Count; i++)
        {
            AcBattleObject targetObject = objects[i];
            if (heroControl.CheckRaycastTarget(targetObject, float.MaxValue))
            {
                dummyParamsBuffer.Clear();
                AttackParam param = new AttackParam();
                param.attr = (ATK_ATTR)(attribute | ((int)ATK_ATTR.UNDER_ATTACK | (int)ATK_ATTR.PASSIVE_SKILL));	// ダメージ属性
                // attackRate is multiplied by attackRatio, so 1.2 times 1.5 passes 1.8 to
                // CalcSkillPower.
                param.power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, 
                                                                heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink,
                                                                heroControl.HeroReal.HeroActionParamGrowth,
                                                                attackRate * attackRatio, ref dummyParamsBuffer, attribute);	// 攻撃力
                param.owner = heroControl.Hero;	    // 攻撃者
                param.sender = heroControl.Hero;    // 送り主
                param.param = paramsBuffer;	        // パラメータ
                param.from_pos = heroControl.Hero.trans.position;
                // to_pos is one unit ahead of the hero, which gives the push its direction from
                // from_pos.
                param.to_pos = heroControl.Hero.trans.TransformPoint(Vector3.forward);
                param.hit_pos = GetHitPosition(targetObject);
                AcBattleController.NotifyAttack(heroControl, targetObject, ref param);
            }
        }
    }

    public override bool IsChargeComplete
    {
        get
        {
            return IsStarted && currentChargeTime >= chargeTime;
        }
    }
}
