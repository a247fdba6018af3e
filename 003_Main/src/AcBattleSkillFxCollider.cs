/*
 * Runs a skill's area effect as repeated hits from this object's position. RegistEmitter accepts
 * only skills whose effect_type is 20 with a positive effect_count. It stores the caster, skill
 * and card slot and derives the start, end and interval times; invalid input leaves the component
 * disabled. Update advances by the game timer, waits out the delay and disables the component at
 * the end time. At each interval it gathers objects in skill range, filters them by the skill's
 * target code and reports a special or normal skill attack to AcBattleController. The component
 * stays disabled from Awake until RegistEmitter enables it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(SphereCollider))]
public class AcBattleSkillFxCollider : LcMonoBehaviour
{
    AcBattleHeroControl m_batleHeroControlLink = null;
    AcSkillParamGrowth m_skillParamGrowthLink = null;

    /// <summary>
    /// Stays -1 until registered. It is used only for normal skills, to fetch the card from the
    /// caster's BattlePlayer.
    /// </summary>
    int m_cardSlotNo = -1;
    bool m_isSpecial = false;

    float m_elapsedTime = 0.0f;         /** 経過時間. */
    /// <summary>
    /// Accumulates time toward the next hit. Starting it at m_interval makes the first hit land on
    /// the first frame after the delay.
    /// </summary>
    float m_elapsedTimeInterval = 0.0f; /** 経過時間-1s. */
    float m_delay = 0.0f;               /** 効果発動開始時間. */
    float m_endTime = 0.0f;             /** 効果発動終了時間. */
    float m_interval = 0.0f;            /** 効果発動インターバル. */

    /**
     * @brief   エミッター登録
     * @param   [in]  aBattleHeroControl  登録イベントのHeroControl．
     * @param   [in]  aSkillParamGrowth  登録イベントのスキル情報．
     * @param   [in]  aCardSlotNo  攻撃となったカードスロット．
     * @param   [in]  aIsSpecial   必殺技であるかどうか．
     */
    public void RegistEmitter(AcBattleHeroControl aBattleHeroControl, AcSkillParamGrowth aSkillParamGrowth, int aCardSlotNo, bool aIsSpecial)
    {
        // Any failed check disables the component, so Update never runs with null links or a zero
        // interval.
        if (aBattleHeroControl == null ||
            aSkillParamGrowth == null ||
            aSkillParamGrowth.SkillParamLink == null ||
            20 != aSkillParamGrowth.SkillParamLink.effect_type ||
            aSkillParamGrowth.SkillParamLink.effect_count <= 0)
        {
            this.enabled = false;
            return;
        }
        m_batleHeroControlLink = aBattleHeroControl;
        m_skillParamGrowthLink = aSkillParamGrowth;
        m_cardSlotNo = aCardSlotNo;
        m_isSpecial = aIsSpecial;

        m_delay = aSkillParamGrowth.SkillParamLink.effect_delay;
        // Example: effect_delay 1, effect_time 3 and effect_count 6 give m_endTime 4 and
        // m_interval 0.5. Hits fall just after 1.0 s and then about every 0.5 s (1.5, 2.0, 2.5,
        // 3.0, 3.5), six in all before 4.0 s ends the effect.
        m_endTime = aSkillParamGrowth.SkillParamLink.effect_delay + aSkillParamGrowth.SkillParamLink.effect_time;
        // The float casts make this a floating-point division.
        m_interval = (float)aSkillParamGrowth.SkillParamLink.effect_time / (float)aSkillParamGrowth.SkillParamLink.effect_count;
        m_elapsedTimeInterval = m_interval;
        this.enabled = true;
    }

    //! 破棄.
    protected override void _onDestroy()
    {
        m_batleHeroControlLink = null;
        m_skillParamGrowthLink = null;
        base._onDestroy();
    }

    //! 起床
    protected override void _onAwake()
    {
        base._onAwake();

        this.enabled = false;
    }

    //! 更新.
    void Update()
    {
        // 更新時間を加算.
        m_elapsedTime += AcGameTimer.Game.deltaTime;
        // While elapsed time is at or below the delay, the method returns before touching the
        // interval accumulator, so the accumulator only starts counting after the delay.
        if (m_elapsedTime <= m_delay)
        {
            return;
        }
        else if (m_endTime <= m_elapsedTime)
        {
            // The end time is checked before any hit, so the frame that reaches m_endTime disables
            // the component without a final hit.
            this.enabled = false;
            return;
        }

        // インターバル判定.
        m_elapsedTimeInterval += AcGameTimer.Game.deltaTime;
        if (m_elapsedTimeInterval >= m_interval)
        {
            // Subtracting instead of zeroing keeps the remainder, so hit timing does not drift.
            // There is at most one hit per frame; if deltaTime exceeds the interval, the surplus
            // carries into later frames.
            m_elapsedTimeInterval -= m_interval;

            // 攻撃処理呼び出し.
            List<AcBattleObject> attackList = AcBattleUtility.GetSkillAttackRangeObject(base.TransformLink,
                                                                                        null,
                                                                                        m_skillParamGrowthLink,
                                                                                        m_batleHeroControlLink.Hero.Height + m_batleHeroControlLink.Hero.trans.position.y);
            // Filters the list in place by the target code; the list may end up empty.
            _removeNonTarget(ref attackList);

            // リストにターゲットがあるかどうか.
            if (!LcUtility.IsNullOrEmptyList<AcBattleObject>(attackList))
            {
                // 攻撃処理呼び出し.
                if (m_isSpecial)
                {
                    // IncreaseAttackCount is called only when targets remain, so ticks with
                    // nothing in range do not advance the caster's attack count.
                    AcBattleController.NotifySpecialAttack(m_batleHeroControlLink,
                                                           m_skillParamGrowthLink,
                                                           m_batleHeroControlLink.IncreaseAttackCount(),
                                                           attackList);
                }
                else
                {
                    // Normal skills pass the card at m_cardSlotNo; special attacks pass the skill
                    // parameters instead.
                    AcBattleController.NotifySkillAttack(m_batleHeroControlLink,
                                                         m_batleHeroControlLink.BattlePlayer.GetCardReal(m_cardSlotNo),
                                                         m_batleHeroControlLink.IncreaseAttackCount(),
                                                         attackList);
                }
            }
        }
    }

    /**
    * @brief	敵味方で対象が変わっていた場合にリストから除外
    * @param	[in1][out]	aList	検索リスト
    */
    void _removeNonTarget(ref List<AcBattleObject> aList)
    {
        if (aList == null)
        {
            return;
        }
        // Target codes not listed here leave the list unchanged.
        switch (m_skillParamGrowthLink.SkillParamLink.target)
        {
            // 味方単体
            case 30:
                // Iterating backward keeps RemoveAt from skipping the element that slides into the
                // removed index.
                for (int idx = aList.Count - 1; idx >= 0; idx--)
                {
                    if (aList[idx].GroupId != m_batleHeroControlLink.Hero.GroupId)
                    {
                        // 味方のグループのみ保持する.
                        aList.RemoveAt(idx);
                    }
                }
                break;
            // 敵単体
            case 20:
                for (int idx = aList.Count - 1; idx >= 0; idx--)
                {
                    if (aList[idx].GroupId == m_batleHeroControlLink.Hero.GroupId)
                    {
                        // 敵のグループのみ保持する.
                        aList.RemoveAt(idx);
                    }
                }
                break;
            // オーナー指定.
            case 40:
                // Keeps only objects whose Id equals the caster's Id.
                for (int idx = aList.Count - 1; idx >= 0; idx--)
                {
                    if (aList[idx].Id != m_batleHeroControlLink.Hero.Id)
                    {
                        // 自身のみ保持する.
                        aList.RemoveAt(idx);
                    }
                }
                break;
            // 敵全体.
            case 50:
                // Keeps at most one object: the first in list order whose group differs from the
                // caster's. If none is found the list ends up empty.
                AcBattleObject findEnemy = null;
                for (int idx = 0; idx < aList.Count; idx++)
                {
                    if (aList[idx].GroupId != m_batleHeroControlLink.Hero.GroupId)
                    {
                        // 敵のグループを検出する.
                        findEnemy = aList[idx];
                        break;
                    }
                }
                aList.Clear();
                if (findEnemy != null)
                {
                    aList.Add(findEnemy);
                }
                break;
            // 味方全体.
            case 60:
                AcBattleObject findMine = null;
                for (int idx = 0; idx < aList.Count; idx++)
                {
                    if (aList[idx].GroupId == m_batleHeroControlLink.Hero.GroupId)
                    {
                        // 味方のグループを検出する.
                        findMine = aList[idx];
                        break;
                    }
                }
                aList.Clear();
                if (findMine != null)
                {
                    aList.Add(findMine);
                }
                break;
        }
    }
}
