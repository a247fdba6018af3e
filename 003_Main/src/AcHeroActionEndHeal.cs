/*
 * Implements a charge-and-release hero action that, when sent, gives every affected object that
 * passes the raycast check a zero-power hero-action attack. Its parameters carry ratio, commented
 * as the recovery rate. The charge effect and range display follow the start, update, cancel and
 * end flow of the base action. SendSkillInternal has no local-player check and sends no sync
 * message of its own.
 */
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcHeroActionEndHeal : AcHeroAction
{
    //　ためる時間
    private float chargeTime;
    // 回復率
    private float ratio;
    //　現在のためる時間
    private float currentChargeTime;
    // ためた時間
    private bool isCharged;

    private List<float> dummyParameterBuffer = new List<float>();
    /// <summary>
    /// Layout: attack kind, ratio at index 1, three unused attribute slots, then the skill record
    /// id.
    /// </summary>
    private List<float> parameterBuffer = new List<float>();

    public AcHeroActionEndHeal(float chargeTime, float ratio)
    {
        this.chargeTime = chargeTime;
        this.ratio = ratio;
    }

    protected override void Initialize()
    {
        base.Initialize();
        CreateChargeFx();
        SetAllChargeEffectEnabled(false);
        InitializeParamBuffer();
    }

    private void InitializeParamBuffer()
    {
        // Clearing before refilling keeps exactly six entries even if initialization runs again.
        parameterBuffer.Clear();
        parameterBuffer.Add(240f);                                  // 攻撃種類
        parameterBuffer.Add(ratio);                                 // 回復率
        parameterBuffer.Add(0f);                                    // Attribute
        parameterBuffer.Add(0f);                                    // Attribute
        parameterBuffer.Add(0f);                                    // Attribute
        parameterBuffer.Add(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);  // スキルレコードID
    }

    protected override void StartInternal()
    {
        SetAllChargeEffectEnabled(true);
        currentChargeTime = 0.0f;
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

        // Only a full charge runs Invoke; an early release just hides the charge effect and the
        // range.
        if (totalElapsedTime >= chargeTime)
        {
            Invoke(toPosition);
        }
    }

    protected override void UpdateInternal(float elapsedTime)
    {
        currentChargeTime += elapsedTime;

        if (currentChargeTime >= chargeTime && isCharged == false)
        {
            isCharged = true;
            ShowActionRange();
        }
    }

    /// <summary>
    /// Turns the hero toward the release point and counts the action for manual players; the
    /// parameter-carrying attack itself is sent by SendSkillInternal.
    /// </summary>
    private void Invoke(Vector3 targetPosition)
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
                dummyParameterBuffer.Clear();
                AttackParam param = new AttackParam();
                // Power 0 with only the hero-action flag, so the parameter list, not a damage
                // value, defines what the receiver applies.
                param.attr = ATK_ATTR.HERO_ACTION;	// ダメージ属性
                param.power = 0;	// 攻撃力
                param.owner = heroControl.Hero;	// 攻撃者
                param.sender = heroControl.Hero;    // 送り主
                param.param = parameterBuffer;	        // パラメータ
                param.from_pos = heroControl.Hero.trans.position;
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
