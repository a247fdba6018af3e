/*
 * Turns queued hits into final damage or heal amounts for one battle hero, applies its active
 * buff/debuffs every update, and chooses its compass target and skill target. UpdateDamage drains
 * the hero's damage list; only the local player sends the result over the network and may switch
 * its compass target to the attacker. ApplyBuffDebuff rebuilds time scale, attack speed, the
 * dash-skill-jump flag and the berserk parameter buffer from scratch on each pass, and
 * CheckDashSkillJump reads that flag. UpdateTarget releases stale targets and calls
 * UpdateSkillTarget; both re-scan their candidate lists once every five calls.
 */
#region

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;
using UnityEngine.AI;
using System;
using battle;
using CpsProtocol.message;
using CpsProtocol;

#endregion

public partial class AcBattleHeroControl
    : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
    #region implements


    /// <summary>
    /// Returns true only when m_dashingTimer has reached param2 of the HR_ACTION_THRESHOLD record
    /// and the hero's current speed has reached the required speed. The required speed is param1
    /// scaled by the total speed ratio and then by speed buffs. Example: param1 10 and ratio 1.2
    /// give 12 before buffs, so sqrMagnitude must be at least 144 minus epsilon.
    /// </summary>
    private bool CheckDashAttackThreshhold()
    {
        AcMasterDataAllRecord threshold = AcMasterDataAll.GetById("HR_ACTION_THRESHOLD");
        var futureSpeed = AcBattleUtility.CalcBuffDebuffParam(threshold.param1 * m_battlePlayer.BattleHeroReal.TotalSpeedRatio, Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Speed);
        if (m_dashingTimer < threshold.param2)
        {
            return false;
        }
        // Squared magnitudes are compared, so no square root is taken. Epsilon lets a speed that
        // sits exactly on the threshold pass.
        if (m_hero.Speed.sqrMagnitude < futureSpeed * futureSpeed - Mathf.Epsilon)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same test as CheckDashAttackThreshhold, but for the skill jump it uses param3 as the base
    /// speed and param4 as the minimum dash time.
    /// </summary>
    private bool CheckDashSkillJumpThreshold()
    {
        AcMasterDataAllRecord threshold = AcMasterDataAll.GetById("HR_ACTION_THRESHOLD");
        var futureSpeed = AcBattleUtility.CalcBuffDebuffParam(threshold.param3 * m_battlePlayer.BattleHeroReal.TotalSpeedRatio, Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Speed);
        if (m_dashingTimer < threshold.param4)
        {
            return false;
        }
        if (m_hero.Speed.sqrMagnitude < futureSpeed * futureSpeed - Mathf.Epsilon)
        {
            return false;
        }
        return true;
    }
    private bool CheckDashSkillJump()
    {
        // Only the local player qualifies, and only while dashing with no dash input held, no
        // special attack triggered and no card slot requested. The dashSkillJumpEnabled flag is
        // set during ApplyBuffDebuff when an enabled effect 920 is present.
        if (IsLocalPlayer 
            && dashSkillJumpEnabled 
            && m_hero.IsDashing() 
            && !m_isInputDash
            && !m_trgSpecialAttack
            && m_requestCardSlot <= 0)
        {
            // 占領地の前方にいる場合は体当たりによる占領をするために、加速を維持する
            if (m_enteredCapturingLand != null && CanLandCapture(m_enteredCapturingLand as AcStageLand, false))
            {
                return false;
            }
            // 加速の閾値判定
            if (!CheckDashSkillJumpThreshold())
            {
                return false;
            }
            // ダッシュスキルジャンプのバフがない場合は許可しない
            if (!m_hero.HasBuffDebuffByEffectId(920))
            {
                return false;
            }

            // Every gate passed: not over a capturable land, fast enough for long enough, and
            // carrying effect 920.
            return true;
        }
        return false;
    }

    /// <summary>
    /// ダメージを受けとったら発動.
    /// </summary>
    private void UpdateDamage()
    {
        // Each entry in the list is resolved in order. The list is cleared after the loop, so
        // entries skipped with continue are dropped as well.
        List<AttackParam> damageList = m_hero.GetDamageList();
        if (damageList.Count > 0)
        {
            // Fraction of MaxHp that the dash damage accumulated during a dash must reach before
            // DashDamage triggers.
            float amount = AcMasterDataAll.GetById("HR_DASH_DAMAGE_AMOUNT").param1;
            for (int i = 0; i < damageList.Count; i++)
            {
                AttackParam atkParam = damageList[i];
                var atkAttribute = AcGameUtility.ConvertAtkAttrToCardAttr(atkParam.attr);
                var isWeak = false;

                // Only the local player rewrites the attack for destroy buff/debuff effects.
                // ReplaceDestroyBuffSkill runs only when ProcessDestroyBuffOrDebuff returns false.
                if (IsLocalPlayer)
                {
                    // デバフによるダメージ倍率変化
                    if(!AcBattleController.ProcessDestroyBuffOrDebuff(this, ref atkParam))
                    {
                        // 属性を持たない効果は耐性処理に入らないので、属性選別が必要
                        ReplaceDestroyBuffSkill(ref atkParam, atkAttribute);
                    }
                }
                
                // Produces the power that is actually applied and sets isWeak, which later goes to
                // the hit effect, the network message and NotifyDamageObject.
                int actualPower = AcBattleUtility.CalcAttackPower(ref atkParam, this, m_battlePlayer, ref isWeak);
                // A heal that arrives while the hero is reserved for death is zeroed, so it plays
                // no effect and heals nothing.
                if (atkParam.HasAttr(ATK_ATTR.HEAL))
                {
                    if (m_hero.IsDeadReserve())
                    {
                        actualPower = 0;
                    }
                }
                // Zero or negative power plays no reaction. Heals never play a hit reaction,
                // because IsDamagePerformance returns false for them.
                if (actualPower > 0)
                {
                    bool damagePerformance = IsDamagePerformance(atkParam.attr);
                    if (damagePerformance)
                    {
                        // While muteki, the hit animation is skipped, but PlayHit below still runs
                        // and receives the muteki state.
                        if (!m_hero.IsMuteki())
                        {
                            //確定ダメージなしかお化け状態でなければヒット反応
                            m_hero.PlayDamage(atkParam.sender.trans.position, atkParam.hit_pos, atkParam.attr);
                        }
                        //確定ダメージでもヒットエフェクトは再生
                        m_effect.PlayHit(ref atkParam.hit_pos, AcBattleUtility.HasAttackAttribute(atkParam.attr, ATK_ATTR.DASH), isWeak, m_hero.IsMuteki(), atkAttribute, atkParam, m_battlePlayer.GetHeroId(), IsGuardedAttackParam(ref atkParam), null);
                    }
                }
                
                // Remote copies of this hero stop after the visuals. Sending damage, lifesteal and
                // retargeting happen only on the local player.
                if (IsLocalPlayer)
                {
                    // targetGenerateCountとGenerateCountが一致しない場合、攻撃エフェクトがbyeされているのでダメージを無視する
                    if (atkParam.targetGenerateCount > 0 && Hero.GenerateCount != atkParam.targetGenerateCount)
                    {
                        // A stale entry is skipped before any damage is sent. It is still removed
                        // by the Clear below.
                        continue;
                    }

                    // Each enabled effect 220 turns part of the damage into a heal sent by this
                    // hero to itself, applied in turn to the already reduced power. Example: 100
                    // damage with Param 0.3 gives a heal of 30 and leaves 70; a second 0.3 buff
                    // gives 21 and leaves 49.
                    List<AcBattleObjectBuffDebuff> buffDebuffs = m_hero.GetBuffDebuffList();
                    for (int bi = 0; bi < buffDebuffs.Count; bi++)
                    {
                        AcBattleObjectBuffDebuff buffDebuff = buffDebuffs[bi];

                        if (!buffDebuff.IsEnable)
                        {
                            continue;
                        }
                        
                        int skillEffectId = buffDebuff.EffectId;
                        switch(skillEffectId)
                        {
                        case 220:
                            //自分の攻撃した回復する
                            if (actualPower > 0 && !atkParam.HasAttr(ATK_ATTR.HEAL) && !atkParam.HasAttr(ATK_ATTR.SUICIDE))
                            {
                                AttackParam healAtkParam = atkParam;
                                healAtkParam.attr = ATK_ATTR.HEAL;
                                healAtkParam.sender = healAtkParam.owner = m_hero;
                                healAtkParam.power = (int) (actualPower * buffDebuff.Param);
                                healAtkParam.attr_ratio = 1.0f;
                                healAtkParam.ClearParam();
                                // Clamped at zero, so a Param above 1 cannot make the damage
                                // negative.
                                actualPower = Mathf.Max(actualPower - healAtkParam.power, 0);
                                m_hero.SendAttack(ref healAtkParam);
                            }
                            break;
                        }
                    }
                    // The reduced power is written back so the message and the notification carry
                    // the amount left after lifesteal.
                    atkParam.power = actualPower;

                    // HP is captured before the send and notify calls, so the entry that takes HP
                    // from above zero to zero or below can be detected afterwards.
                    int beforeDamageApplied = m_hero.Hp;
                    if (Hero.IsGuardBuff())
                    {
                        // Marks the attack as hitting a guard before the network message is built
                        // from it.
                        atkParam.attr |= ATK_ATTR.GUARD_ENABLED;
                    }
                    // The local result is sent to the other clients under this player's UserId and
                    // is then applied through NotifyDamageObject.
                    message.MltDamage mltDmg = AcNetworkUtility.CreateMltDamage(ref atkParam, m_hero, isWeak);
                    AcNetworkController.SendMltDamage(mltDmg, UserId);
                    AcBattleController.NotifyDamageObject(m_hero, ref atkParam, isWeak, m_hero.IsMuteki());

                    // Only the killing blow is stored. Later entries that land on an already dead
                    // hero fail the beforeDamageApplied > 0 test and do not overwrite it.
                    if (beforeDamageApplied > 0 && m_hero.Hp <= 0)
                    {
                        m_lastDamage.atk_param = atkParam;
                        m_lastDamage.is_weak = isWeak;
                    }

                    // While dashing or dash attacking, accumulated dash damage is checked against
                    // a share of MaxHp. Example: MaxHp 1000 and amount 0.3 give a threshold of
                    // 300, after int truncation.
                    if (m_hero.IsDashing() || m_hero.IsDashAttacking())
                    {
                        // 振り下ろし発動
                        if (m_hero.GetDashDamageAmount() >= (int) (m_hero.MaxHp*amount))
                        {
                            m_hero.DashDamage();
                        }
                    }
                    
                    // ターゲットが未決定なら攻撃を加えた対象をコンパスターゲットにする
                    if (m_targetObj == null)
                    {
                        // スキルターゲットが決定している場合はそちらを優先する
                        if (m_skillTarget == null || m_skillTarget == m_forecastTargetObj)
                        {
                            // Retargeting also requires that this hero owns the compass, the
                            // attacker is someone else, the hero is not capturing land, dash is
                            // not held, no auto target has been set yet, and the attacker is in
                            // another group.
                            if (AcBattleController.IsCompassOwner(this))
                            {
                                // ターゲットが未決定の場合は攻撃を受けた対象をコンパスターゲットにする
                                if (m_hero != atkParam.owner)
                                {
                                    // 占領ゾーン上にいる場合は何も切り替えない
                                    if (!m_hero.IsLandCapturing())
                                    {
                                        // ダッシュ入力中は何もしない
                                        if (!m_isInputDash)
                                        {
                                            if (!m_isAutoTarget)
                                            {
                                                // 同じグループからの攻撃では切り替えない
                                                if (atkParam.owner.GroupId != m_hero.GroupId)
                                                {
                                                    // 自キャラの射程圏内である場合はターゲットを自動変更する
                                                    float cleateRange = m_battlePlayer.BattleHeroReal.TotalAttackRangeRatio;
                                                    // The attack range ratio is widened by the hero
                                                    // record's begin-range ratio only when that ratio
                                                    // exceeds 1. Example: 5 × 1.5 gives 7.5, while a
                                                    // ratio of 0.8 leaves 5 unchanged.
                                                    float aspcond_range_ratio = HeroReal.HeroRecordLink.AttackBeginRangeRatio;

                                                    // atk_begin_range_ratio を参照
                                                    if (aspcond_range_ratio > 1.0f + Mathf.Epsilon)
                                                    {
                                                        cleateRange *= aspcond_range_ratio;
                                                    }
                                                    
                                                    if (Vector3.Distance(m_hero.trans.position, atkParam.owner.trans.position) <= cleateRange + Mathf.Epsilon)
                                                    {
                                                        AcBattleController.SetCompassTarget(this, atkParam.owner);
                                                        // After the first automatic switch this flag blocks
                                                        // any further switching through hits.
                                                        m_isAutoTarget = true;
                                                    }
                                                }
                                        	}
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Emptying the list ensures each damage entry is processed exactly once.
            damageList.Clear();
        }
    }
    
    /// <summary>
    /// Returns true only when the hero has a guard buff, the attack lacks PENETRATION, and no
    /// parameter slot carries skill id 290, 300, 310 or 10160. An attack with no parameter slots
    /// counts as guarded whenever the guard buff is up.
    /// </summary>
    public bool IsGuardedAttackParam(ref AttackParam atkParam)
    {
        if (!Hero.IsGuardBuff() || atkParam.HasAttr(ATK_ATTR.PENETRATION))
        {
            return false;
        }
        for (int i = 0 ; i < atkParam.GetParamNum() ; ++i)
        {
            switch (atkParam.GetSkillId(i))
            {
            case 290:
            case 300:
            case 310:
            case 10160:
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Slots holding skill id 670, 680, 690 or 700 are overwritten with the five values of the
    /// DESTROY_BUFF_SKILL_REPLACEMENT record. The attack's skill area shape then decides the rest:
    /// 90 or 160 makes it a zero-power area hit with its params removed, while other shapes
    /// recompute the power from the replacement values. Nothing changes when the record is missing,
    /// the attack has no params, or no slot matches.
    /// </summary>
    private void ReplaceDestroyBuffSkill(ref AttackParam param, EAttributeType atkAttribute)
    {
        var replacementRecord = AcMasterDataAll.GetById("DESTROY_BUFF_SKILL_REPLACEMENT");
        int skillId = param.GetSkillRecordId();
        var skillRecord = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(skillId);
        
        if (replacementRecord != null && param.HasParam())
        {
            // The reused field buffer is cleared and refilled from the attack's current params on
            // every call, so earlier calls leave nothing behind.
            paramsBufferForReplacement.Clear();
            paramsBufferForReplacement.AddRange(param.param);

            bool isApplyNormalDetonateReplacement = false;
            bool isApplyAreaDetonateReplacement = false;

            for (int i = 0; i < param.GetParamNum(); i++)
            {
                int effectId = param.GetSkillId(i);
                if (effectId 
                    == 670 
                    || effectId 
                    == 680
                    || effectId 
                    == 690
                    || effectId 
                    == 700
                    )
                {
                    // Each slot takes five consecutive floats. Slot i writes indices i*5 to i*5+4,
                    // so slot 2 fills indices 10 to 14.
                    paramsBufferForReplacement[i * 5]       = replacementRecord.param1;
                    paramsBufferForReplacement[i * 5 + 1]   = replacementRecord.param2;
                    paramsBufferForReplacement[i * 5 + 2]   = replacementRecord.param3;
                    paramsBufferForReplacement[i * 5 + 3]   = replacementRecord.param4;
                    paramsBufferForReplacement[i * 5 + 4]   = replacementRecord.param5;

                    // Every matching slot checks the same skill record, so all matches fall into
                    // the same branch. The normal branch is tested first below.
                    if ((int) skillRecord.area_shape 
                        == 90 
                        || (int) skillRecord.area_shape 
                        == 160)
                    {
                        // 範囲
                        isApplyAreaDetonateReplacement = true;
                    }
                    else
                    {
                        // 通常
                        isApplyNormalDetonateReplacement = true;
                    }
                }
            }

            if (isApplyNormalDetonateReplacement)
            {
                // 通常
                float newDamageAmount = 0.0f;

                // 属性計算なしのダメージ量を計算
                if (param.sender != null)
                {
                    // The power is computed from the sender's player and buffs, not from this
                    // hero's.
                    var battlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(param.sender.Id);
                    if (battlePlayer != null)
                    {
                        // The attribute ratio is 1.0, so the replacement damage carries no
                        // attribute scaling before the sender's attack, skill-attack and
                        // attribute-attack buffs are applied.
                        AcBattleUtility.CalculateAttackPower(battlePlayer, (int)replacementRecord.param1, replacementRecord.param2, replacementRecord.param3, replacementRecord.param4, replacementRecord.param5, 1.0f, ref newDamageAmount, null);

                        EBuffDebuffPotencyType potency = EBuffDebuffPotencyType.Attack | EBuffDebuffPotencyType.SkillAttack | EBuffDebuffPotencyType.AttrAttack;
                        
                        newDamageAmount = AcBattleUtility.CalcBuffDebuffParam(newDamageAmount, battlePlayer.HeroLink.GetBuffDebuffList(), potency, (int)param.attr, Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(param.GetSkillRecordId()));
                    }
                }

                // At least 1, even when the sender or its player cannot be found and
                // newDamageAmount stays 0.
                param.power     = Mathf.Max((int)newDamageAmount, 1);
                param.param     = paramsBufferForReplacement;
            }
            else if (isApplyAreaDetonateReplacement)
            {
                // 範囲
                param.power = 0;

                // エフェクトがあったら再生する
                if (!string.IsNullOrEmpty(skillRecord.file_hit))
                {
                    // The area case has no hit position of its own, so the effect plays at the
                    // hero's position.
                    var hitPos = m_hero.trans.position;
                    m_effect.PlayHit(ref hitPos, false, false, m_hero.IsMuteki(),
                        atkAttribute, param, m_battlePlayer.GetHeroId(), IsGuardedAttackParam(ref param), null);
                }

                // Removing the params means later processing sees no skill params for this attack.
                param.param = null;
            }
        }
    }

    /// <summary>
    /// Returns false whenever the HEAL bit is set, even if other attribute bits are set as well.
    /// </summary>
    private bool IsDamagePerformance(ATK_ATTR aAtkAttr)
    {
        // 回復時は被演出判定では false を返す
        if ((aAtkAttr & ATK_ATTR.HEAL) == ATK_ATTR.HEAL)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Buffs are walked from last to first, so removing the current entry (effect 10120) does not
    /// shift entries not yet visited, provided RemoveBuffDebuff removes from this same list. Time
    /// scale and attack speed are multiplied up from 1.0, and the hero is updated only when a
    /// product changes.
    /// </summary>
    private void ApplyBuffDebuff()
    {
        // Filled with five floats per berserk buff and ended with a single 0 after the loop.
        // Example: one berserk buff gives [640, 0, Param4, 0, 0, 0].
        paramsBufferForAttackBuffDebuff.Clear();
        List<AcBattleObjectBuffDebuff> buffDebuffs = m_hero.GetBuffDebuffList();
		// Default interval between ticks for periodic heals and periodic damage.
		float amount = AcMasterDataAll.GetById("HR_SKILL_PARAM").param1;
        float timeScale = 1.0f;
        float attackSpeed = 1.0f;
        bool nonControllable = false;
        // Reset on every pass, so the dash skill jump switches off on the first pass after the
        // last enabled 920 buff stops being enabled.
        dashSkillJumpForce = 0.0f;
        dashSkillJumpEnabled = false;

        for (int bi = buffDebuffs.Count - 1; bi >= 0; bi--)
        {
            AcBattleObjectBuffDebuff buffDebuff = buffDebuffs[bi];

            if (!buffDebuff.IsEnable)
            {
                continue;
            }

            int skillEffectId = buffDebuff.EffectId;
            switch (skillEffectId)
            {
                case 10050:
                    // スペシャル発動
                    if (Singleton<AcBattleTimeScaleManager>.Instance.IsInFreezeActionTime()
                        && AcBattleController.IsGameRunning)
                    {
                        // ゲーム実行中でフリーズアクション中は時止めしない
                    }
                    else
                    {
                        // The special skill timer restarts only when the special attack is not
                        // already ending. The first branch above skips this while a freeze action
                        // is running during a live game.
                        if (!m_hero.IsSpecialAttackEnding())
                        {
                            m_specialSkillEndTimer = 0.0f;
                            m_isEnableSpecialSkillTimer = true;
                        }
                    }
                    break;
                case 10052:
                    // 特定の時止めスケールに合わせる
                    float scale = 1.0f / Singleton<AcBattleTimeScaleManager>.Instance.GetCurrentTimeScale();
                    buffDebuff.Param = scale;
                    timeScale *= scale;
                    break;
                case 920:
                    // ダッシュスキルジャンプの追加
                    dashSkillJumpForce = Mathf.Max(dashSkillJumpForce, buffDebuff.Param2);
                    dashSkillJumpEnabled = true;
                    break;
				case 20:	// 継続回復
				case 710:	// 継続回復
				case 720:	// 継続回復
					// Periodic heals stop while the hero is dying or reserved for death.
					if(!m_hero.IsDeading() && !m_hero.IsDeadReserve())
					{
						// Only one enabled 720 entry heals per pass. The downward scan keeps the
						// first entry whose value, taken from Param1 or Param2 depending on
						// whether that entry's UserId is this hero's, is strictly greater than the
						// running maximum, which starts at 0. Ties keep the higher index, and if
						// every value is 0 or less no entry heals.
						if(buffDebuff.EffectId == 720)
						{
							// 自分のバフデバフのパラメータは同じだが、自分と被自分で値を取り分ける
							var param = default(float);
							var currIndex = -1;
							for (int i = buffDebuffs.Count-1 ; i >= 0 ; --i)
							{
								var other = buffDebuffs[i];
								if (!other.IsEnable || other.EffectId != buffDebuff.EffectId)
								{
									continue;
								}
								var paramWork = other.UserId != UserId ?
									buffDebuff.Param1 : buffDebuff.Param2;
								if (paramWork <= param)
								{
									continue;
								}
								param = paramWork;
								currIndex = i;
							}
							// 優先順位が低かったらスキップする
							if (currIndex != bi)
							{
								continue;
							}
						}
						float healInterval = amount;
						if (buffDebuff.EffectId == 720)
						{
							// 他人の場合はParam3、自分の場合はParam4の値を発動間隔に使用
							healInterval = buffDebuff.UserId != UserId ? buffDebuff.Param3 : buffDebuff.Param4;
						}
						if (AcBattleUtility.IsContinuityBuffDebuffApplyTiming(buffDebuff, healInterval))
						{
							var senderPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(buffDebuff.UserId);
							AttackParam healParam = new AttackParam();
							healParam.attr = ATK_ATTR.HEAL;
							// Heal is a fraction of MaxHp, truncated. Example: MaxHp 2000 and
							// Param 0.05 give 100.
							healParam.power = (int)(m_hero.MaxHp * buffDebuff.Param);
							if (null != senderPlayer)
							{
								healParam.owner = senderPlayer.HeroLink;
							}

							// A self-applied heal from skill param 6140 on a hero at full HP is
							// flagged NO_DAMAGE_EFFECT.
							if (buffDebuff.ParamLink.SkillParamLink.id == 6140 && buffDebuff.UserId == UserId && (m_hero.Hp >= m_hero.MaxHp))
							{
								healParam.attr |= ATK_ATTR.NO_DAMAGE_EFFECT;
							}
							
							if (buffDebuff.EffectId == 720)
							{
								// 他人の場合はParam1、自分の場合はParam2の値を使用してHP回復
								var param = buffDebuff.UserId != UserId ? buffDebuff.Param1 : buffDebuff.Param2;
								if (param <= 0)
								{
									// This continue moves to the next buff entry, skipping the
									// heal, its report and the score.
									continue;
								}
								healParam.power = (int)(m_hero.MaxHp * param);
							}
							
							// The score gets the value AddHp returns, while OnDamage is given the
							// requested power.
							int healAmount = m_hero.AddHp(healParam.power);
							BattlePlayer.OnDamage(healParam, healParam.power, false, m_hero.Hp);
							if (null != senderPlayer)
							{
								senderPlayer.BattlePlayerScore.AddHeal(healAmount);
							}
						}
					}
					break;
                case 80:
                case 120:
                case 460:
                case 500:
                    // These effects multiply together. Example: 0.5 and 0.8 give a local time
                    // scale of 0.4.
                    timeScale *= buffDebuff.Param;
                    break;
				case 340:	// 継続腐食攻撃
				case 380:	// 継続腐食攻撃
				case 620:	// 継続腐食攻撃
					// 継続ダメージ回復アクションが1つでも開始中だったら発動させない
					bool applyContinuousAttack = true;
					// Effect 620 is held back while any AcHeroActionContinueDamageAndHeal in
					// HeroActions has started; 340 and 380 are never held back.
					if (buffDebuff.EffectId == 620)
					{
						for (int ai = 0 ; ai < HeroActions.Count ; ++ai)
						{
							var action = HeroActions[ai] as AcHeroActionContinueDamageAndHeal;
							if (action == null || !action.IsStarted)
							{
								continue;
							}
							applyContinuousAttack = false;
							break;
						}
					}
					// 定期発動デバフ処理
					if (applyContinuousAttack && AcBattleUtility.IsContinuityBuffDebuffApplyTiming(buffDebuff, amount))	//発動ラグチェック
					{
						// The hit position is recomputed on each tick from the sender and the
						// hero's current position before the stored attack is sent.
						buffDebuff.additionalAttackParam.hit_pos = AcBattleUtility.CalcAttackHitPosition(buffDebuff.additionalAttackParam.sender, m_hero);
						m_hero.SendAttack(ref buffDebuff.additionalAttackParam);
					}
					break;
                case 10120:
                    // Effect 10120 uses Param1 as its interval, fires once, and then removes
                    // itself by skill param id, effect id and UserId.
                    if(AcBattleUtility.IsContinuityBuffDebuffApplyTiming(buffDebuff,buffDebuff.Param1))	//発動ラグチェック
                    {
                        buffDebuff.additionalAttackParam.hit_pos = AcBattleUtility.CalcAttackHitPosition(buffDebuff.additionalAttackParam.sender, m_hero);
                        m_hero.SendAttack(ref buffDebuff.additionalAttackParam);
                        m_hero.RemoveBuffDebuff(buffDebuff.ParamLink.SkillParamLink.id ,buffDebuff.EffectId,buffDebuff.UserId);
                    }
                    break;
				case 550:
					// スキルゲージ増加率ブースト(合計)
					if (BattlePlayer.CanAddSkillGauge())
					{
						// Each call overwrites the ratio, so with several 550 buffs the one
						// visited last, at the lowest index, decides it.
						BattlePlayer.SetExternalSkillGuageIncreasingRatio(buffDebuff.Param1);
					}
                    break;
                case 10200:
                    // 狂化
                    paramsBufferForAttackBuffDebuff.Add(640);
                    paramsBufferForAttackBuffDebuff.Add(0);
                    paramsBufferForAttackBuffDebuff.Add(buffDebuff.Param4);
                    paramsBufferForAttackBuffDebuff.Add(0);
                    paramsBufferForAttackBuffDebuff.Add(0);
                    
                    // Berserk takes control away from the local player. When the hero is idle and
                    // has no live target, it clears the target and counts berserkFindTargetTime
                    // down, then picks the nearest reachable enemy by NavMesh distance and
                    // restarts the countdown from Param3.
                    if (IsLocalPlayer)
                    {
                        nonControllable = true;
                        
                        // 攻撃中でなく、ターゲットがいない場合は最寄りの敵を探す
                        if (!Hero.IsAttacking())
                        {
                            if (TargetObj == null || TargetObj .Hp <= 0)
                            {
                                SetTarget(Hero.trans.position, null, false);
                                berserkFindTargetTime -= Hero.deltaTime;

                                if (berserkFindTargetTime <= 0)
                                {
                                    var length = float.MaxValue;
                                    AcBattleHeroControl search = null; 

                                    foreach (AcBattleHeroControl other in AcBattleController.GetAllPlayer())
                                    {
                                        // Candidates must be in another group, differ from the
                                        // current target, have HP left and not be hidden.
                                        if (other.Hero.GroupId != Hero.GroupId
                                            && other.Hero != TargetObj
                                            && !other.Hero.IsHpZero()
                                            && !other.Hero.IsHide())
                                        {
                                            if (tempPath == null)
                                            {
                                                // One NavMeshPath is allocated on first use and
                                                // reused for every search.
                                                tempPath = new NavMeshPath();
                                            }
                                            
                                            // Enemies with no NavMesh route are skipped. If none
                                            // is reachable, the target stays cleared until the
                                            // next countdown.
                                            if (AcAIUtility.TryGetDistanceByNavMesh(Hero.trans.position, other.Hero.trans.position, tempPath, out var dist, true))
                                            {
                                                if (dist < length)
                                                {
                                                    length = dist;
                                                    search = other;
                                                }
                                            }
                                        }
                                    }
                                    
                                    if (search != null)
                                    {
                                        SetTarget(search.Hero.trans.position, search.Hero, false);
                                    }

                                    berserkFindTargetTime = buffDebuff.Param3;
                                }
                            }
                        }
                    }
                    break;
                case 890:
                    // Attack speed multiplies the same way as time scale. Example: 1.2 and 1.5
                    // give 1.8.
                    attackSpeed *= buffDebuff.Param;
                    break;   
            }
        }

        // The local time scale is changed only when the product actually differs, to avoid a call
        // on every frame.
        if (Mathf.Abs(m_hero.localTimeScale - timeScale) > Mathf.Epsilon)
        {
            m_hero.ChangeLocalTimeScale(timeScale);
        }

        if (Mathf.Abs(m_hero.AttackSpeed - attackSpeed) > Mathf.Epsilon)
        {
            m_hero.SetAttackSpeed(attackSpeed);
        }

        paramsBufferForAttackBuffDebuff.Add(0);
        // Passing false on every pass without berserk restores control as soon as berserk ends.
        SetNonControllableAI(nonControllable);
    }
	
    /// <summary>
    /// ターゲット更新.
    /// </summary>
    private void UpdateTarget()
    {
        // ゲーム終了時にはターゲットを変更しない
        if (AcBattleController.IsGameEnded || AcBattleController.IsGameExit)
        {
            // Once the game has ended or exited, the skill target and compass target are cleared
            // and no search runs.
            m_skillTarget = null;
            AcBattleController.SetCompassTarget(this, null);
            return;
        }
        
        // アクション中にはターゲットを変更しない
        if (m_hero.IsHeroAction()
            || m_hero.IsHeroActionAfterTriggered
            || m_hero.IsHeroActionAfter()
            || Hero.IsFreezeDebuff()
            || Hero.IsSpecialAttackEnding())
        {
            // During hero actions, freeze debuffs or the end of a special attack, every target,
            // including the forecast, is dropped.
            m_skillTarget = null;
            m_forecastTargetObj = null;
            AcBattleController.SetCompassTarget(this, null);
            return;
        }

        if (!IsLocalPlayer)
        {
            // For remote heroes, target state is left as it is here.
            return;
        }

        if (IsEnableAI())
        {
            // An AI-controlled hero keeps its compass target but loses its skill target.
            m_skillTarget = null;
            return;
        }

        // The skill target is refreshed before the compass target is released or searched.
        UpdateSkillTarget();

        // A land of the hero's own group is untargeted unless the hero is capturing it or in a
        // skill attack.
        if (m_targetObj != null && m_targetObj.Type == TARGET_TYPE.LAND && m_targetObj.GroupId == m_hero.GroupId && !m_hero.IsLandCapturing() && !m_hero.IsSkillAttacking())
        {
            // 味方陣地がターゲットになっている場合はターゲット解除
            AcBattleController.SetCompassTarget(this, null);
        }

        // Movement or dash input counts as manual operation, except that dash input does not count
        // while capturing land or when a capture is triggered.
        bool isOperated = m_isInputMove || m_isInputDash;

        if (m_hero.IsLandCapturing() || m_trgLandCapture)
        {
            if (m_isInputDash)
            {
                isOperated = false;
            }
        }

        if (m_targetObj != null)
        {
            bool needRelease = false;

            if (m_targetObj.Type == TARGET_TYPE.PLAYER)
            {
                // A player target is released when it is dead, hidden, out of the attack list
                // while unlocked, or blocked by the raycast check.
                if (m_targetObj.Hp <= 0 || m_targetObj.IsHide() || (!m_isTargetObjLock && !m_attackTargetList.Contains(m_targetObj)))
                {
                    needRelease = true;
                }
                else
                {
                    if (!CheckRaycastTarget(m_targetObj, Vector3.Distance(m_hero.trans.position, m_targetObj.trans.position)))
                    {
                        needRelease = true;
                    }
                }
                
                // 敵がターゲットではないのに味方がターゲットになっている場合はターゲットを解除する
                if (m_targetObj.GroupId == m_hero.GroupId 
                    && !m_hero.IsSkillAttacking()
                    && !m_hero.IsSpecialAttaking()
                    && !m_hero.IsSpecialAttackEnding()
                    && !m_hero.IsHeroAction()
                    && !m_hero.IsHeroActionAfter())
                {
                    // An ally target is dropped unless a skill, special attack or hero action is
                    // underway.
                    needRelease = true;
                }
            }
            
            if (m_targetObj.Type == TARGET_TYPE.LAND)
            {
                AcStageLand lockOnLand = m_targetObj as AcStageLand;
                if (lockOnLand != null)
                {
                    // Checks for a land target are skipped during any stage of land capture.
                    bool isLanding = m_hero.IsLandCaptureStart() || m_hero.IsLandCaptureLoopStart() || m_hero.IsLandCapturing() || m_hero.IsLandCaptureLooping() || m_hero.IsLandCaptureFastLooping() || m_hero.IsLandCaptureSuccess() || m_hero.IsLandCaptureFailed();
                    if (!isLanding)
                    {
                        bool hasReservedEvent = m_reservedExecCardSlotQueue.Count > 0 || m_hero.IsSkillAttacking();
                        if (!hasReservedEvent)
                        {
                            // Outside capture, and with no queued card or skill attack, a land
                            // target stays only while it can be captured, is not guarding and the
                            // hero is inside its capture area.
                            bool isValid = CanLandCapture(lockOnLand, true) && !lockOnLand.IsGuarding && lockOnLand.IsInCaptureArea(this);
                            if (!isValid)
                            {
                                needRelease = true;
                            }
                        }
                    }
                }
            }
            
            // Manual operation releases the target only when no card is queued and no skill attack
            // or capture start is underway. Any release also removes the lock.
            if ((isOperated && m_reservedExecCardSlotQueue.Count == 0 && !m_hero.IsSkillAttacking() && !m_hero.IsLandCaptureStart()) || needRelease)
            {
                m_isTargetObjLock = false;
                AcBattleController.SetCompassTarget(this, null);
            }
        }

        if (m_targetObj != null || m_hero.Hp <= 0)
        {
            // The frame counter is zeroed so that the next search runs on the first call after the
            // target is lost.
            m_forecastTargetSearchFrame = 0;
            m_forecastTargetObj = null;
            return;
        }

        // 攻撃対象の索敵
        m_forecastTargetSearchFrame--;
        if (m_forecastTargetSearchFrame <= 0)
        {
            // The forecast search runs once every five calls.
            m_forecastTargetSearchFrame = 5;
            
            AcBattleObject target = null;
            int listCount = m_attackTargetList.Count;
            if (target == null && listCount > 0)
            {
                Vector3 forward = m_hero.trans.forward;
                float currentDist = float.MaxValue;

                for (int ti = 0; ti < listCount; ti++)
                {
                    var check_target = m_attackTargetList[ti];
                    Vector3 normalizedPos = check_target.trans.position - m_hero.trans.position;
                    float dist = normalizedPos.magnitude;

                    // Heroes without LONG range ignore candidates too far above or below. Example:
                    // hero height 2 and target height 1.5 keep only height differences from -1.5
                    // to 2.
                    float distanceY = normalizedPos.y;
                    // 射程タイプの確認
                    if (HeroReal.HeroRecordLink.AttackRangeType != (int) AttackRangeType.LONG)
                    {
                        // ターゲットが近距離の場合は高さが一定上だったら排除
                        if ( !(-check_target.Height <= distanceY && distanceY <= m_hero.Height ) )
                        {
                            continue;
                        }
                    }

                    // The vertical part is removed before normalizing, so facing is judged on the
                    // horizontal plane.
                    normalizedPos.y = 0.0f;
                    normalizedPos.Normalize();
                    float innerProduct = Vector3.Dot(forward, normalizedPos);
                    
                    // Distance and facing are combined into one score. The raycast runs only for a
                    // candidate that would beat the current best, which saves casts.
                    float newDist = AcBattleUtility.CalcTargetDist(dist, innerProduct);
                    
                    if(newDist < currentDist)
                    {
                        if (CheckRaycastTarget(check_target, dist))
                        {
                            target = check_target;
                            currentDist = newDist;
                        }
                    }
                }
            }
            m_forecastTargetObj = target;
        }

        // Without manual input, the forecast becomes the compass target unless a different skill
        // target has been chosen. The counter is reset so the search runs again immediately.
        if (!isOperated)
        {
            if (m_forecastTargetObj != null)
            {
                // スキルターゲットが決定している場合はそちらを優先する
                if (m_skillTarget == null || m_skillTarget == m_forecastTargetObj)
                {
                    AcBattleController.SetCompassTarget(this, m_forecastTargetObj);
                    m_forecastTargetObj = null;
                    m_forecastTargetSearchFrame = 0;
                }
            }
        }
    }

    private void UpdateSkillTarget()
    {
        // The previous prepared slot is kept so that a change of card can be detected below.
        int tmpPrePrepareCardSlot = m_prePrepareCardSlot;
        m_prePrepareCardSlot = m_prepareCardSlot;

        if (m_prepareCardSlot < 0)
        {
            // With no slot prepared, the skill target is kept while a card request or queued card
            // still needs it.
            if (m_requestCardSlot < 0 && m_reservedExecCardSlotQueue.Count == 0)
            {
                m_skillTarget = null;
                m_skillTargetSearchFrame = 0;
            }
            return;
        }
        if (m_targetObj != null)
        {
            // A compass target overrides any skill target.
            m_skillTarget = null;
            return;
        }
        // スキルターゲットの索敵
        if (m_skillTargetSearchFrame > 0)
        {
            m_skillTargetSearchFrame--;
            return;
        }
        // The skill target search runs once every five calls.
        m_skillTargetSearchFrame = 5;

        AcCardReal cardReal = BattlePlayer.CardDeckLink.GetCardReal(m_prepareCardSlot);
        AcSkillParamGrowth skillParamGrowth = cardReal.SkillParamGrowth;
        if (!AcBattleUtility.IsNeedTargetSkill(skillParamGrowth)) // 必要じゃない場合も再検索しない
        {
            m_skillTarget = null;
            return;
        }

        // The current skill target is kept if the same card is still prepared and either no
        // raycast is needed or the target passes it within the skill's area range.
        if (m_skillTarget != null && tmpPrePrepareCardSlot == m_prepareCardSlot)
        {
            bool result = AcBattleUtility.IsNeedRaycheckSkillTarget(skillParamGrowth);
            if (!result || CheckRaycastTarget(m_skillTarget, skillParamGrowth.AreaRange))
            {
                return;
            }
            m_skillTarget = null;
        }

        List<AcBattleObject> list = GetArroundRangeTargetObject(skillParamGrowth);
        // Candidates near the skill's range are reduced to the nearest valid one, or null if none
        // qualifies.
        m_skillTarget = GetNearestSkillRangeObject(skillParamGrowth, list);
    }

    /// <summary>
    /// Target codes filter the candidates: 20 and 50 keep enemy players, 30 and 60 keep ally
    /// players, 70 keeps enemy lands, 80 keeps own lands, and 90 keeps any land. Any other code
    /// skips every candidate and returns null. The hero itself is always excluded.
    /// </summary>
    private AcBattleObject GetNearestSkillRangeObject(AcSkillParamGrowth param, List<AcBattleObject> list)
    {
        if (!AcBattleUtility.IsNeedTargetSkill(param))
        {
            return null;
        }
        AcBattleObject target = null;
        bool needCheckRaycast = AcBattleUtility.IsNeedRaycheckSkillTarget(param);
        Vector3 forward = m_hero.trans.forward;
        Vector3 myPos = m_hero.trans.position;
        float minDist = float.MaxValue;

        for (var ti = 0; ti < list.Count; ti++)
        {
            var check_target = list[ti];
            if (check_target == m_hero)
            {
                continue;
            }
            switch (param.SkillParamLink.target)
            {
            case 20:
            case 50:
                if (check_target.Type != TARGET_TYPE.PLAYER || check_target.GroupId == m_hero.GroupId)
                {
                    continue;
                }
                break;
            case 30:
            case 60:
                if (check_target.Type != TARGET_TYPE.PLAYER || check_target.GroupId != m_hero.GroupId)
                {
                    continue;
                }
                break;
            case 70:
                if (check_target.Type != TARGET_TYPE.LAND || check_target.GroupId == m_hero.GroupId)
                {
                    continue;
                }
                break;
            case 80:
                if (check_target.Type != TARGET_TYPE.LAND || check_target.GroupId != m_hero.GroupId)
                {
                    continue;
                }
                break;
            case 90:
                if (check_target.Type != TARGET_TYPE.LAND)
                {
                    continue;
                }
                break;
            default:
                continue;
            }
            Vector3 normalizedDistance = (check_target.trans.position - myPos);
            normalizedDistance.y = 0;

            float distNormalized = normalizedDistance.magnitude;
            float dotProduct = 1.0f;
            if (distNormalized > Mathf.Epsilon)
            {
                normalizedDistance /= distNormalized;
                dotProduct = Vector3.Dot(forward, normalizedDistance);
                // Candidates outside the forward cone are skipped. Example: a limit of 60 degrees
                // needs a dot product of at least 0.5. A candidate at the same horizontal position
                // keeps a dot of 1 and passes.
                if(dotProduct < Mathf.Cos(Mathf.Deg2Rad * Singleton<AcBattleParam>.Instance.SKILL_TARGET_ANGLE_LIMIT))
                {
                    continue;
                }
            }

            if (needCheckRaycast && !CheckRaycastTarget(check_target, param.AreaRange))
            {
                continue;
            }

            // Like the forecast search, the horizontal distance is turned into a facing-weighted
            // score before it is compared.
            distNormalized = AcBattleUtility.CalcTargetDist(distNormalized, dotProduct);
            if(distNormalized < minDist)
            {
                target = check_target;
                minDist = distNormalized;
            }
        }
        return target;
    }
    
    /// <summary>
    /// Uses the same target-code rules as GetNearestSkillRangeObject, except that an unlisted code
    /// returns true here instead of rejecting the target.
    /// </summary>
    private bool CheckSkillTargetMatching(AcBattleObject aTarget, AcSkillParamGrowth aParam)
    {
        switch (aParam.SkillParamLink.target)
        {
        case 20:
        case 50:
            if (aTarget.Type != TARGET_TYPE.PLAYER || aTarget.GroupId == m_hero.GroupId)
            {
                return false;
            }
            break;
        case 30:
        case 60:
            if (aTarget.Type != TARGET_TYPE.PLAYER || aTarget.GroupId != m_hero.GroupId)
            {
                return false;
            }
            break;
        case 70:
            if (aTarget.Type != TARGET_TYPE.LAND || aTarget.GroupId == m_hero.GroupId)
            {
                return false;
            }
            break;
        case 80:
            if (aTarget.Type != TARGET_TYPE.LAND || aTarget.GroupId != m_hero.GroupId)
            {
                return false;
            }
            break;
        case 90:
            if (aTarget.Type != TARGET_TYPE.LAND)
            {
                return false;
            }
            break;
        }
        return true;
    }

    #endregion
    #region プライベート
    private bool IsHideTargetUIFlag()
    {
        // Each bit is a separate reason to hide the target UI. The UI counts as hidden while any
        // bit is set.
        return m_hideTargetUIFlag != HideTargetUIFlag.None;
    }

    private void SetHideTargetUIFlag(HideTargetUIFlag aFlag)
    {
        // Setting a flag that is already set changes nothing.
        m_hideTargetUIFlag |= aFlag;
    }

    private void ResetHideTargetUIFlag(HideTargetUIFlag aFlag)
    {
        // Clears only the given bits, so the UI stays hidden while other reasons remain.
        m_hideTargetUIFlag &= ~aFlag;
    }
    #endregion
}
