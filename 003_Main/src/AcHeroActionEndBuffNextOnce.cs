/*
 * Implements a charge-and-release hero action that, when sent, targets the casting hero itself
 * with an attack carrying only skill parameters. Initialize builds that parameter list from the
 * hero's action skill growth. SendSkillInternal sends it only for the local player, only if at
 * least one skill slot was found, and only while no buff from the same skill record is already
 * active.
 */
using System.Collections.Generic;
using battle;
using UnityEngine;

/// <summary>
/// ヒーローアクション（マーキング）.
/// </summary>
public class AcHeroActionEndBuffNextOnce : AcHeroAction
{
    private float m_ChargeTime;
    private float m_CurrentChargeTime;
    private bool m_IsCharged;

    /// <summary>
    /// Record id of the action skill; it is appended to the buffer and also used to check whether
    /// its buff is still active.
    /// </summary>
    private int m_SkillRecordId;
    private List<float> m_SkillParamBuffer = new List<float>();

    public AcHeroActionEndBuffNextOnce(float chargeTime)
    {
        m_ChargeTime = chargeTime;
    }

    public override bool IsChargeComplete
    {
        get
        {
            return IsStarted && m_CurrentChargeTime >= m_ChargeTime;
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // パラメータグロウスから生成してパラメータバッファを作成する
        m_SkillRecordId = heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id;
        m_SkillParamBuffer.Clear();
        // Reads slots 1 and 2; a slot adds its skill type and four params only when the skill type
        // is above zero, so the list ends with 1, 6 or 11 entries, with the record id always last.
        for (int i = 1; i < 3; i++)
        {
            int skillType = 0;
            float param1 = 0f, param2 = 0f, param3 = 0f, param4 = 0f;
            heroControl.HeroReal.HeroActionParamGrowth.GetSkillParam(i, ref skillType, ref param1, ref param2, ref param3, ref param4);

            if (skillType > 0)
            {
                m_SkillParamBuffer.Add((float)skillType);
                m_SkillParamBuffer.Add(param1);
                m_SkillParamBuffer.Add(param2);
                m_SkillParamBuffer.Add(param3);
                m_SkillParamBuffer.Add(param4);
            }
        }
        m_SkillParamBuffer.Add((float)m_SkillRecordId);

        CreateChargeFx();
        SetAllChargeEffectEnabled(false);
    }

    protected override void StartInternal()
    {
        SetAllChargeEffectEnabled(true);
        m_CurrentChargeTime = 0.0f;
        m_IsCharged = false;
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

        if (totalElapsedTime >= m_ChargeTime)
        {
            SetHeroDirection(toPosition);
            heroControl.Hero.HeroActionAfter();

            // チャージが完了して発動した

            if (AcBattleController.IsManualPlayer(heroControl))
            {
                AcBattleController.AddHeroActionCount();
                heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount();
            }
        }
    }
    protected override void UpdateInternal(float elapsedTime)
    {
        m_CurrentChargeTime += elapsedTime;

        if (m_CurrentChargeTime >= m_ChargeTime && m_IsCharged == false)
        {
            m_IsCharged = true;
            ShowActionRange();
        }
    }

    protected override void SendSkillInternal(float attackRate, int attribute)
    {
        if (!heroControl.IsLocalPlayer)
        {
            return;
        }

        // A count of 1 means only the record id is present, so neither slot had a skill and
        // nothing is sent.
        if (m_SkillParamBuffer.Count <= 1)
        {
            return;
        }

        // 発動中ならなにもしない
        if (heroControl.Hero.HasBuffDebuffBySkillId(m_SkillRecordId))
        {
            return;
        }

        // No attribute or power is set; the hero targets itself, and the effect comes from the
        // parameter list alone.
        AttackParam param = new AttackParam();
        param.param = m_SkillParamBuffer;
        param.owner = param.sender = heroControl.Hero;
        AcBattleController.NotifyAttack(heroControl, heroControl.Hero, ref param);
    }
}
