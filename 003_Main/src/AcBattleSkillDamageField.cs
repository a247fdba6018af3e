/*
 * Runs a damage-over-time field around a hero. Setup builds a child AcBattleBuffDebuffArea, an
 * optional looping effect and a copy of the attack parameters marked SPECIAL and DOT. In the
 * Emitting state, Update attacks through the area once per master-data interval, with power
 * recomputed from the hero's buffs. It switches to Ending when the hero dies, the game result
 * starts, the hero's accumulated damage reaches a share of max HP, or the lifetime runs out.
 * Ending destroys the component, and _onDestroy removes the area object and the effect.
 */
using System;
using UnityEngine;

public class AcBattleSkillDamageField : LcMonoBehaviour
{
    enum EState
    {
        None,
        Emitting,
        Ending,
        End,
    }
    AcBattleHeroControl m_battleHeroControlLink;
    AcBattleBuffDebuffArea m_area;
    GameObject m_goEffect;

    int m_lastHeroHp;
    int m_totalDamage;
    float m_endRatio;
    float m_time;
    float m_lifeTime;
    AttackParam m_AttackParam;
    AcSkillParamGrowth.Parameter m_SkillParam;

    EState m_state;
    
    /// <summary>ダメージ地帯 property</summary>
    public AcBattleBuffDebuffArea Area
    {
        get { return m_area; }
    }

    #region LcMonoBehaviour function

    public void Setup(AcBattleHeroControl aBattleHeroControl, AcSkillParamGrowth aSkillParamGrowth, AcSkillParamGrowth.Parameter aSkillParam, ref AttackParam aAttackParam)
    {
        // Without a hero or skill data the component removes itself and never leaves state None,
        // which Update does not handle.
        if (aBattleHeroControl == null ||
            aSkillParamGrowth == null)
        {
            UnityEngine.Object.Destroy(this);
            return;
        }
        m_battleHeroControlLink = aBattleHeroControl;
        m_SkillParam = aSkillParam;

        m_lastHeroHp = aBattleHeroControl.Hero.Hp;
        m_totalDamage = 0;
        // param2 is the share of max HP the hero may lose before the field ends, and param3 is the
        // lifetime in seconds; a value of zero or less turns that check off.
        m_endRatio = aSkillParam.param2;
        m_lifeTime = aSkillParam.param3;

        {
            // ダメージ用の地帯
            var go = new GameObject("DamageField");
            m_area = go.AddComponent<AcBattleBuffDebuffArea>();
            var trans = go.transform;
            // Parenting with worldPositionStays false, plus a zero local transform, places the
            // area exactly on this object so it moves with it.
            trans.SetParent(transform, false);

            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            m_area.Setup(aBattleHeroControl, aSkillParamGrowth, aSkillParam);
            m_area.SetEnable(true);
        }

        // エフェクトを足元に
        if (aSkillParamGrowth.SkillParamLink.id == 5000)
        {
            {
                var t = transform;
                // Only skill id 5000 gets the looping effect; AcAttachPosition keeps it on this
                // transform.
                m_goEffect = Singleton<AcBattleFactory>.Instance.CreateEffect("fx_kz00_special_loop", t.position, t.rotation, Vector3.one, 1, null, false, true);
                var attachPos = m_goEffect.AddComponent<AcAttachPosition>();
                attachPos.AttachTransform = t;
            }
        }

        m_state = EState.Emitting;
        m_time = 0;

        m_AttackParam = new AttackParam();
        m_AttackParam.owner = aAttackParam.owner;
        m_AttackParam.sender = aAttackParam.sender;
        m_AttackParam.attr_ratio = aAttackParam.attr_ratio;
        m_AttackParam.attr = battle.ATK_ATTR.SPECIAL | battle.ATK_ATTR.DOT;
        m_AttackParam.card_id = aAttackParam.card_id;
        m_AttackParam.CopyParam(ref aAttackParam);
    }

    protected override void _onDestroy()
    {
        m_battleHeroControlLink = null;
        if (m_area != null)
        {
            UnityEngine.Object.Destroy(m_area.gameObject);
        }
        if (m_goEffect != null)
        {
            UnityEngine.Object.Destroy(m_goEffect);
        }
        base._onDestroy();
    }

    void Update()
    {
        if (m_battleHeroControlLink == null)
            return;

        switch (m_state)
        {
            case EState.Emitting:   _updateEmitting();  break;
            case EState.Ending:     _updateEnding();    break;
        }
    }

    /// <summary>
    /// Clears the area's entered-hero list at every physics step.
    /// </summary>
    void FixedUpdate()
    {
        if (m_area != null)
        {
            m_area.ClearEnterdHero();
        }
    }

    #endregion LcMonoBehaviour function


    #region private method

    void _updateEmitting()
    {
        {
            bool isDead = m_battleHeroControlLink.Hero.IsHpZero();
            bool isGameResult = AcBattleController.IsGameResultCutting;
            if (isDead || isGameResult)
            {
                m_state = EState.Ending;
                return;
            }

            // Only HP drops add to m_totalDamage, and healing just raises m_lastHeroHp. Example:
            // MaxHp 1000, param2 0.3 and hits of 200 and 150 make 350, a ratio of 0.35, so the
            // field ends.
            if (m_endRatio > 0f && m_battleHeroControlLink.Hero.Hp < m_lastHeroHp)
            {
                m_totalDamage += m_lastHeroHp - m_battleHeroControlLink.Hero.Hp;

                float ratio = (float)m_totalDamage / (float)m_battleHeroControlLink.Hero.MaxHp;
                if (m_endRatio <= ratio || m_battleHeroControlLink.Hero.Hp < 0)
                {
                    m_state = EState.Ending;
                    return;
                }
            }
            m_lastHeroHp = m_battleHeroControlLink.Hero.Hp;
        }

        // m_time advances only inside _checkInterval below, so this check uses the time reached by
        // the previous frame.
        if (m_lifeTime > 0 && m_lifeTime <= m_time)
        {
            m_state = EState.Ending;
            return;
        }

        if (_checkInterval())
        {
            m_AttackParam.power = (int)AcBattleUtility.CalcBuffDebuffParam(
                m_SkillParam.param1
                , m_battleHeroControlLink.Hero.GetBuffDebuffList()
                , EBuffDebuffPotencyType.Attack | EBuffDebuffPotencyType.AttrAttack
                , (int)m_AttackParam.attr);

            m_area.NotifyAttack(ref m_AttackParam);
        }
    }

    /// <summary>
    /// Returns true when the elapsed time crosses an interval boundary. With an interval of 0.5,
    /// time going from 0.45 to 0.52 moves the count from 0 to 1 and gives one attack; a frame that
    /// spans several boundaries still gives only one.
    /// </summary>
    bool _checkInterval()
    {
        float intervalSeconds = AcMasterDataAll.GetById("HR_SKILL_PARAM").param1;

        float preTrueTime = m_time;
        m_time += AcGameTimer.Game.deltaTime;

        int preCount = Mathf.FloorToInt(preTrueTime / intervalSeconds);
        int count = Mathf.FloorToInt(m_time / intervalSeconds);

        return preCount < count;
    }

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so the lines after it still disable the
    /// area and set End; the area object itself is destroyed in _onDestroy.
    /// </summary>
    void _updateEnding()
    {
        UnityEngine.Object.Destroy(this);
        m_area.SetDisable();
        m_state = EState.End;
    }


    #endregion
}
