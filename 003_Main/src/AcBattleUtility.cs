/*
 * Collects static battle helpers: damage, heal and skill attack-power arithmetic, knockback and
 * pull placement, creating and stacking buffs and debuffs, team and side lookups, capture-point
 * and hero queries for targeting, and setup of effects, voices and GUI positions. Skill power
 * starts in CalculateAttackPower, which adds TotalAttack times a coefficient for each skill slot.
 * CalcBuffDebuffParam then multiplies in scale buffs and adds flat ones. CalcAttackPower turns
 * AttackParam.power into the target's damage after its own buffs, weakness and defence.
 * CalcBuffDebuffParam borrows two scratch lists from the AcBattleController singleton when one
 * exists and empties them before it returns.
 */
using System.Collections.Generic;
using static AcGameDefine;
using UnityEngine;
using battle;

/// <summary>
/// AcBattleUtility
/// </summary>
public static class AcBattleUtility
{
    /// <summary>
    /// Layer index looked up once, when the class is first used. GetSkillAttackRangeObject shifts
    /// it into a one-bit mask, so its capsule casts only report colliders on this layer.
    /// </summary>
    private static int LAYER_ID_BATTLE_OBJ = LayerMask.NameToLayer("BattleObj");

    /// <summary>
    /// 戦闘行動可能かどうかを判定
    /// </summary>
    public static bool IsBattleRunning()
    {
        // These three wrappers only forward to AcBattleController's static state, so every battle
        // state check goes through one place.
        return AcBattleController.IsGameRunning;
    }

    /// <summary>
    /// 戦闘終了かどうか
    /// </summary>
    /// <returns></returns>
    public static bool IsBattleEnded()
    {
        return AcBattleController.IsGameEnded;
    }

    /// <summary>
    /// チュートリアルかどうか
    /// </summary>
    /// <returns></returns>
    public static bool IsTutorial()
    {
        return AcBattleController.IsTutorial();
    }

    //----------------------------------------------------
    // ダメージ計算
    //----------------------------------------------------
    /// <summary>
    /// 攻撃力計算
    /// </summary>
    public static int CalcAttackPower( ref AttackParam aAttackParam,
        AcBattleHeroControl aDamagedHeroControl, 
        AcBattlePlayer aDamagedBattlePlayer,
        ref bool aIsWeak )
    {
        #region プレゼンスのみ行うなら、ダメージは計算しなくていい
        // A null damaged hero control means no damage is wanted, so the result is 0 before any
        // buff, attribute or defence lookup on the target.
        if (aDamagedHeroControl == null)
        {
            return 0;
        }
        #endregion

        #region ダイレクトに値が入っているパターン
        // With no owner or no sender there is no source to adjust from, so the result is 0. This
        // check also keeps the heal branch from calling sender with a null sender.
        if (aAttackParam.owner == null || aAttackParam.sender == null)
        {
            return 0;
        }
        #endregion

        // Starting value is the precomputed power. CreateAttackParamFromSkillParam fills it from
        // CalcSkillPower, so the attacker's own buffs are already included here, and only the
        // target's side is applied below.
        int totalAttackPower = aAttackParam.power;
        #region 回復判定
        // Heals return early and skip the target's buffs, weakness and defence entirely. A stolen
        // heal returns the raw power; any other heal is passed through the sender's
        // GetModifiledHealAmount and truncated to int.
        if (aAttackParam.HasAttr(battle.ATK_ATTR.HEAL))
        {
            //盗む回復は補正かけない
            if (aAttackParam.HasAttr(battle.ATK_ATTR.STOLEN))
            {
                return totalAttackPower;
            }
            //回復上限ダウンを考慮して
            return (int)aAttackParam.sender.GetModifiledHealAmount(totalAttackPower);
		}
        #endregion

        // When HasAttr accepts the combined SUICIDE | FALL mask, the raw power is returned with no
        // buff, weakness or defence step.
        if (aAttackParam.HasAttr(battle.ATK_ATTR.SUICIDE | 
                battle.ATK_ATTR.FALL))
        {
            //自爆は補正計算しない
            return totalAttackPower;
        }

        #region 問答無用ダメージ
        // Damage is a fraction of the target's total life, taken from param 1, with no defence
        // applied. Example: TotalLife 1000 and ratio 0.05 give FloorToInt(50) = 50. A ratio small
        // enough to floor to 0 is raised to 1 by the clamp.
        if (aAttackParam.HasAttr(battle.ATK_ATTR.DAMAGE_HP_PER))
        {
            //総HP×係数を与える
            float diceRatio = aAttackParam.GetParam1(0);
            totalAttackPower = Mathf.FloorToInt(aDamagedBattlePlayer.BattleHeroReal.TotalLife * diceRatio);
            totalAttackPower = Mathf.Clamp(totalAttackPower, 1, int.MaxValue);
            return totalAttackPower;
        }
        // Computes the damage that leaves the target at hpRatio of its max HP. Example: maxHp
        // 1000, hpRatio 0.3, current HP 800 gives 1000 - 300 - 200 = 500, leaving 300 HP. If HP is
        // already at or below that level, the value is zero or negative and the clamp raises it to
        // 1.
        if (aAttackParam.HasAttr(battle.ATK_ATTR.DAMAGE_SET_HP_PER))
        {
            float hpRatio = aAttackParam.GetParam1(0);
            int maxHp = aDamagedBattlePlayer.HeroLink.MaxHp;
            int currentHp = aDamagedBattlePlayer.HeroLink.Hp;
            totalAttackPower = Mathf.FloorToInt(maxHp - maxHp*hpRatio - ( maxHp - currentHp ));
            return Mathf.Clamp(totalAttackPower, 1, int.MaxValue);
        }
        #endregion

        //----------------------------------------
        //属性補正
        //----------------------------------------
        float buffValue = 0.0f;
        // Multiplier applied to damage after defence. An enabled affect type 210 assigns it, so
        // with several such buffs only the last one in list order counts. Hero action modifiers
        // are then multiplied on top.
        float buffDefenceModifier = 1.0f;       //ダメージ倍率＝＝被ダメージ倍率
        List<AcBattleObjectBuffDebuff> buffDebuffList = aDamagedHeroControl.Hero.GetBuffDebuffList();
        int buffDebuffListLength = buffDebuffList.Count;
        // Only the damaged hero's enabled buffs and debuffs are read here. Disabled ones are
        // skipped even if they are still in the list.
        for (int i = 0; i < buffDebuffListLength; i++)
        {
            AcBattleObjectBuffDebuff buffDebuff = buffDebuffList[i];
            if (buffDebuff.IsEnable == false)
            {
                continue;
            }
            switch (buffDebuff.AffectType)
            {
                case 210:
                    //ガードレートは被ダメルート
                    buffDefenceModifier = buffDebuff.Param;
                    break;
                // Affect type 750 rescales positive power by Param2 with a floor of 1, and keeps
                // Param3 for the flat bonus added at the end. Example: 300 × 0.5 = 150; 1 × 0.1
                // stays 1. Zero or negative power is left as it is. With several, each rescales in
                // turn and the last Param3 wins.
                case 750:
                    //固定ダメージ
                    totalAttackPower = ((totalAttackPower <= 0) ? totalAttackPower : Mathf.Max(1, (int)(totalAttackPower * buffDebuff.Param2)));
                    buffValue = buffDebuff.Param3;
                    break;
            }
        }

        //----------------------------------------
        // ヒーローアクションによる被ダメージ補正
        //----------------------------------------
        int attackerSkillListLength = aDamagedHeroControl.Hero.HeroActionWorks.Count;
        // Each hero action work on the damaged hero that implements IHeroActionDamageModifierWork
        // multiplies into the defence modifier. Example: a buff value of 0.8 and two works
        // returning 0.5 and 0.9 give 0.8 × 0.5 × 0.9 = 0.36.
        for (int i = 0; i < attackerSkillListLength; i++)
        {
            AcHeroActionWork work = aDamagedHeroControl.Hero.HeroActionWorks[i];
            IHeroActionDamageModifierWork iWork = work as IHeroActionDamageModifierWork;
            if (iWork == null)
            {
                continue;
            }
            buffDefenceModifier *= iWork.GetModifier();
        }

        //----------------------------------------
        //属性補正
        //----------------------------------------
        EAttributeType atkcardAttributeType = AcGameUtility.ConvertAtkAttrToCardAttr(
            aAttackParam.attr);                         //攻撃カードの属性
        // Weakness compares the attack attribute, converted from the ATK_ATTR bits to a card
        // attribute, with the target hero's current attribute. A weak hit is scaled by attr_ratio
        // and truncated: 200 × 1.5 = 300.
        bool isWeakBattleDropItem = AcGameUtility.IsWinAttributeType(atkcardAttributeType,
                                                                     aDamagedBattlePlayer.BattleHeroReal.GetCurrentAttributeType());     //カードの攻撃属性で受けるか、ダメージを受けるキャラの属性で受けるか
        if (isWeakBattleDropItem)
        {
            float attributeRatio = aAttackParam.attr_ratio;             // 弱点属性：倍率
            totalAttackPower = (int)(totalAttackPower * attributeRatio);
        }
        // aIsWeak is written only on this path. The earlier returns for null inputs, heals,
        // SUICIDE/FALL and HP-percentage damage leave the caller's value unchanged.
        aIsWeak = isWeakBattleDropItem;

        //----------------------------------------
        // デフェンスプロパティ補正
        //----------------------------------------
        float rateDefenseToProperty = 1.0f;
        // Picks the target's defence ratio for the attack's attribute: Fire, Water or Tree. Any
        // other attribute, or a null BattleHeroReal, leaves the ratio at 1.
        AcBattleHeroReal battleHero = aDamagedBattlePlayer.BattleHeroReal;
        if (battleHero != null)
        {
            switch ( atkcardAttributeType )
            {
            case EAttributeType.Fire:
                rateDefenseToProperty = battleHero.TotalDefenseFireRatio;
                break;
            case EAttributeType.Water:
                rateDefenseToProperty = battleHero.TotalDefenseWaterRatio;
                break;
            case EAttributeType.Tree:
                rateDefenseToProperty = battleHero.TotalDefenseWoodRatio;
                break;
            }
        }

        //----------------------------------------
        //守備補正
        //----------------------------------------
        int totalDefence = (int)CalcBuffDebuffParam(aDamagedBattlePlayer.BattleHeroReal.TotalDefense, aDamagedBattlePlayer.HeroLink.GetBuffDebuffList(), EBuffDebuffPotencyType.Defence, 0);
        // totalDefence is the target's TotalDefense run through its Defence-type buffs.
        // isAttackPowerUp is taken after weakness but before defence, so a hit that was positive
        // here is later floored at 1 even if defence removes all of it.
        bool isAttackPowerUp = totalAttackPower > 0;
        // Without PENETRATION, damage is (power - defence) × defence modifier × attribute defence
        // ratio, truncated and clamped at 0. Example: (500 - 200) × 0.8 × 1.0 = 240. With
        // PENETRATION, all three reductions are skipped.
        if (aAttackParam.HasAttr(battle.ATK_ATTR.PENETRATION) == false)
        {
            //貫通していない場合は守備で減らす
            totalAttackPower = totalAttackPower - totalDefence;
            totalAttackPower = (int)(totalAttackPower * buffDefenceModifier * rateDefenseToProperty);
            totalAttackPower = Mathf.Clamp(totalAttackPower, 0, int.MaxValue);
        }

        //----------------------------------------
        // 攻撃力アップ追加にて ５３期で調整
        //----------------------------------------
        if (aAttackParam.HasParam())
        {
			// Attack-up skill types 290, 300 and 310 add their own power minus the defence they do
			// not pierce. Example: param1 150, totalDefence 200, param2 0.5 gives a defenceRate of
			// 100 and adds 50. A negative difference adds 0 but still marks the hit as powered up.
			for ( int i = 0 ; i < aAttackParam.GetParamNum() ; ++i )
			{
				AcSkillParamGrowth.Parameter param = aAttackParam.GetSkillParameter(i);
                int skillType = param.skillType;
                switch ( skillType )
                {
                case 290:
                case 300:
                case 310:
                    {
                        int attackupPower = (int)param.param1;
						int defenceRate = (int)( totalDefence*( 1.0f-param.param2 ) );						
						totalAttackPower += (int)Mathf.Max( (float)(attackupPower - defenceRate), 0.0f );
                        isAttackPowerUp = true;
                    }
                    break;
                }
			}
        }

        // A powered-up hit also gets the flat bonus kept from type 750 and always deals at least
        // 1. Example: 0 after defence + 0 bonus becomes 1.
        if (isAttackPowerUp)
        {
            totalAttackPower += (int)buffValue;
            return Mathf.Clamp(totalAttackPower, 1, int.MaxValue);
        }

        // Reached only when power was 0 or less before defence and no attack-up parameter applied,
        // so the result can be 0.
        return Mathf.Clamp(totalAttackPower, 0, int.MaxValue);
    }

    /// <summary>
    /// カードの忖度可能なダメージを計算する
    /// </summary>
    public static int CalcCardPower(
        AcBattlePlayer aBattlePlayer, 
        AcCardReal aCard, 
        float aAttackRate,
        ref List<float> aParamList)
    {
        // Null card, skill record or growth data gives 0. Otherwise the card's attribute is
        // converted to ATK_ATTR bits so CalcSkillPower can match attribute-conditioned buffs
        // against it.
        if (aCard == null)
        {
            return 0;
        }

        AcMasterDataCardSkillRecord skillRecord = aCard.MdCardSkillRecordLink;
        if (skillRecord == null)
        {
            return 0;
        }
        
        AcSkillParamGrowth paramGrowth = aCard.SkillParamGrowth;
        if (paramGrowth == null)
        {
            return 0;
        }

        ATK_ATTR skAtkAttr = AcGameUtility.ConvertCardAttrToAtkAttr(aCard.GetAttributeType());

        return CalcSkillPower(aBattlePlayer, skillRecord, paramGrowth, aAttackRate, ref aParamList, (int)skAtkAttr);
    }

    /// <summary>
    /// Sums the power of all three skill slots at one rate, records the parameters in aParamList,
    /// and applies the attacker's Attack, SkillAttack and AttrAttack buffs when the sum is
    /// positive. The result is at least 1 when positive, otherwise 0.
    /// </summary>
    public static int CalcSkillPower(
        AcBattlePlayer aBattlePlayer,
        AcMasterDataCardSkillRecord skRecord,
        AcSkillParamGrowth skParamGrowth,
        float aAttackRate,
        ref List<float> aParamList,
        int aAtkAttr = 0)
    {
        if (aBattlePlayer == null)
        {
            return 0;
        }

        float totalAttackPower = 0;
        
        AcSkillParamGrowth.Parameter param = new AcSkillParamGrowth.Parameter();
        
        // For each slot, CalculateAttackPower appends skill type and param1 to param4. For a list
        // that starts empty, aParamList ends with 16 entries: three groups of five and then the
        // skill id.
        for (int skI = 0; skI < 3; skI++)
        {
            skParamGrowth.GetSkillParam(skI, ref param);
            _calcSkillParam(aBattlePlayer, ref param, aAttackRate, ref totalAttackPower, ref aParamList);
        }

        //スキルID含めとく
        aParamList.Add(skRecord.id);

        // Combined potency mask. A buff takes part when HasPotencyType accepts this mask and
        // _checkCondition accepts it for this skill and attribute.
        EBuffDebuffPotencyType buffType = EBuffDebuffPotencyType.Attack
                                          | EBuffDebuffPotencyType.SkillAttack
                                          | EBuffDebuffPotencyType.AttrAttack;
        
        List<AcBattleObjectBuffDebuff> buffList = aBattlePlayer.HeroLink.GetBuffDebuffList();
        for (int i = 0; i < buffList.Count; i++)
        {
            AcBattleObjectBuffDebuff buff = buffList[i];

            // 「怒りのシェアリング」は状態変化時に解除する
            if (buff.ParamLink.SkillParamLink.id == 7170 &&
                buff.IsEnable &&
                buff.HasPotencyType(buffType) &&
                _checkCondition(skRecord, aAtkAttr, buff))
            {
                // Matching buffs from skill id 7170 are flagged to be removed on a state change.
                // The flag is set even when the total power turns out to be 0 and no buff is
                // applied.
                buff.RemoveWhenChangeState = true;
            }
        }

        // Buffs are applied only to positive power. Example: 240 with a 1.5 scale buff and a +10
        // add buff gives 370. A result that truncates to 0 is raised to 1.
        if (totalAttackPower > 0)
        {
            float dmg = CalcBuffDebuffParam(totalAttackPower, buffList, buffType, aAtkAttr, skRecord);
            return Mathf.Max((int) dmg, 1);
        }

        return 0;
    }

    /// <summary>
    /// カードの忖度可能なダメージを計算する
    /// </summary>
    public static int CalcCardPower(
        AcBattlePlayer aBattlePlayer, 
        AcCardReal aCard, 
        List<HeroSkillTrig> aSelectSkill,
        ref List<float> aParamList)
    {
        if (aCard == null)
        {
            return 0;
        }

        AcMasterDataCardSkillRecord skillRecord = aCard.MdCardSkillRecordLink;
        if (skillRecord == null)
        {
            return 0;
        }
        
        AcSkillParamGrowth paramGrowth = aCard.SkillParamGrowth;
        if (paramGrowth == null)
        {
            return 0;
        }

        ATK_ATTR skAtkAttr = AcGameUtility.ConvertCardAttrToAtkAttr(aCard.GetAttributeType());

        return CalcSkillPower(aBattlePlayer, skillRecord, paramGrowth, aSelectSkill, ref aParamList, (int)skAtkAttr);
    }

    /// <summary>
    /// Variant driven by the selected trigger list. A null list falls back to every slot at rate 1.
    /// Each trigger adds its slots at its own atk_rate, so two triggers naming the same slot count
    /// it twice.
    /// </summary>
    public static int CalcSkillPower(
        AcBattlePlayer aBattlePlayer,
        AcMasterDataCardSkillRecord skRecord,
        AcSkillParamGrowth skParamGrowth,
        List<HeroSkillTrig> aSelectSkill,
        ref List<float> aParamList,
        int aAtkAttr)
    {
        if (aBattlePlayer == null)
        {
            return 0;
        }

        //何もスキルが選ばれていない場合は通常のダメージも攻撃だとしてバフデバフの影響を適応させる
        if (aSelectSkill == null)
        {
            return CalcSkillPower(aBattlePlayer, skRecord, skParamGrowth, 1f, ref aParamList, aAtkAttr);
        }

        float totalAttackPower = 0;

        AcSkillParamGrowth.Parameter param = new AcSkillParamGrowth.Parameter();
        
        int count = aSelectSkill.Count;
        for (int i = 0; i < count; i++)
        {
            // A fresh Parameter for each trigger, so a slot read that fails cannot leave values
            // from the previous trigger behind.
            param = new AcSkillParamGrowth.Parameter();
            HeroSkillTrig trig = aSelectSkill[i];
            // Index 0 adds all three slots. Indices 1 to 3 add only slot index - 1. Any other
            // index adds nothing and appends nothing to aParamList.
            switch (trig.index)
            {
                //通常攻撃パターン
                case 0:
                    //すべて攻撃力系スキルとして計算する
                    for (int skI = 0; skI < 3; skI++)
                    {
                        skParamGrowth.GetSkillParam(skI, ref param);
                        _calcSkillParam(aBattlePlayer,
                                        ref param,
                                        aSelectSkill[i].atk_rate,
                                        ref totalAttackPower,
                                        ref aParamList);
                    }
                    break;
                case 1:
                case 2:
                case 3:
                    //選んだスキルの攻撃力系スキルのみを攻撃力計算する
                    skParamGrowth.GetSkillParam(trig.index - 1, ref param);
                    _calcSkillParam(aBattlePlayer, 
                                    ref param, 
                                    aSelectSkill[i].atk_rate,
                                    ref totalAttackPower, 
                                    ref aParamList);
                    break;
            }
        }

        //スキルID含めとく
        aParamList.Add(skRecord.id);

        EBuffDebuffPotencyType buffType = EBuffDebuffPotencyType.Attack
                                          | EBuffDebuffPotencyType.SkillAttack
                                          | EBuffDebuffPotencyType.AttrAttack;
    
        List<AcBattleObjectBuffDebuff> buffList = aBattlePlayer.HeroLink.GetBuffDebuffList();
        for (int i = 0; i < buffList.Count; i++)
        {
            AcBattleObjectBuffDebuff buff = buffList[i];

            // 「怒りのシェアリング」は状態変化時に解除する
            if (buff.ParamLink.SkillParamLink.id == 7170 &&
                buff.IsEnable &&
                buff.HasPotencyType(buffType) &&
                _checkCondition(skRecord, aAtkAttr, buff))
            {
                buff.RemoveWhenChangeState = true;
            }
        }

        if (totalAttackPower > 0)
        {
            float dmg = CalcBuffDebuffParam(totalAttackPower, buffList, buffType, aAtkAttr, skRecord);
            return Mathf.Max((int) dmg, 1);
        }

        // A non-positive sum is returned as its truncated value without buffs. An empty trigger
        // list gives 0.
        return (int)totalAttackPower;
    }

    /// <summary>
    /// Unpacks one slot's Parameter so CalculateAttackPower can also be called with loose values.
    /// </summary>
    private static void _calcSkillParam(AcBattlePlayer aBattlePlayer,
        ref AcSkillParamGrowth.Parameter aParam,
        float aAtkRate,
        ref float aTotalAttackPower,
        ref List<float> aParamList)
    {
        CalculateAttackPower(
            aBattlePlayer,
            aParam.skillType,
            aParam.param1,
            aParam.param2,
            aParam.param3,
            aParam.param4,
            aAtkRate,
            ref aTotalAttackPower,
            aParamList);
    }

    /// <summary>
    /// Adds this slot's share of attack power to the running total, by skill type, and records the
    /// values used. Types outside the cases below add nothing but are still recorded.
    /// </summary>
    public static void CalculateAttackPower(
        AcBattlePlayer aBattlePlayer,
        int skillType,
        float param1,
        float param2,
        float param3,
        float param4,
        float aAtkRate,
        ref float aTotalAttackPower,
        List<float> aParamList)
    {
        switch (skillType)
        {
            //攻撃系
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 670:
            case 680:
            case 690:
            case 700:
            case 850:
            case 860:
            case 1900:
            case 1910:
            case 1940:
            case 1950:
            case 2010:
            case 2020:
            case 10020:
                {
                    // Coefficient in param1. Example: TotalAttack 200, param1 1.5, rate 0.8 adds
                    // 240 to the total.
                    aTotalAttackPower += aBattlePlayer.BattleHeroReal.TotalAttack * param1 * aAtkRate;
                }
                break;
                
            case 1930:
            case 10110:
                {
                    // Same as above, with the coefficient in param2. Example: TotalAttack 200,
                    // param2 2.0, rate 1 adds 400.
                    aTotalAttackPower += aBattlePlayer.BattleHeroReal.TotalAttack * param2 * aAtkRate;
                }
                break;
                
            case 290:
            case 300:
            case 310:
            case 10010:
            {
                // These types do not add to the total. Only param1 is rewritten to an absolute
                // value for the record. Example: 200 × 0.5 × 1 records 100 instead of 0.5.
                param1 = aBattlePlayer.BattleHeroReal.TotalAttack * param1 * aAtkRate;
            }
            break;
            
            case 390:
            {
                // Type 390 rewrites param2 to TotalAttack × param2 × rate for the record, without
                // changing the total.
                param2 = aBattlePlayer.BattleHeroReal.TotalAttack * param2 * aAtkRate;
            }
            break;
        }
        //計算に使用したパラメータ、記録
        if (aParamList != null)
        {
            // Five floats per slot, in fixed order: type, then param1 to param4. Readers of the
            // list depend on this layout and on the rewritten values from the cases above.
            aParamList.Add(skillType);
            aParamList.Add(param1);
            aParamList.Add(param2);
            aParamList.Add(param3);
            aParamList.Add(param4);
        }
    }

    /// <summary>
    /// Builds the knockback vector for a hit from the skill's parameters and hands it to the
    /// damaged hero. pushAdd and pushUpAdd start at 1. They take the attacker's push ratios times
    /// the damager's ReceivePushRate only when there is an attacker hero and the attack lacks DASH.
    /// </summary>
    public static void CalcPushParam(AcBattleHeroControl aDamager, ref AttackParam aFromParam, AcSkillParamGrowth.Parameter aSkillParam, AcBattleHeroControl aFromHero, bool isGuraded)
    {
        Vector3 dir = Vector3.zero;
        float power = 1.0f;     //1.0が1倍
        float pushAdd = 1.0f;   //押されやすさに影響するもの
        float pushUpAdd = 1.0f;     //上方向
        float fixedSpeed = 0.0f;    //固定スピード

        if (aFromHero != null)
        {
            if (!HasAttackAttribute(aFromParam.attr, battle.ATK_ATTR.DASH))
            {
                pushAdd = aFromHero.HeroReal.HeroRecordLink.at_push_ratio * aDamager.ReceivePushRate;
                pushUpAdd = aFromHero.HeroReal.HeroRecordLink.at_upper_ratio * aDamager.ReceivePushRate; 
            }
        }

        switch (aSkillParam.skillType)
        {
            case 11:
            case 13:
            case 14:
            case 680:
            case 700:
            case 850:
            {
                    
                // Horizontal push: strength is param2 × pushAdd along the flattened attack
                // direction.
                power = aSkillParam.param2 * pushAdd;
                    
                dir = aFromParam.to_pos - aFromParam.from_pos;
                dir.y = 0;
                // When from_pos and to_pos share x and z, Normalize leaves a zero vector. The
                // check below then pushes opposite the damaged hero's facing.
                dir.Normalize();
                    
                if (dir.magnitude < Mathf.Epsilon)
                {
                    dir = -aDamager.Hero.trans.forward;
                }
            }
            break;
                
                
            case 300:
            {
                // Type 300 reads its strength from param3 instead of param2. Otherwise it is the
                // same flattened push with the same facing fallback.
                power = aSkillParam.param3 * pushAdd ;
                    
                dir = aFromParam.to_pos - aFromParam.from_pos;
                dir.y = 0;
                dir.Normalize();
                    
                if (dir.magnitude < Mathf.Epsilon)
                {
                    dir = -aDamager.Hero.trans.forward;
                }
                    
            }
            break;
                
            case 12:
            case 690:
            case 860:
            {
                dir = aFromParam.to_pos - aFromParam.from_pos;
                dir.y = 0;
                dir.Normalize();
                    
                 if (dir.magnitude < Mathf.Epsilon)
                {
                    dir = -aDamager.Hero.trans.forward;
                }

                // Launch: the horizontal part is param3 × pushUpAdd and the vertical part is
                // param2 × pushUpAdd, set separately. Power is reset to 1 so the vector is used as
                // is. Example: param3 2 and param2 5 with ratios 1 give (2·dx, 5, 2·dz).
                dir *= aSkillParam.param3 * pushUpAdd;
                dir.y = aSkillParam.param2 * pushUpAdd;
                power = 1.0f;
                fixedSpeed = 0.0f;
            }
            break;
                
            case 310:
            {
                dir = aFromParam.to_pos - aFromParam.from_pos;
                dir.y = 0;
                dir.Normalize();
                    
                if (dir.magnitude < Mathf.Epsilon)
                {
                    dir = -aDamager.Hero.trans.forward;
                }

                // Type 310 uses param4 for the horizontal part and param3 for the vertical part.
                // Otherwise it works like the case above.
                dir *= aSkillParam.param4 * pushUpAdd;
                dir.y = aSkillParam.param3 * pushUpAdd;
                power = 1.0f;
                fixedSpeed = 0.0f;
            }
            break;
                
            //固定スピード攻撃
            case 130:
            // Fixed-speed push: strength is param1 × pushAdd and the speed is param2. These cases
            // have no facing fallback, so identical from and to positions give a zero vector.
            case 870:
            {
                power = aSkillParam.param1 * pushAdd;
                fixedSpeed = aSkillParam.param2;
                   
                dir = aFromParam.to_pos - aFromParam.from_pos;
                dir.y = 0;
                dir.Normalize();
            }
            break;

            //吹き飛ばし
            case 360:
            case 400:
            case 770:
            {
                // Horizontal push with strength param4 × pushAdd, also without the facing
                // fallback.
                power = aSkillParam.param4 * pushAdd;
                    
                dir = aFromParam.to_pos - aFromParam.from_pos;
                dir.y = 0;
                dir.Normalize();
            }
            break;    
                
            //上方向
            case 370:
            case 410:
            case 780:
            {
                // Straight-up push. Its strength param4 uses the upward ratio, not pushAdd.
                power = aSkillParam.param4 * pushUpAdd;
                   
                dir = Vector3.up;
            }
            break;
           
        }

        // Skill types not listed leave dir at zero, so the damager receives a zero push with fixed
        // speed 0 and the guard flag.
        aDamager.PushFromDamage(dir * power , fixedSpeed, isGuraded);
    }
    
    /// <summary>
    /// Returns where a pulled target ends up. For shapes other than 100, 110 and 120, the start
    /// point first moves along the attack line by both radii plus a margin. It is then rescaled by
    /// the pull rate, stopped short of obstacles, and snapped to the ground.
    /// </summary>
    public static Vector3 CalcPullPos( int shape, AcBattleObject attacker, AcBattleObject damager, Vector3 attackFrom, Vector3 attackTo, float pullRate )
    {
		switch ( shape )
		{
		case 100:
		case 110:
		case 120:
			break;
		default:
			Vector3 dir = attackTo-attackFrom;
			dir.Normalize();
            float attackerRadius = (attacker == null) ? 0.0f : attacker.DischargeRadius;
            float fromHeight = attackFrom.y;
			// Moves the start point forward so the two bodies end up just apart, with the original
			// height kept. Example: damager radius 0.5, attacker radius 0.4 and margin 0.2 move it
			// 1.1 units toward attackTo. A null attacker counts as radius 0.
			attackFrom = attackFrom+dir*( damager.DischargeRadius + attackerRadius + Singleton<AcBattleParam>.Instance.HERO_PULL_POS_MARGIN);
			attackFrom.y = fromHeight;
			break;
		}
		
		#region スキル込みで調整
		// The damager's ReceivePullRate scales the pull. If the product is not 1, the end point
		// moves along the same line to distance × rate from attackTo. Example: distance 4 and rate
		// 0.5 place it 2 units from attackTo.
		pullRate *= damager.ReceivePullRate;
		
		if ( Mathf.Abs(pullRate-1.0f) > Mathf.Epsilon )
		{
			Vector3 diff = attackFrom-attackTo;
			float distance = diff.magnitude;
			diff.Normalize();
			attackFrom = attackTo+diff*( distance * pullRate );
		}
		#endregion
		
		#region 相手の方向にそう一つ手前まで
		RaycastHit raycastHit  = new RaycastHit();
        float addHeigth = damager.Height * 0.75f;
        int layerMask = 1 << AcBattleController.LAYER_ID_DEFAULT;

		// Casts from attackTo toward the end point at three quarters of the damager's height, on
		// the default layer only. On a hit, the point is set 1.1 radii before the hit and returned
		// to its original height.
		Vector3 RayFrom = attackTo;
        RayFrom.y += addHeigth;
		Vector3 RayTo = attackFrom;
        RayTo.y += addHeigth;
		
		RayTo -= RayFrom;
        float dist = RayTo.magnitude;
		RayTo.Normalize();

		if ( Physics.Raycast( RayFrom, RayTo, out raycastHit, dist, layerMask ) )
        {
			attackFrom = raycastHit.point-RayTo*( damager.Radius*1.1f );
            attackFrom.y -= addHeigth;
		}
		#endregion
		
        #region 地面判定
        // Casts down from three quarters of the height over that length plus 0.1, against the
        // default and stage layers. It snaps to the ground only when something is hit. Otherwise
        // the point is returned unsnapped.
        int layerMask2 = 1 << AcBattleController.LAYER_ID_DEFAULT | 1 << AcBattleController.LAYER_ID_STAGE;
		RaycastHit pos = new RaycastHit();
        addHeigth = damager.Height * 0.75f;
        Vector3 RayFrom2 = attackFrom;
        RayFrom2.y += addHeigth;
		if ( Physics.Raycast( RayFrom2, Vector3.down, out pos, addHeigth+0.1f, layerMask2 ) )
		{
			attackFrom = pos.point;
		}
		#endregion
		
		return attackFrom;
	}

    /// <summary>
    /// Null card or skill record gives false. Otherwise the record's three skill types are checked
    /// against the selection.
    /// </summary>
    public static bool HasHealSkill(AcCardReal aCard, List<HeroSkillTrig> aSelectSkill)
    {
        if (aCard == null)
        {
            return false;
        }
        
        AcMasterDataCardSkillRecord skillRecord = aCard.MdCardSkillRecordLink;
        if (skillRecord == null)
        {
            return false;
        }

        return HasHealSkill(skillRecord, aSelectSkill);
    }
    
    /// <summary>
    /// A null selection checks all three skill types. Index 0 also checks all three. Indices 1 to 3
    /// check only that slot, and other indices are ignored. The result is true as soon as any
    /// checked type is a heal type.
    /// </summary>
    public static bool HasHealSkill(AcMasterDataCardSkillRecord skRecord, List<HeroSkillTrig> aSelectSkill)
    {
        int[] skillTypeList = new int[]{ skRecord.skill_type1, skRecord.skill_type2, skRecord.skill_type3 };
        if (aSelectSkill == null)
        {
            for (int i = 0; i < skillTypeList.Length; i++)
            {
                if (IsHealSkill(skillTypeList[i]))
                {
                    return true;
                }
            }   
        }
        else
        {
            int count = aSelectSkill.Count;
            for (int i = 0; i < count; i++)
            {
                HeroSkillTrig trig = aSelectSkill[i];
                switch (trig.index)
                {
                    case 0:
                        for (int j = 0; j < skillTypeList.Length; j++)
                        {
                            if (IsHealSkill(skillTypeList[j]))
                            {
                                return true;
                            }
                        }
                        break;
                    case 1:
                    case 2:
                    case 3:
                        //選んだスキルのみを判定する
                        if (IsHealSkill(skillTypeList[aSelectSkill[i].index - 1]))
                        {
                            return true;
                        }
                        break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Heal skill types are 20, 240 and 250. Any other type is false.
    /// </summary>
    public static bool IsHealSkill(int aSkillType)
    {
        switch (aSkillType)
        {
            case 20:
            case 240:
            case 250:
                return true;
        }
        return false;
    }

    //------------------------------------------------------------
    //  GetAttack Param
    //------------------------------------------------------------
    public static bool HasAttackAttribute(battle.ATK_ATTR aTotal, battle.ATK_ATTR aCheck)
    {
        // True when the two masks share at least one bit, so a combined check mask passes if any
        // one of its flags is set.
        return (aTotal & aCheck) != 0;
    }
    
    /// <summary>
    /// Builds an attack from the attacker's own position toward a point 2 units ahead of its
    /// facing, with owner and sender both set to the attacker. Power comes from CalcSkillPower with
    /// attribute 0, so AttrAttack buffs fail _checkCondition here. The attribute is DAMAGE_SKILL
    /// plus every selected trigger's atk_attr, ORed in.
    /// </summary>
    public static AttackParam CreateAttackParamFromSkillParam(AcBattleHeroControl aFrom, AcSkillParamGrowth aSkillParam, int aObjectId, List<HeroSkillTrig> aSelectedSkill)
    {
        AttackParam param = new AttackParam();
        param.owner = aFrom.Hero;
        param.sender = aFrom.Hero;
        param.from_pos = aFrom.Hero.trans.position;
        param.to_pos = param.from_pos + (aFrom.Hero.trans.rotation*Vector3.forward) * 2;
        param.id = (int)aFrom.BattlePlayer.GetRoleType();
        param.object_id = aObjectId;
        // New list each call. CalcSkillPower fills it with the per-slot records followed by the
        // skill id.
        param.param = new List<float>();
        
        if (aSelectedSkill == null)
        {
            param.power = AcBattleUtility.CalcSkillPower(aFrom.BattlePlayer, aSkillParam.SkillParamLink, aSkillParam, 1f, ref param.param, 0);
        }
        else
        {
            param.power = AcBattleUtility.CalcSkillPower(aFrom.BattlePlayer, aSkillParam.SkillParamLink, aSkillParam, aSelectedSkill, ref param.param, 0);   
        }

        param.attr = battle.ATK_ATTR.DAMAGE_SKILL;

        if (aSelectedSkill != null)
        {
            for (int i = 0; i < aSelectedSkill.Count; i++)
            {
                param.attr = param.attr | (battle.ATK_ATTR)aSelectedSkill[i].atk_attr;
            }
        }
        
        param.attr_ratio = 1.0f;

        return param;
    }

    //------------------------------------------------------------
    //  Buff/Debuff
    //------------------------------------------------------------
    public static AcBattleObjectBuffDebuff CreateBattleObjectBuffDebuffFromSkill(
            int aId,
            AcSkillParamGrowth aSkillParam,
            int aIndex,
            int aUserId,
            EBuffDebuffArea aAreaType,
            int aShapeType,
            AcBattleBuffDebuffArea aArea,
            AcBattleHeroReal aHeroReal = null)
    {
        // Null growth data, or no parameter at aIndex, gives null. Otherwise it builds the buff
        // from that slot, using the skill's category for stacking.
        if (aSkillParam == null)
        {
            return null;
        }

        AcSkillParamGrowth.Parameter param = new AcSkillParamGrowth.Parameter();
        if (!aSkillParam.GetSkillParam(aIndex, ref param))
        {
            return null;
        }

        return CreateBattleObjectBuffDebuffFromSkill(aId,
                                                     aSkillParam,
                                                     ref param,
                                                     aUserId,
                                                     aAreaType,
                                                     aShapeType,
                                                     aArea,
                                                     aSkillParam.SkillParamLink.category,
                                                     aHeroReal);
    }

    public static AcBattleObjectBuffDebuff CreateBattleObjectBuffDebuffFromSkill(
            int aId,
            AcSkillParamGrowth aSkillParam,
            ref AcSkillParamGrowth.Parameter aParam,
            int aUserId,
            EBuffDebuffArea aAreaType,
            int aShapeType,
            AcBattleBuffDebuffArea aArea,
            int aCategory,
            AcBattleHeroReal aHeroReal = null)
    {
        // Skill types with no potency type produce no buff object at all.
        EBuffDebuffPotencyType buffType = AcBattleObjectBuffDebuff.GetPotencyType(aParam.skillType);
        if (buffType == 0)
        {
            return null;
        }
        
        AcBattleObjectBuffDebuff buffWork           = new AcBattleObjectBuffDebuff();

        // Defaults for every buff: strength from param2, duration from param1 (scaled by
        // _getDuration) and a time-based timer. The switch below overrides these per skill type.
        buffWork.BuffOrDebuff                       = GetBuffOrDebuff(aParam.skillType);
        buffWork.Param 	                            = aParam.param2;
        buffWork.SkillParam                         = aParam;
        buffWork.TimerType                          = EBuffDebuffTimerType.Time;

        buffWork.Id     	                        = aId;
        buffWork.UserId 	                        = aUserId;
        buffWork.BuffArea                           = aAreaType;
        buffWork.AreaShape                          = aShapeType;
        buffWork.LinkArea                           = aArea;
        buffWork.Category                           = aCategory;
        buffWork.Duration                           = _getDuration(aParam.param1, aParam.skillType, aHeroReal);
        buffWork.ParamLink                          = aSkillParam;

        switch (aParam.skillType)
        {
            case 10050:
            {
                // These types never expire on time. They keep the duration and strength from the
                // defaults.
                buffWork.TimerType                  = EBuffDebuffTimerType.Infinity;
            }
            break;
            case 10052:
            {
                buffWork.TimerType                  = EBuffDebuffTimerType.Infinity;
            }
            break;
            case 10051:
            {
                buffWork.TimerType                  = EBuffDebuffTimerType.Infinity;
            }
            break;
            case 10060:
            {
                //起動している間効果が継続する
                buffWork.TimerType                  = EBuffDebuffTimerType.Infinity;
                buffWork.Param 	                        = aParam.param1;
                buffWork.Duration                       = 0;
            }
            break;
            case 10070:
            {
                //起動している間効果が継続する
                buffWork.TimerType                  = EBuffDebuffTimerType.Infinity;
                buffWork.Param 	                        = aParam.param1;
                buffWork.Duration                       = 0;
            }
            break;
            case 10120:
            {
                //起動している間効果が継続する
                buffWork.TimerType                  = EBuffDebuffTimerType.Infinity;
                buffWork.Param 	                        = aParam.param1;
                buffWork.Duration                       = 0;
            }
            break;
            case 380:
            case 430:
            case 440:
            case 450:
            case 460:
            case 470:
            case 480:
            case 490:
            case 500:
            case 710:
            case 720:
            {
                // Area-bound types are attached to an object area and last while the area is
                // enabled, so duration is 0.
                buffWork.TimerType                  = EBuffDebuffTimerType.AreaEnable;
                buffWork.BuffArea                   = EBuffDebuffArea.Obj;
                buffWork.Duration                   = 0;
            }
            break;
            case 550:
            {
                buffWork.TimerType                  = EBuffDebuffTimerType.Infinity;
            }
            break;
            case 230:
            {
                // Type 230 is forced to a personal, time-limited entry with strength 0.
                buffWork.TimerType                  = EBuffDebuffTimerType.Time;
                buffWork.BuffArea                   = EBuffDebuffArea.Personal;
                buffWork.Param 	                        = 0.0f;
            }
            break;
            case 10010:
            {
                // Type 10010 is area-bound like the group above, and its strength is also forced
                // to 0.
                buffWork.TimerType                  = EBuffDebuffTimerType.AreaEnable;
                buffWork.BuffArea                   = EBuffDebuffArea.Obj;
                buffWork.Param 	                        = 0.0f;
                buffWork.Duration                       = 0;
            }
            break;
            case 790:
            case 800:
            case 810:
            case 820:
            case 830:
            case 840:
            {
                // These start disabled with a delayed timer. Until IsEnable is set,
                // CalcBuffDebuffParam and CalcAttackPower skip them.
                buffWork.TimerType                  = EBuffDebuffTimerType.LateTime;
                buffWork.IsEnable                   = false;
            }
            break;
        }

        return buffWork;
    }

    /// <summary>
    /// Without a hero, the raw duration is used. Types 30, 40 and 340 are scaled by the hero's
    /// stun, silence and poison time ratios; example: 3 seconds × 0.5 gives 1.5. Type 320 and all
    /// other types use the raw value.
    /// </summary>
    private static float _getDuration(float aParam, int aSkillType, AcBattleHeroReal aHeroReal)
    {
        if (aHeroReal == null)
        {
            return aParam;
        }
        switch (aSkillType)
        {
            case 30:
                return aParam * aHeroReal.TotalStunTimeRatio;
            case 40:
                return aParam * aHeroReal.TotalSilentTimeRatio;
            case 340:
				return aParam * aHeroReal.TotalPoisonTimeRatio;
            case 320:
				return aParam;
        }

        return aParam;
    }

    /// <summary>
    /// Classifies a skill type as Buff or Debuff for stacking in _addParamList. Types not listed
    /// return None.
    /// </summary>
    public static EBuffOrDebuff GetBuffOrDebuff(int aSkillType)
    {
        switch (aSkillType)
        {
            case 10050:
            case 10051:
            case 10052:
            case 20:
            case 50:
            case 60:
            case 70:
            case 80:
            case 210:
            case 220:
            case 230:
            case 470:
            case 480:
            case 490:
            case 500:
            case 510:
            case 540:
            case 570:
            case 580:
            case 590:
            case 610:
            case 630:
            case 650:
            case 710:
            case 720:
            case 790:
            case 820:
            case 830:
            case 890:
            case 930:
            case 10030:
            case 10040:
            case 10060:
            case 10070:
            case 10200:
            case 100100:
                return EBuffOrDebuff.Buff;
            case 30:
            case 40:
            case 90:
            case 100:
            case 110:
            case 120:
            case 320:
            case 430:
            case 440:
            case 450:
            case 460:
            case 520:
            case 530:
            case 740:
            case 750:
            case 800:
            case 810:
            case 840:
            case 10010:
            case 10120:
                return EBuffOrDebuff.Debuff;
        }

        return EBuffOrDebuff.None;
    }

    /// <summary>
    /// Lookup of the skill types this predicate accepts. Every other type is false.
    /// </summary>
    public static bool IsMountTypeBuffDebuff(int aSkillType)
    {
        switch (aSkillType)
        {
            case 350:
            case 360:
            case 380:
            case 390:
            case 410:
            case 420:
            case 430:
            case 440:
            case 450:
            case 460:
            case 470:
            case 480:
            case 490:
            case 500:
            case 710:
            case 720:
            case 760:
            case 770:
            case 780:
            case 10010:
                return true;
            default:
                return false;
        }
    }
    //------------------------------------------------------------
    // カードの設定時に対象必須かどうかを判定する
    //------------------------------------------------------------
    /// <summary>
    /// カードの設定時に対象必須かどうかを判定する
    /// </summary>
    /// <param name="aSkillParam"></param>
    public static bool IsNeedTargetSkill( AcSkillParamGrowth aSkillParam )
    {
        // False for targets 10 and 40, for area shapes 100, 110 and 120, and when any of the three
        // slots has skill id 190. Otherwise true.
        int iTarget = aSkillParam.SkillParamLink.target;
        switch ( iTarget )
        {
            case 10:
            case 40:
                return false;
            default:
                int area_shape = aSkillParam.SkillParamLink.area_shape;
                if ( area_shape == 120 
                    || area_shape == 100
                    || area_shape == 110)
                {
                    return false;
                }
                    
                for (int i = 0; i < 3; i++)
                {
                    int i32SkillId = aSkillParam.GetSkillId(i);
                    if (i32SkillId == 190)
                    {
                        return false;
                    }
                } 
                return true;
        }
    }
    
    public static bool IsNeedRaycheckSkillTarget( AcSkillParamGrowth aSkillParam )
    {
        // Targets 70, 80 and 90 never need a ray check. Other targets need one only for area
        // shapes 10, 20 and 30.
        int iTarget = aSkillParam.SkillParamLink.target;
        switch ( iTarget )
        {
            case 70:
            case 80:
            case 90:
                return false;
            default:
			int area_shape = aSkillParam.SkillParamLink.area_shape;
			if ( area_shape == 30 
			    || area_shape == 10
			    || area_shape == 20)
			{
				return true;
			}
			return false;
		}
	}

    public static bool IsContinuityBuffDebuffApplyTiming(AcBattleObjectBuffDebuff aWork, float aInterval)
    {
        // True when a multiple of the interval was crossed since the previous update. Example:
        // interval 1, PreLastTime 2.9 and LastTime 3.1 give 2 < 3, so true. A gap spanning several
        // intervals still returns true only once.
        int preApplyCount = Mathf.FloorToInt(aWork.PreLastTime / aInterval);
        int currApplyCount = Mathf.FloorToInt(aWork.LastTime / aInterval);
        return preApplyCount < currApplyCount;
    }

    /// <summary>
    /// Null player or hero data gives 1, meaning no change.
    /// </summary>
    public static float CalcDamageRatio(AcBattlePlayer aBattlePlayer, float aCalcedAttackPower)
    {
        if (aBattlePlayer == null)
        {
            return 1f;
        }
        if (aBattlePlayer.BattleHeroReal == null)
        {
            return 1f;
        }

        return CalcDamageRatio(aBattlePlayer.BattleHeroReal.TotalAttack, aCalcedAttackPower);
    }

    public static float CalcDamageRatio(float aBaseAttackPower, float aCalcedAttackPower)
    {
        // A zero or negative base would make the division meaningless, so the ratio is 1.
        if (aBaseAttackPower <= 0f)
        {
            return 1f;
        }

        // Example: base 200 and calculated 300 give 1.5, then 1.501 after the small bias.
        float result = aCalcedAttackPower / aBaseAttackPower;
        //計算精度の誤差対策
        result = result + 0.001f;
        return result;
    }

    /// <summary>
    /// Buffs whose EffectId is listed here are multiplied in CalcBuffDebuffParam. All others are
    /// added.
    /// </summary>
    public static bool IsBuffDebuffAffectScale(int aSkillType)
    {
        switch (aSkillType)
        {
            case 20:
            case 50:
            case 60:
            case 70:
            case 80:
            case 90:
            case 100:
            case 110:
            case 120:
            case 210:
            case 240:
            case 430:
            case 440:
            case 450:
            case 460:
            case 470:
            case 480:
            case 490:
            case 500:
            case 510:
            case 520:
            case 530:
            case 540:
            case 570:
            case 580:
            case 590:
            case 610:
            case 650:
            case 790:
            case 800:
            case 810:
            case 820:
            case 830:
            case 840:
            case 10050:
            case 10051:
            case 10052:
            case 10070:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Only types 20, 230 and 10060 return true here.
    /// </summary>
    public static bool IsBuffDebuffAffectAdd(int aSkillType)
    {
        switch (aSkillType)
        {
            case 20:
            case 230:
            case 10060:
                return true;
        }

        return false;
    }

    //------------------------------------------------------------
    // バフデバフの効果量を計算
    //------------------------------------------------------------
    /// <summary>
    /// バフデバフの効果量を計算
    /// </summary>
    public static float CalcBuffDebuffParam(
        float aSrcParam, 
        List<AcBattleObjectBuffDebuff> aList, 
        EBuffDebuffPotencyType aPotencyType,
        int aAtkAttr = 0,
        AcMasterDataCardSkillRecord aRecord = null,
        int[] ignoreSkills = null)
    {
        // Null or empty list returns the input unchanged.
        if (aList.IsNullOrEmptyList())
        {
            return aSrcParam;
        }

        // AIの場合はシングルトンにいない場合も
        List<AcBattleObjectBuffDebuff> scaleList = !Singleton<AcBattleController>.IsValid ? new List<AcBattleObjectBuffDebuff>(32) : Singleton<AcBattleController>.Instance.m_TempCalcBuffDebuffScale;
        // Scratch lists come from the controller singleton when it is valid, to avoid allocating.
        // Otherwise new lists are made. Both are cleared before returning, so the shared ones are
        // empty for the next call.
        List<AcBattleObjectBuffDebuff> addList = !Singleton<AcBattleController>.IsValid ? new List<AcBattleObjectBuffDebuff>(32) : Singleton<AcBattleController>.Instance.m_TempCalcBuffDebuffAdd;
        for (int i = 0; i < aList.Count; i++)
        {
            AcBattleObjectBuffDebuff buffDebuff = aList[i];

            // A buff is used only if it is enabled, passes HasPotencyType for the requested mask,
            // and passes _checkCondition for this skill record and attack attribute.
            if (!buffDebuff.IsEnable)
            {
                continue;
            }

            if (!buffDebuff.HasPotencyType(aPotencyType))
            {
                continue;
            }
            
            if (!_checkCondition(aRecord, aAtkAttr, buffDebuff))
            {
                continue;
            }

            // Buffs whose ParamLink has a skill id in ignoreSkills are skipped. Buffs with a null
            // ParamLink are never ignored.
            if (ignoreSkills != null)
            {
                bool ignore = false;
                for (int skI = 0; skI < ignoreSkills.Length; skI++)
                {
                    int ignoresk = ignoreSkills[skI];
                    if (buffDebuff.ParamLink != null && buffDebuff.ParamLink.SkillParamLink.id == ignoresk)
                    {
                        ignore = true;
                        break;
                    }
                }

                if (ignore)
                {
                    continue;
                }
            }
			
            // Sorted by EffectId into the multiply list or the add list. _addParamList keeps only
            // the strongest per category.
            if (IsBuffDebuffAffectScale(buffDebuff.EffectId))
            {
                _addParamList(buffDebuff, ref scaleList);
            }
            else
            {
                _addParamList(buffDebuff, ref addList);
            }
        }

        // Scale buffs multiply together first, then add buffs are summed on top. Example: 100 ×
        // 1.2 × 0.5 = 60, plus 10 gives 70.
        if (scaleList.Count > 0)
        {
          float allScale = 1f;
            for (int i = 0; i < scaleList.Count; i++)
            {
                allScale *= scaleList[i].Param;
            }

            aSrcParam *= allScale;
        }

        float allAdd = 0f;
        for (int i = 0; i < addList.Count; i++)
        {
            allAdd += addList[i].Param;
        }

        scaleList.Clear();
        addList.Clear();

        return aSrcParam + allAdd;
    }

    /// <summary>
    /// Buffs with SkillAttack or SkillCoolDown potency need a skill record matching either the
    /// skill state in Param3 or the filter type in Param4. A null record excludes them. This check
    /// comes first, so a buff with both kinds is judged only by it.
    /// </summary>
    private static bool _checkCondition(AcMasterDataCardSkillRecord aRecord, int aAtkAttr, AcBattleObjectBuffDebuff aBuff)
    {
        if (aBuff.HasPotencyType(EBuffDebuffPotencyType.SkillAttack | EBuffDebuffPotencyType.SkillCoolDown))
        {
            if (aRecord == null)
            {
                return false;
            }

            return aRecord.IsMatchSkillState((int)aBuff.Param3) || aRecord.IsMatchSkillFilterType((int)aBuff.Param4);
        }
        
        if (aBuff.HasPotencyType(EBuffDebuffPotencyType.AttrAttack))
        {
            // Param3 holds a card attribute, converted to ATK_ATTR bits. The buff applies when
            // those bits share any bit with the attack's attribute, so attribute 0 never matches.
            int buffAttr = (int)AcGameUtility.ConvertCardAttrToAtkAttr((EAttributeType)(int)aBuff.Param3);
            return (aAtkAttr & buffAttr) != 0;
        }

        // Buffs with no skill or attribute condition always pass.
        return true;
    }
    
    /// <summary>
    /// Category 0 is always appended. Otherwise the first entry with the same category and the same
    /// BuffOrDebuff decides: a stronger buff (higher Param) or stronger debuff (lower Param)
    /// replaces it, and a weaker one is dropped. Example: 1.2 then 1.5 in one category keeps only
    /// 1.5.
    /// </summary>
    private static void _addParamList(AcBattleObjectBuffDebuff aBuffDebuff, ref List<AcBattleObjectBuffDebuff> aList)
    {
        //カテゴリ持ってたから重複してるかも
        if (aBuffDebuff.Category != 0)
        { 
            for (int i = 0; i < aList.Count; i++)
            {
                AcBattleObjectBuffDebuff insertedBuff = aList[i];

                //カテゴリが違う
                if (aBuffDebuff.Category != insertedBuff.Category)
                {
                    continue;
                }

                //Buff Debuff判定
                if (aBuffDebuff.BuffOrDebuff != insertedBuff.BuffOrDebuff)
                {
                    continue;
                }

                //上位の値を取る
                if (aBuffDebuff.BuffOrDebuff == EBuffOrDebuff.Buff)
                {
                    if (aBuffDebuff.Param > insertedBuff.Param)
                    {
                        aList.Remove(insertedBuff);
                        aList.Add(aBuffDebuff);
                    }
                }   
                else if (aBuffDebuff.BuffOrDebuff == EBuffOrDebuff.Debuff)
                {
                    if(aBuffDebuff.Param < insertedBuff.Param)
                    {
                        aList.Remove(insertedBuff);
                        aList.Add(aBuffDebuff);
                    }
                }

                // ここで return
                return;
            }
        }

        aList.Add(aBuffDebuff);
    }

    /// <summary>
    /// Picks the entry of the given affect type with the most remaining time, Duration minus
    /// LastTime. Ties keep the earlier entry. IsEnable is not checked, and null is returned when
    /// none match.
    /// </summary>
    public static AcBattleObjectBuffDebuff GetLongestBuffDebuff(int aBuffDebuffType, List<AcBattleObjectBuffDebuff> aBuffDebuffList)
    {
        if (aBuffDebuffList.IsNullOrEmptyList())
        {
            return null;
        }

        float maxRemainingTime = float.MinValue;
        AcBattleObjectBuffDebuff result = null;
        for (int i = 0; i < aBuffDebuffList.Count; i++)
        {
            AcBattleObjectBuffDebuff buffDebuff = aBuffDebuffList[i];
            
            if (buffDebuff.AffectType != aBuffDebuffType)
            {
                continue;
            }

            if (maxRemainingTime < (buffDebuff.Duration - buffDebuff.LastTime))
            {
                maxRemainingTime = (buffDebuff.Duration - buffDebuff.LastTime);
                result = buffDebuff;
            }
        }

        return result;
    }

    /// <summary>
    /// Same rule with a set of affect types. A null or empty type array gives null.
    /// </summary>
    public static AcBattleObjectBuffDebuff GetLongestBuffDebuff(int[] aBuffDebuffTypeList, List<AcBattleObjectBuffDebuff> aBuffDebuffList)
    {
        if (aBuffDebuffList.IsNullOrEmptyList())
        {
            return null;
        }

        if (aBuffDebuffTypeList.IsNullOrEmptyArray())
        {
            return null;
        }

        float maxRemainingTime = float.MinValue;
        AcBattleObjectBuffDebuff result = null;
        for (int i = 0; i < aBuffDebuffList.Count; i++)
        {
            AcBattleObjectBuffDebuff buffDebuff = aBuffDebuffList[i];
            for (int typeI = 0; typeI < aBuffDebuffTypeList.Length; typeI++)
            {
                if (buffDebuff.AffectType != aBuffDebuffTypeList[typeI])
                {
                    continue;
                }

                if (maxRemainingTime < (buffDebuff.Duration - buffDebuff.LastTime))
                {
                    maxRemainingTime = (buffDebuff.Duration - buffDebuff.LastTime);
                    result = buffDebuff;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 倍率をデバフ・バフの形式で返す
    /// </summary>
    public static EBuffOrDebuff GetBuffOrDebuff(float aRatio)
    {
        // Exact comparison, so 1.0001 counts as Buff and 0.9999 counts as Debuff.
        if (aRatio == 1f)
        {
            return EBuffOrDebuff.None;
        }
        else if (aRatio < 1f)
        {
            return EBuffOrDebuff.Debuff;
        }
        else
        {
            return EBuffOrDebuff.Buff;
        }
    }

    /// <summary>
    /// Sums use counts over deck slots 0 to 3. Every slot must hold a card with a card system.
    /// </summary>
    public static int GetSkillUseCount(AcBattlePlayer aPlayer)
    {
        int useCount = 0;
        int cardCount = 4;
        for (int cardI = 0; cardI < cardCount; cardI++)
        {
            AcCardReal card = aPlayer.CardDeckLink.GetCardReal(cardI);
            useCount += card.BattleCardSystem.GetUseCount();
        }

        return useCount;
    }

    /// <summary>
    /// Same sum, counting only cards whose skill record has the given skill state.
    /// </summary>
    public static int GetSkillUseCount(AcBattlePlayer aPlayer, int aSkillState)
    {
        int useCount = 0;
        int cardCount = 4;
        for (int cardI = 0; cardI < cardCount; cardI++)
        {
            AcCardReal card = aPlayer.CardDeckLink.GetCardReal(cardI);
            if (card.MdCardSkillRecordLink.skill_state == aSkillState)
            {
                useCount += card.BattleCardSystem.GetUseCount();
            }
        }

        return useCount;
    }

    /// <summary>
    /// The effect point is on the target's surface facing the attacker: the target position plus
    /// radius × HitEffectPosDistRate toward the attacker, raised by half the target's height.
    /// </summary>
    public static Vector3 CalcAttackHitPosition(AcBattleObject aFrom, AcBattleObject aTo)
    {
        Vector3 dir = aFrom.trans.position - aTo.trans.position;
        return CalcAttackHitPosition(dir, aTo);
    }

    public static Vector3 CalcAttackHitPosition(Vector3 aDir, AcBattleObject aTo)
    {
        aDir.Normalize();
        Vector3 pos = aTo.trans.position + aDir * aTo.Radius * aTo.HitEffectPosDistRate;
        pos.y += aTo.Height * 0.5f;

        return pos;
    }

    //------------------------------------------------------------
    //  GUI関係
    //------------------------------------------------------------
    /// <summary>
    /// ワールド座標を 指定の RectTransform
    /// の ローカル座標に変換
    /// </summary>
    /// <param name="aWorldPos"></param>
    /// <param name="oIsFront">Worldカメラの前にいるとtrue</param>
    /// <param name="oScreenPosZ">ワールド→スクリーン変換の時のZ値。正で前、負で後ろ。</param>
    /// <param name="aParentRectTransform"></param>
    /// <param name="aGuiCamera"></param>
    /// <param name="aMainCamera"></param>
    /// <returns></returns>
    public static Vector2 ConvertWorldToGuiPosition(
        Vector3 aWorldPos,
        ref bool oIsFront,
        ref float oScreenPosZ,
        RectTransform aParentRectTransform,
        Camera aGuiCamera,
        Camera aMainCamera)
    {
        // ワールド座標をスクリーン座標に変換
        Vector3 screenPos = aMainCamera.WorldToScreenPoint(aWorldPos);
        // A negative screen z means the point is behind the camera. It is still mapped to a local
        // position, so callers use oIsFront to hide it.
        oIsFront = (0 < screenPos.z);
        oScreenPosZ = screenPos.z;

        Vector2 localPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(aParentRectTransform,
                                                         (Vector2)screenPos,
                                                         aGuiCamera,
                                                         out localPos);

        return localPos;
    }

    /// <summary>
    /// ワールド座標を 指定の RectTransform
    /// の ローカル座標に変換
    /// </summary>
    public static Vector2 ConvertWorldToGuiPosition(Vector3 aWorldPos, RectTransform aParentRectTransform, Camera aMainCamera)
    {
        // ワールド座標をスクリーン座標に変換
        Vector3 screenPos = aMainCamera.WorldToScreenPoint(aWorldPos);

        Vector2 localPos = Vector2.zero;
        // A null camera is what RectTransformUtility expects for a Screen Space Overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(aParentRectTransform,
                                                         (Vector2)screenPos,
                                                         null,
                                                         out localPos);

        return localPos;
    }

    /// <summary>
    /// None is black. Free and Blue use their own colors, and any other id, unknown ones included,
    /// gets the Red color.
    /// </summary>
    public static Color GetTeamColor(int aGroupId)
    {
        switch (aGroupId)
        {
            case (int)EGroupId.None:
                return Color.black;
            case (int)EGroupId.Free:
                return AcColorDefine.GetTeamSideColorIcon(EGroupId.Free); 
            case (int)EGroupId.Blue:
                return AcColorDefine.GetTeamSideColorIcon(EGroupId.Blue); 
            default:
                return AcColorDefine.GetTeamSideColorIcon(EGroupId.Red); 
        }
    }

    public static Color GetTeamColor(AcBattleObject aObj)
    {
        return GetTeamColor(aObj.GroupId);
    }

    public static Color GetTeamColor(EGroupId aSide)
    {
        return GetTeamColor((int)aSide);
    }

	public static Color GetTeamColor( AcBattlePlayer aPlayer )
	{
        return GetTeamColor(aPlayer.GroupId);
	}
    
    /// <summary>
    /// Free has a fixed color. Enemy and Friend are resolved from the local player's group id, so
    /// they depend on which team is local.
    /// </summary>
    public static Color GetTeamColor(ETeamSide aSide)
    {
        if (aSide == ETeamSide.Free) //Free
        {
            return AcColorDefine.GetTeamSideColorIcon(EGroupId.Free); 
        }
        
        int localGroupId = AcBattleController.GetLocalPlayerGroupId();

        //Enemy
        if (aSide == ETeamSide.Enemy)
        {
            return AcColorDefine.GetTeamSideColorFriendOrEnemyInverse(localGroupId, localGroupId);
        }

        //Friend
        return GetTeamColor(localGroupId);    
    }

    public static Color GetTeamUINameColor(int aGroupId)
    {
        return AcColorDefine.GetTeamUINameColor(aGroupId);
    }

    public static Color GetTeamUINameColor(EGroupId aGroupId)
    {
        return AcColorDefine.GetTeamUINameColor(aGroupId);
    }

    /// <summary>
    /// None and Free map directly. Any other id is Friend when it equals the local player's group
    /// and Enemy otherwise.
    /// </summary>
    public static ETeamSide GetTeamSide(int aGroupId)
    {
        if (aGroupId == (int)EGroupId.None)
        {
            return ETeamSide.None;
        }

        if (aGroupId == (int)EGroupId.Free)
        {
            return ETeamSide.Free;
        }

        int localGroupId = AcBattleController.GetLocalPlayerGroupId();
        if (aGroupId == localGroupId)
        {
            return ETeamSide.Friend;
        }

        return ETeamSide.Enemy;
    }
    
    public static ETeamSide GetTeamSide(AcBattleObject aObj)
    {
        return GetTeamSide(aObj.GroupId);
    }

    public static ETeamSide GetTeamSide(EGroupId aGroupId)
    {
        return GetTeamSide((int)aGroupId);
    }

    public static ETeamSide GetTeamSide( AcBattlePlayer aPlayer )
    {
        return GetTeamSide(aPlayer.GroupId);
    }

    public static int GetLandIndexId(int Id)
    {
        // The last decimal digit of the id, e.g. 23 gives 3.
        return Id % 10;
    }

    public static int GetLandIndexId(AcBattleObject aLandObj)
    {
        return GetLandIndexId(aLandObj.Id);
    }

    public static int GetLandIndexId(AcStageLand aLand)
    {
        return GetLandIndexId(aLand.LandId);
    }

    public static string GetLandName(int aId)
    {
        // Ids 1 to 5 get a text label. Any other id gives an empty string.
        switch (aId)
        {
            case 1:
                return AcTextSetter.GetA();
            case 2:
                return AcTextSetter.GetB();
            case 3:
                return AcTextSetter.GetC();
            case 4:
                return AcTextSetter.GetD();
            case 5:
                return AcTextSetter.GetE();
        }

        return string.Empty;
    }

    public static EGroupId GetGroupIdInverse(EGroupId aGroupId)
    {
        // Swaps Blue and Red. None, Free and unknown values give back None or themselves.
        switch (aGroupId)
        {
            case EGroupId.None:
                return EGroupId.None;
            case EGroupId.Free:
                return EGroupId.Free;
            case EGroupId.Blue:
                return EGroupId.Red;
            case EGroupId.Red:
                return EGroupId.Blue;
        }

        return EGroupId.None;
    }

    public static void UpdateInputStickVisibleForAi()
    {
        // The on-screen stick is hidden while the owning player is driven by AI and shown
        // otherwise.
        if (AcBattlePlayerManager.IsBattlePlayerOwnerEnableAI())
        {
            AcBattleController.HideInputStick();
        }
        else
        {
            AcBattleController.ShowInputStick();
        }
    }

    public static bool IsGroupIdRedOrBlue(EGroupId aGroupId)
    {
        return (aGroupId == EGroupId.Red || aGroupId == EGroupId.Blue);
    }

    //自身をチェックする場合は、引数にaGroupId.Noneを入れてこい
    public static AcBattleObject CheckTarget(AcBattleObject aTarget,
            TARGET_TYPE aTargetType, EGroupId aGroupId = EGroupId.None, bool aIsGroupIdReverse = false)
    {
        // Returns the target only if it is non-null, of the requested type and, when aGroupId is
        // not None, in that group (or its inverse when reversed). Otherwise null.
        if (aTarget == null)
        {
             return null;
        }

        if (aTarget.Type != aTargetType)
        {
            return null;
        }

        if (aGroupId != EGroupId.None)
        {
            if (aIsGroupIdReverse)
            {
                aGroupId = GetGroupIdInverse(aGroupId);
            }

            if (aTarget.GroupId != (int)aGroupId)
            {
                return null;
            }
        }

        return aTarget;
    }

    public static float CalcTargetDist(Vector3 aForward, Vector3 aPos, Vector3 aTargetPos)
    {
        // Ranks targets by flat distance plus an angle penalty. Example: distance 5 with the
        // target straight ahead (dot 1) scores 5, and at 90 degrees (dot 0) scores 5 plus the full
        // penalty.
        Vector3 diff = aTargetPos - aPos;
        diff.y = 0f;
        float distance = diff.magnitude;
        diff /= distance;
        float dot = Vector3.Dot(aForward, diff);
        return CalcTargetDist(distance, dot);
    }

    public static float CalcTargetDist(float dist, float dot)
    {
        return dist + Singleton<AcBattleParam>.Instance.AUTO_ATTACK_TARGET_ANGLE_PENALTY * (1f - dot);
    }

    public static bool CheckRaycastTarget(AcBattleObject aFrom, AcBattleObject aTo, float aRange, int aLayerId)
    {
        // True when no collider on the given layer lies between the two mid-height points within
        // min(distance, aRange). A blocker beyond aRange is not seen.
        int layerMask = (1 << aLayerId);

        Vector3 posFrom = aFrom.trans.position;
        Vector3 posTo = aTo.trans.position;
        posFrom.y += aFrom.Height*0.5f;
        posTo.y += aTo.Height*0.5f;

        Vector3 radVec = posTo - posFrom;
        float dist = Mathf.Min(radVec.magnitude, aRange);

        if (!Physics.Raycast(posFrom, radVec.normalized, dist, layerMask))
        {
            return true;
        }

        return false;
    }

    public static Vector3 GetRaycastedPositionByTwoStepCheck(Vector3 fromPosition, Vector3 toPosition, float height, float radius, int layerMask)
    {
        // First casts horizontally at the given height toward the destination and stops radius
        // short of any hit. Then it drops straight down by height minus the vertical offset, or to
        // the first surface below.
        Vector3 dirVec = toPosition - fromPosition;

        RaycastHit raycastHit;
        float maxDist = dirVec.magnitude;
        Vector3 tmpDir = dirVec;
        tmpDir.y = 0f;
        tmpDir.Normalize();

        Vector3 pos = fromPosition + new Vector3(0f, height, 0f);
        if (Physics.Raycast(pos, tmpDir, out raycastHit, maxDist, layerMask))
        {
            maxDist = raycastHit.distance - radius;
        }

        Vector3 lastPos = pos + tmpDir * maxDist;

        Vector3 rayDir = new Vector3(0f, -1f, 0f);
        // Example: height 1 and a target 0.5 higher give a 0.5 downward probe. With no hit, the
        // result is lastPos lowered by that full length.
        float downDist = height - dirVec.y;
        if (Physics.Raycast(lastPos, rayDir, out raycastHit, downDist, layerMask))
        {
            downDist = raycastHit.distance;
        }

        return lastPos + rayDir * downDist;
    }

    //------------------------------------------------------------
    //  AcStageLand
    //------------------------------------------------------------
    /// <summary>
    /// ポイントLandListの「範囲内」を取得する
    /// </summary>
    public static List<AcStageLand> WhereStageLandListInRange(List<AcStageLand> aStageLandList, Vector3 aMyPos, float aRange)
    {
        // Removes lands farther than aRange in the horizontal plane from the list passed in and
        // returns that same list. It returns null for null or empty input and can return an
        // emptied list.
        if (aStageLandList.IsNullOrEmpty())
        {
            return null;
        }

        Vector3 distVec = Vector3.zero;

        for (int i = aStageLandList.Count - 1; i >= 0; i--)
        {
            AcStageLand stageLand = aStageLandList[i];
            distVec = (aMyPos - stageLand.trans.position);
            distVec.y = 0f;
            if (aRange < distVec.magnitude)
            {
                aStageLandList.RemoveAt(i);
            }
        }

        return aStageLandList;
    }

    /// <summary>
    /// ポイントLandListの「占領中状態」を取得する
    /// </summary>
    public static List<AcStageLand> WhereStageLandListCapturingState(List<AcStageLand> aStageLandList, bool aIsCapturing)
    {
        if (aStageLandList.IsNullOrEmpty())
        {
            return null;
        }

        // Keeps lands whose IsCapturingLand equals the flag, removing the rest in place. Iterating
        // backwards keeps RemoveAt from skipping entries.
        for (int i = aStageLandList.Count - 1; i >= 0; i--)
        {
            if (aStageLandList[i].IsCapturingLand == aIsCapturing)
            {
                continue;
            }

            aStageLandList.RemoveAt(i);
        }

        return aStageLandList;
    }

    /// <summary>
    /// ポイントLandListの「防衛状態」を取得する
    /// </summary>
    public static List<AcStageLand> WhereStageLandListGuardingState(List<AcStageLand> aStageLandList, bool aIsGuarding)
    {
        if (aStageLandList.IsNullOrEmpty())
        {
            return null;
        }

        // Keeps lands whose IsGuardingArea equals the flag, removing the rest in place.
        for (int i = aStageLandList.Count - 1; i >= 0; i--)
        {
            if (aStageLandList[i].IsGuardingArea == aIsGuarding)
            {
                continue;
            }

            aStageLandList.RemoveAt(i);
        }

        return aStageLandList;
    }

    /// <summary>
    /// ポイントLandListを取得する
    /// </summary>
    public static List<AcStageLand> GetStageLandList(EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // Returns a new list, so the Where filters above never change the stage manager's own
        // list. None keeps every land. It returns null when the stage has none.
        if (aIsGroupIdReverse)
        {
            aGroupId = GetGroupIdInverse(aGroupId);
        }

        List<AcStageLand> landList = AcBattleController.StageManager.GetLandPointList();
        if (landList.IsNullOrEmptyList())
        {
            return null;
        }

        List<AcStageLand> newList = new List<AcStageLand>();

        int landCount = landList.Count;
        for (int i = 0; i < landCount; i++)
        {
            AcStageLand land = landList[i];
            if (aGroupId != EGroupId.None &&
                land.GroupId != (int)aGroupId)
            {
                continue;
            }

            newList.Add(land);
        }

        return newList;
    }

    /// <summary>
    /// ポイントLandListから「最短のポイント」を取得する
    /// </summary>
    public static AcStageLand GetStageLandNearest(List<AcStageLand> aStageLandList, Vector3 aMyPos)
    {
        // Compares squared flat distances, which gives the same order as real distances without a
        // square root. Ties keep the earlier land.
        if (aStageLandList.IsNullOrEmptyList())
        {
            return null;
        }

        AcStageLand nearLand = null;
        float minDistance = float.MaxValue;
        for (int i = 0; i < aStageLandList.Count; i++)
        {
            Vector3 distVec = aStageLandList[i].trans.position - aMyPos;
            distVec.y = 0f;
            if (distVec.sqrMagnitude < minDistance)
            {
                minDistance = distVec.sqrMagnitude;
                nearLand = aStageLandList[i];
            }
        }

        return nearLand;
    }

    /// <summary>
    /// ポイントから「最短のポイント」を取得する
    /// </summary>
    public static AcStageLand GetStageLandNearest(AcBattleObject aBattleObject, EGroupId aGroupId, bool aIsGroupIdReverse = false)
    {
        if (aBattleObject == null)
        {
            return null;
        }

        // Null object gives null. Otherwise it takes the nearest land of the group, or of the
        // inverted group when reversed.
        return GetStageLandNearest(GetStageLandList(aGroupId, aIsGroupIdReverse), aBattleObject.trans.position);
    }

    /// <summary>
    /// ポイントLandListから「一つをランダムに」取得する
    /// </summary>
    public static AcStageLand GetStageLandRandom(EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        List<AcStageLand> list = GetStageLandList(aGroupId, aIsGroupIdReverse);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        // The int overload of Random.Range excludes its upper bound, so every index 0 to Count-1
        // can be picked.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// ポイントLandListが「範囲内」かどうか
    /// </summary>
    public static bool IsInRangeBase(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // True when at least one land of the group lies within range.
        return !GetStageLandListInRange(aMyPos, aRange, aGroupId, aIsGroupIdReverse).IsNullOrEmptyList();
    }

    /// <summary>
    /// ポイントLandListの「範囲内」を取得する
    /// </summary>
    public static List<AcStageLand> GetStageLandListInRange(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // A freshly built group list is filtered in place by range, so the result is its own list.
        List<AcStageLand> list = GetStageLandList(aGroupId, aIsGroupIdReverse);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        return WhereStageLandListInRange(list, aMyPos, aRange);
    }

    /// <summary>
    /// 範囲内に防衛中のポイントがあるか
    /// </summary>
    public static bool IsStageLandGuardingInRange(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // True when any land of the group within range is being guarded.
        List<AcStageLand> landList = GetStageLandListInRange(aMyPos, aRange, aGroupId, aIsGroupIdReverse);
        if (landList.IsNullOrEmptyList())
        {
            return false;
        }

        for (int i = 0; i < landList.Count; i++)
        {
            if (landList[i].IsGuardingArea)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ポイントを「占拠している」
    /// </summary>
    public static bool IsStageLandCapturingInRange(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // True when any land of the group within range is being captured.
        List<AcStageLand> landList = GetStageLandListInRange(aMyPos, aRange, aGroupId, aIsGroupIdReverse);
        if (landList.IsNullOrEmptyList())
        {
            return false;
        }

        for (int i = 0; i < landList.Count; i++)
        {
            if (landList[i].IsCapturingLand)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 占領状態で絞った範囲内の最短ポイントを取得する
    /// </summary>
    public static AcStageLand GetStageLandCapturingStateInRangeNearest(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse, bool aIsCapturing)
    {
        // Filters by group, then by capture state, then by range, and returns the nearest that is
        // left, or null when any step leaves nothing.
        List<AcStageLand> list = GetStageLandList(aGroupId, aIsGroupIdReverse);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        list = WhereStageLandListCapturingState(list, aIsCapturing);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        list = WhereStageLandListInRange(list, aMyPos, aRange);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        return GetStageLandNearest(list, aMyPos);
    }

    /// <summary>
    /// 防衛状態で絞った範囲内の最短ポイントを取得する
    /// </summary>
    public static AcStageLand GetStageLandGuardingStateInRangeNearest(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse, bool aIsGuarding)
    {
        // Same chain as above with the guarding state instead of the capture state.
        List<AcStageLand> list = GetStageLandList(aGroupId, aIsGroupIdReverse);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        list = WhereStageLandListGuardingState(list, aIsGuarding);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        list = WhereStageLandListInRange(list, aMyPos, aRange);
        if (list.IsNullOrEmpty())
        {
            return null;
        }

        return GetStageLandNearest(list, aMyPos);
    }

    /// <summary>
    /// エリア内にいるかどうか
    /// </summary>
    public static bool IsInArea(AcBattleObject aObj, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // False for null or an object in no area. With group None any area counts. Otherwise the
        // object must be in an area of that group, or of its inverse when reversed.
        if (aObj == null)
        {
            return false;
        }

        List<AcStageLand> landList = AcBattleController.GetEnteredBattleObjectArea(aObj);
        if (landList.IsNullOrEmptyList())
        {
            return false;
        }

        if (aGroupId == EGroupId.None)
        {
            return true;
        }

        if (aIsGroupIdReverse)
        {
            aGroupId = GetGroupIdInverse(aGroupId);
        }

        for (int i = 0; i < landList.Count; i++)
        {
            if (landList[i].GroupId == (int)aGroupId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ターゲット中以外
    /// </summary>
    public static AcStageLand GetStageLandInRangeNotTargetted(
        Vector3 aMyPos, float aRange,
        EGroupId aTargetGroupId, bool aIsTargetGroupIdReverse,
        EGroupId aHeroGroupId, bool aIsHeroGroupIdReverse)
    {
        // Lands of the target group in range that no hero of the hero group has as its target. The
        // nearest of these is returned. When the hero group has no members, the result is null
        // rather than the nearest land.
        List<AcStageLand> landList = GetStageLandListInRange(aMyPos, aRange, aTargetGroupId, aIsTargetGroupIdReverse);
        if (landList.IsNullOrEmpty())
        {
            return null;
        }

        if (aIsHeroGroupIdReverse)
        {
            aHeroGroupId = GetGroupIdInverse(aHeroGroupId);
        }

        List<AcBattlePlayer> heroList = AcBattlePlayerManager.GetTeamMemberList(aHeroGroupId, true);
        if (heroList.IsNullOrEmptyList())
        {
            return null;
        }

        for (int i = landList.Count - 1; i >= 0; i--)
        {
            AcStageLand land = landList[i];
            for (int heroI = 0; heroI < heroList.Count; heroI++)
            {
                if (heroList[heroI].GetTargetBattleObjectId() == land.Id)
                {
                    landList.RemoveAt(i);
                    break;
                }
            }
        }

        if (landList.IsNullOrEmptyList())
        {
            return null;
        }

        return GetStageLandNearest(landList, aMyPos);
    }

    /// <summary>
    /// ポイント占有状況
    /// </summary>
    public static void GetCaptureScore(ref int aBlueCount, ref int aRedCount)
    {
        // With no land points, the method returns before resetting, so the counters keep the
        // caller's values. Otherwise only Blue and Red owned lands are counted.
        List<AcStageLand> landList = AcBattleController.GetAllLandPoint();
        if (landList.IsNullOrEmptyList())
        {
            return;
        }

        aBlueCount = 0;
        aRedCount = 0;
        for (int i = 0; i < landList.Count; i++)
        {
            if (landList[i].GroupId == (int)EGroupId.Blue)
            {
                aBlueCount++;
            }
            else if (landList[i].GroupId == (int)EGroupId.Red)
            {
                aRedCount++;
            }
        }
    }

    //------------------------------------------------------------
    //  Hero
    //------------------------------------------------------------
    /// <summary>
    /// ヒーローListを取得
    /// </summary>
    public static List<AcBattlePlayer> GetHeroList(EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // Flips the group when reversed and asks the player manager for that team's members.
        if (aIsGroupIdReverse)
        {
            aGroupId = GetGroupIdInverse(aGroupId);
        }
        return AcBattlePlayerManager.GetTeamMemberList(aGroupId, true);
    }

    public static List<AcBattleObject> GetHeroObjectList(
        EGroupId aGroupId, bool aIsGroupIdReverse,
        bool aIsSkipMe, int aMyId,
        List<AcBattleObject> oList)         // oList はいじらない
    {
        List<AcBattlePlayer> playerList = GetHeroList(aGroupId, aIsGroupIdReverse);
        if (playerList.IsNullOrEmptyList())
        {
            return null;
        }
        
        // Collects each player's hero object, skipping the one whose id equals aMyId when
        // aIsSkipMe is set.
        List<AcBattleObject> newList = new List<AcBattleObject>();

        for (int i = 0; i < playerList.Count; i++)
        {
            if (aIsSkipMe && playerList[i].HeroLink.Id == aMyId)
            {
                continue;
            }

            newList.Add(playerList[i].HeroLink);
        }

        return newList;
    }

    /// <summary>
    /// ヒーローListから「最短のヒーロー」を取得する
    /// </summary>
    public static AcBattlePlayer GetHeroNearest(List<AcBattlePlayer> aBattlePlayerList, AcBattleObject aBattleObject)
    {
        // Skips the entry whose hero id equals the object's own id, so an object never picks
        // itself. It measures from each player's controlled hero position, in squared flat
        // distance.
        if (aBattleObject == null)
        {
            return null;
        }

        if (aBattlePlayerList.IsNullOrEmptyList())
        {
            return null;
        }

        Vector3 myPos = aBattleObject.trans.position;
        float minDist = float.MaxValue;
        AcBattlePlayer nearPlayer = null;
        for (int i = 0; i < aBattlePlayerList.Count; i++)
        {
            if (aBattlePlayerList[i].HeroLink.Id == aBattleObject.Id)
            {
                continue;
            }

            Vector3 heroDistFlatVec = myPos - aBattlePlayerList[i].HeroControlLink.Hero.trans.position;
            heroDistFlatVec.y = 0f;
            if (heroDistFlatVec.sqrMagnitude < minDist)
            {
                minDist = heroDistFlatVec.sqrMagnitude;
                nearPlayer = aBattlePlayerList[i];
            }
        }

        return nearPlayer;
    }

    /// <summary>
    /// ヒーローListから「最短のヒーロー」を取得する
    /// </summary>
    public static AcBattlePlayer GetHeroNearest(AcBattleObject aBattleObject, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        if (aBattleObject == null)
        {
            return null;
        }

        // Null object or empty team gives null.
        List<AcBattlePlayer> heroList = GetHeroList(aGroupId, aIsGroupIdReverse);
        if (heroList.IsNullOrEmpty())
        {
            return null;
        }

        return GetHeroNearest(heroList, aBattleObject);
    }

    /// <summary>
    /// ヒーローListから「一つをランダムに」取得する
    /// </summary>
    public static AcBattlePlayer GetHeroRandom(EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        List<AcBattlePlayer> heroList = GetHeroList(aGroupId, aIsGroupIdReverse);
        if (heroList.IsNullOrEmpty())
        {
            return null;
        }

        // Uniform pick from the team, or null when the team is empty.
        return heroList[UnityEngine.Random.Range(0, heroList.Count)];
    }

    /// <summary>
    /// ヒーローListが「範囲内」かどうか
    /// </summary>
    public static bool IsInRangeHero(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // True when any team member is within range.
        return !GetHeroListInRange(aMyPos, aRange, aGroupId, aIsGroupIdReverse).IsNullOrEmptyList();
    }

    /// <summary>
    /// ヒーローListの「範囲内」を取得する
    /// </summary>
    public static List<AcBattlePlayer> GetHeroListInRange(List<AcBattlePlayer> aBattlePlayerList, Vector3 aMyPos, float aRange)
    {
        // Removes players farther than aRange from the list passed in. Players without a linked
        // hero controller are kept, because their position is not read.
        if (aBattlePlayerList.IsNullOrEmpty())
        {
            return null;
        }

        Vector3 distVec = Vector3.zero;

        for (int i = aBattlePlayerList.Count - 1; i >= 0; i--)
        {
            AcBattlePlayer battlePlayer = aBattlePlayerList[i];
            if (!battlePlayer.IsHeroControllerLinked())
            {
                continue;
            }

            distVec = (aMyPos - battlePlayer.HeroLink.trans.position);
            distVec.y = 0f;
            if (aRange < distVec.magnitude)
            {
                aBattlePlayerList.RemoveAt(i);
            }
        }

        return aBattlePlayerList;
    }

    /// <summary>
    /// ヒーローListの「範囲内」を取得する
    /// </summary>
    public static List<AcBattlePlayer> GetHeroListInRange(Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        List<AcBattlePlayer> battlePlayerList = GetHeroList(aGroupId, aIsGroupIdReverse);
        if (battlePlayerList.IsNullOrEmpty())
        {
            return null;
        }

        return GetHeroListInRange(battlePlayerList, aMyPos, aRange);
    }

    /// <summary>
    /// ヒーローListが「自分を攻撃中」かどうか
    /// </summary>
    public static bool IsTargettedInRangeHero(AcBattlePlayer aSelf, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // True when a living member of the given group within range has this player's hero as its
        // target. It is false for a null or unlinked self.
        if (aSelf == null)
        {
            return false;
        }
        
        if (!aSelf.IsHeroControllerLinked())
        {
            return false;
        }

        List<AcBattlePlayer> battlePlayerList = GetHeroList(aGroupId, aIsGroupIdReverse);
        if (battlePlayerList.IsNullOrEmpty())
        {
            return false;
        }

        Vector3 myPos = aSelf.HeroLink.trans.position;

        Vector3 distVec = Vector3.zero;
        for (int i = 0; i < battlePlayerList.Count; i++)
        {
            AcBattlePlayer battlePlayer = battlePlayerList[i];
            if (!battlePlayer.IsHeroControllerLinked())
            {
                continue;
            }

            if (battlePlayer.HeroLink.Hp <= 0)
            {
                continue;
            }

            distVec = (myPos - battlePlayer.HeroLink.trans.position);
            distVec.y = 0f;
            if (distVec.magnitude <= aRange)
            {
                if (battlePlayer.GetTargetBattleObject() == aSelf.HeroLink)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// ヒーローListから「攻撃中の最短ヒーロー」を取得する
    /// </summary>
    public static AcBattlePlayer GetHeroAttackerNearest(AcBattleObject aBattleObject, EGroupId aGroupId, bool aIsGroupIdReverse, bool aIsTargetMe)
    {
        // Nearest member that is attacking. When aIsTargetMe is set, the member must also be
        // targeting this object.
        if (aBattleObject == null)
        {
            return null;
        }

        List<AcBattlePlayer> heroList = GetHeroList(aGroupId, aIsGroupIdReverse);
        if (heroList.IsNullOrEmpty())
        {
            return null;
        }

        Vector3 myPos = aBattleObject.trans.position;

        float minDist = float.MaxValue;
        AcBattlePlayer nearPlayer = null;
        for (int i = 0; i < heroList.Count; i++)
        {
            AcBattlePlayer attackPlayer = heroList[i];
            if (!attackPlayer.HeroLink.IsAnyAttacking())
            {
                continue;
            }

            if (aIsTargetMe && attackPlayer.GetTargetBattleObject() != aBattleObject)
            {
                continue;
            }

            Vector3 heroDistFlatVec = myPos - attackPlayer.HeroLink.trans.position;
            heroDistFlatVec.y = 0f;
            if (heroDistFlatVec.sqrMagnitude < minDist)
            {
                minDist = heroDistFlatVec.sqrMagnitude;
                nearPlayer = attackPlayer;
            }
        }

        return nearPlayer;
    }
    /// <summary>
    /// 攻撃されている人数を取得する
    /// </summary>
    public static int GetAttackedCount(AcBattlePlayer aSelf)
    {
        // Counts members of the opposite group that are attacking with their controller's target
        // set to this player's hero.
        if (aSelf == null)
        {
            return 0;
        }
        
        if (!aSelf.IsHeroControllerLinked())
        {
            return 0;
        }

        EGroupId targetGroupId = GetGroupIdInverse((EGroupId)aSelf.GroupId);
        List<AcBattlePlayer> targetPlayerList = AcBattlePlayerManager.GetTeamMemberList(targetGroupId, true);
        if (targetPlayerList.IsNullOrEmpty())
        {
            return 0;
        }

        int attackCount = 0;
        for (int targetPlayerI = 0; targetPlayerI < targetPlayerList.Count; targetPlayerI++)
        {
            AcBattlePlayer targetPlayer = targetPlayerList[targetPlayerI];
            if (!targetPlayer.HeroLink.IsAnyAttacking())
            {
                continue;
            }

            if (targetPlayer.HeroControlLink.TargetObj != aSelf.HeroLink)
            {
                continue;
            }

            attackCount++;
        }

        return attackCount;
    }

    /// <summary>
    /// ヒーローListが「攻撃されている」
    /// </summary>
    public static bool IsInRangeAttacked(int aMyObjectId, Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // First gathers heroes of the group within range. It returns true when an attacking player
        // with a target has one of those heroes as its target, ignoring any that target
        // aMyObjectId.
        List<AcBattlePlayer> list = GetHeroListInRange(aMyPos, aRange, aGroupId, aIsGroupIdReverse);
        if (list.IsNullOrEmptyList())
        {
            return false;
        }

        if (aIsGroupIdReverse)
        {
            aGroupId = GetGroupIdInverse(aGroupId);
        }

        // After the optional flip above and this one, the attackers come from the opposite of
        // aGroupId when not reversed, and from aGroupId itself when reversed.
        aGroupId = GetGroupIdInverse(aGroupId);

        List<AcBattlePlayer> targetBattlePlayerList = AcBattlePlayerManager.GetTeamMemberList(aGroupId, true);
        if (targetBattlePlayerList.IsNullOrEmpty())
        {
            return false;
        }

        for (int i = 0; i < targetBattlePlayerList.Count; i++)
        {
            AcBattlePlayer targetBattlePlayer = targetBattlePlayerList[i];
            if (!targetBattlePlayer.HasTargetObject())
            {
                continue;
            }

            if (!targetBattlePlayer.IsAnyAttacking())
            {
                continue;
            }

            for (int j = 0; j < list.Count; j++)
            {
                // 自分をターゲットしているものは除く
                int targetId = targetBattlePlayer.GetTargetBattleObjectId();
                if (targetId == aMyObjectId)
                {
                    continue;
                }

                if (targetId == list[j].HeroLink.Id)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
    public static bool IsInRangeAttacking(int aMyObjectId, Vector3 aMyPos, float aRange, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // True when any player of the group within range, other than the one with aMyObjectId, is
        // attacking.
        List<AcBattlePlayer> list = GetHeroListInRange(aMyPos, aRange, aGroupId, aIsGroupIdReverse);
        if (list.IsNullOrEmptyList())
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Id == aMyObjectId)
            {
                continue;
            }

            if (list[i].IsAnyAttacking())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ヒーローListから「攻撃中の最短ヒーロー」を取得する
    /// </summary>
    public static AcBattlePlayer GetHeroAttackingNearest(AcBattleObject aBattleObject, EGroupId aGroupId, bool aIsGroupIdReverse)
    {
        // Removes non-attacking players from the team list returned by GetHeroList, then picks the
        // nearest one left to the object.
        List<AcBattlePlayer> attackingList = GetHeroList(aGroupId, aIsGroupIdReverse);
        if (attackingList.IsNullOrEmptyList())
        {
            return null;
        }

        for (int i = attackingList.Count - 1; i >= 0; i--)
        {
            if (!attackingList[i].IsAnyAttacking())
            {
                attackingList.RemoveAt(i);
            }
        }

        if (attackingList.IsNullOrEmptyList())
        {
            return null;
        }

        return GetHeroNearest(attackingList, aBattleObject);
    }
    
    //------------------------------------------------------------
    //  その他
    //------------------------------------------------------------
    /// <summary>
    /// レベルをAI情報に変える
    /// </summary>
    public static int GetAiLevel(int aUserLevel)
    {
        // Level 21 and above gives 3, 11 to 20 gives 2, and anything lower gives 1. Example: level
        // 15 gives 2.
        if (21 <= aUserLevel)
        {
            return 3;
        }

        if (11 <= aUserLevel)
        {
            return 2;
        }

        return 1;
    }

    /// <summary>
    /// ヒーローカラーエフェクト調整
    /// </summary>
    public static void AdaptTeamColor(GameObject aGo, EGroupId aGroupId)
    {
        // Only Blue and Red change colors. Handlers on inactive children are included, so they are
        // already colored when shown.
        if (aGo == null)
        {
            return;
        }

        //誰でもない時は何もしない.
        if (aGroupId != EGroupId.Blue &&
            aGroupId != EGroupId.Red)
        {
            return;
        }

        ITeamColorEffectHandler[] handlers = aGo.GetComponentsInChildren<ITeamColorEffectHandler>(true);
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i].SetTeamColor(aGroupId);
        }
    }

    /// <summary>
    /// 属性カラーエフェクト調整
    /// </summary>
    public static void AdaptAttributeColor(GameObject aGo, EAttributeType aAttributeType)
    {
        // No change for a null object or the None attribute. Inactive children are included here
        // as well.
        if (aGo == null)
        {
            return;
        }

        if (aAttributeType == EAttributeType.None)
        {
            return;
        }

        AcBattleFxAttributeColorSettingProperty[] handlers = aGo.GetComponentsInChildren<AcBattleFxAttributeColorSettingProperty>(true);
        if (handlers.IsNullOrEmptyArray())
        {
            return;
        }

        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i].AdaptProperty(aAttributeType);
        }
    }

    /// <summary>
    /// AcBattleSkillFxColliderのカードスロット番号とスキルパラメータを格納する
    /// </summary>
    public static void AdaptSkillFxCollider(GameObject aGo, AcBattleHeroControl aHeroControl, AcSkillParamGrowth aSkillParamGrowth, int aCardSlotNo, bool aIsSpecial)
    {
        // Registers the caster and skill on every active child collider. This call does not
        // include inactive children.
        if (aGo == null)
        {
            return;
        }

        if (aHeroControl == null)
        {
            return;
        }

        if (aSkillParamGrowth == null)
        {
            return;
        }

        AcBattleSkillFxCollider[] colliders = aGo.GetComponentsInChildren<AcBattleSkillFxCollider>();
        if (colliders.IsNullOrEmptyArray())
        {
            return;
        }

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].RegistEmitter(aHeroControl, aSkillParamGrowth, aCardSlotNo, aIsSpecial);
        }
    }

    public static void AdaptFxSubObject(GameObject aGo, AcBattleHeroControl aHeroControl, AcSkillParamGrowth aSkillParamGrowth, int aCardSlotNo, bool aIsSpecial, EGroupId aGroupId, EAttributeType aAttributeType)
    {
        if (aGo == null)
        {
            return;
        }

        // Passes caster, skill, slot, team and attribute to each active child sub-object. A null
        // hero control or skill is passed through without a check.
        AcBattleFxSubObject[] colliders = aGo.GetComponentsInChildren<AcBattleFxSubObject>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].SetParam(
                aHeroControl,
                aSkillParamGrowth,
                aCardSlotNo,
                aIsSpecial,
                aGroupId,
                aAttributeType);
        }
    }
    
    public static void AdaptColorFilterOwner(GameObject aGo, int aOwnerId, EGroupId aGroupId)
    {
        if (aGo == null)
        {
             return;
        }

        // Sets the owner id and team on every filter, inactive ones included.
        AcBattleColorFilter[] filters = aGo.GetComponentsInChildren<AcBattleColorFilter>(true);
        if (filters.IsNullOrEmptyArray())
        {
            return;
        }

        for (int i = 0; i < filters.Length; i++)
        {
            filters[i].OwnerUserId = aOwnerId;
            filters[i].OwnerGroupId = aGroupId;
        }
    }

    /// <summary>
    /// Returns the player objects a skill's area would hit, or null for null input, skill types 150
    /// and 160, or no hits. Area shapes other than 10, 20 and 30 return an empty list.
    /// </summary>
    public static List<AcBattleObject> GetSkillAttackRangeObject(Transform aTfEmitter, Transform aTfTarget, AcSkillParamGrowth aSkillParam, float aHeight)
    {
        if (aSkillParam == null)
        {
            return null;
        }
        
        switch (aSkillParam.SkillParamLink.skill_type1)
        {
            case 150:
            case 160:
                return null;
        }

        List<AcBattleObject> retList = new List<AcBattleObject>();

        float radius = aSkillParam.AreaRange;
        float height = aHeight;

        Vector3 trPosStart = aTfEmitter.position;
        Vector3 trPosEnd = trPosStart;

        Vector3 dir = aTfEmitter.forward;
        if (aTfTarget != null)
        {
            // With a target, the direction points at it. Otherwise the emitter's forward is used.
            dir = aTfTarget.position - aTfEmitter.position;
            dir.Normalize();
        }

        switch (aSkillParam.SkillParamLink.area_shape)
        {
            case 20:
                // For shape 20, the capsule stretches AreaRange along the direction and its radius
                // becomes the slot 1 first parameter. Other shapes use a sphere of radius
                // AreaRange at the emitter.
                trPosEnd += dir * radius;
                radius = aSkillParam.Skill01Param01;
                break;
        }

        // The shape is swept upward by the given height, so hits cover a column rather than a flat
        // slice.
        RaycastHit[] tHitInfo = Physics.CapsuleCastAll(trPosStart, trPosEnd, radius, Vector3.up, height, 1 << LAYER_ID_BATTLE_OBJ);
        if (tHitInfo.IsNullOrEmptyArray())
        {
            return null;
        }
        
        int len = tHitInfo.Length;
        switch (aSkillParam.SkillParamLink.area_shape)
        {
            case 10:
            {
                Vector3 ed = dir;
                // Cone check: a hit point counts when its flat direction is within half of
                // area_param2 degrees of the aim. Example: area_param2 90 gives cos 45° ≈ 0.707 as
                // the dot threshold.
                float dot = Mathf.Cos(Mathf.Deg2Rad * aSkillParam.SkillParamLink.area_param2 * 0.5f);
                for (int i = 0; i < len; i++)
                {
                    Vector3 toPos = tHitInfo[i].point - trPosStart;
                    toPos.y = 0;
                    toPos.Normalize();

                    if (Vector3.Dot(ed, toPos) > dot)
                    {
                        AcBattleObject targetObj = tHitInfo[i].collider.gameObject.GetComponent<AcBattleObject>();
                        if (targetObj != null && targetObj.Type == TARGET_TYPE.PLAYER)
                        {
                            retList.Add(targetObj);
                        }
                    }
                }
            }
                break;
            // Every hit that is a PLAYER battle object is returned. An object with several
            // colliders in range can appear more than once.
            case 20:
            case 30:
                for (int i = 0; i < len; i++)
                {
                    AcBattleObject targetObj = tHitInfo[i].collider.gameObject.GetComponent<AcBattleObject>();
                    if (targetObj != null && targetObj.Type == TARGET_TYPE.PLAYER)
                    {
                        retList.Add(targetObj);
                    }
                }
                break;
        }

        return retList;
    }

    public static string GetSkillEffectName(string aEffectName, AcMasterDataCardSkillRecord aSkillRecord, AcBattleHeroControl aHero)
    {
        // The name is returned unchanged when it is empty, the record or its file is missing, it
        // does not start with fx_skill_, or it is the shared base effect.
        if (string.IsNullOrEmpty(aEffectName))
        {
            return aEffectName;
        }

        if (aSkillRecord == null)
        {
            return aEffectName;
        }

        if (string.IsNullOrEmpty(aSkillRecord.file))
        {
            return aEffectName;
        }

        if (!aEffectName.StartsWith("fx_skill_"))
        {
            return aEffectName;
        }

        if (aEffectName == "fx_skill_base_oneself00_01")
        {
            return aEffectName;
        }

        // The suffix after the last underscore is kept. Example: fx_skill_hit_x_02 with file abc
        // becomes fx_skill_hit_abc_02.
        string[] effectNameSplit = aEffectName.Split('_');
        string effectSphere = (string)(StringBufferTemporary.Sbt.i + "_" + effectNameSplit[effectNameSplit.Length - 1]);

        if (aEffectName.StartsWith("fx_skill_hit_"))
        {
            return (string)(StringBufferTemporary.Sbt.i + "fx_skill_hit_" + aSkillRecord.file + effectSphere);
        }
        
        // Hero-specific effects keep the cmn prefix when present. Otherwise the hero's shortcut
        // name is added into the name.
        if (aSkillRecord.IsHeroFx())
        {
            if (aEffectName.StartsWith("fx_skill_cmn_"))
            {
                return (string)(StringBufferTemporary.Sbt.i + "fx_skill_cmn_" + aSkillRecord.file + effectSphere);
            }

            return (string)(StringBufferTemporary.Sbt.i + "fx_" + aHero.BattlePlayer.GetHeroShortcutName() + "_skill_" + aSkillRecord.file + effectSphere);
        }

        return (string)(StringBufferTemporary.Sbt.i + "fx_skill_" + aSkillRecord.file + effectSphere);
    }

    public static void CloseChat()
    {
        // Hides every chat trigger and closes the stamp window.
        AcBattleGuiChat.SetIsShowTriggerAll(false);
        AcBattleGuiChat.CloseStampWindow();
    }

    /// <summary>
    /// ボイスレコードを取得する
    /// </summary>
    public static AcMasterDataSoundVoiceRecord GetVoiceRecordRandom(AcBattlePlayer aBattlePlayer, int aGroupId)
    {
        // Null player or no voice group gives null. PlayTarget decides who hears the voice: 10
        // anyone, 20 only the owner, 30 only friends, 40 only non-friends, 50 the owner or
        // non-friends. Other values give null.
        if (aBattlePlayer == null)
        {
            return null;
        }

        AcMasterDataSoundVoiceList.AcVoiceGroup voiceGroup = AcMasterDataSoundVoice.GetVoiceGroup(aBattlePlayer.GetHeroId(), aGroupId);
        if (voiceGroup == null)
        {
            return null;
        }

        switch (voiceGroup.PlayTarget)
        {
            case 10:
                return voiceGroup.GetRecordRandom();
            case 20:
                return aBattlePlayer.IsOwner() ? voiceGroup.GetRecordRandom() : null;
            case 30:
                return aBattlePlayer.IsFriend() ? voiceGroup.GetRecordRandom() : null;
            case 40:
                return aBattlePlayer.IsFriend() ? null : voiceGroup.GetRecordRandom();
            case 50:
                if (aBattlePlayer.IsOwner())
                {
                    return voiceGroup.GetRecordRandom();
                }
                return aBattlePlayer.IsFriend() ? null : voiceGroup.GetRecordRandom();
        }

        return null;
    }

    public static void PlayVoice(AcBattleObject aObj, int aGroupId)
    {
        // Does nothing when no hero control is registered for the object's id. Otherwise that
        // control sends the voice group.
        AcBattleHeroControl control = AcBattleController.GetPlayerHero(aObj.Id);
        if (control == null)
        {
            return;
        }

        control.SendVoice(aGroupId);
    }
}
