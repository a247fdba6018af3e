/*
 * Turns battle buffs and debuffs on and off and decides which of them raise a popup. A state table
 * starts in Setup and moves to Running once AcBattleUtility.IsBattleRunning() returns true, and
 * Running walks every battle player's list each frame. Two specific skills are resolved by capsule
 * casts around the applying player, Land entries by the team owning the holder's lands, and Obj
 * entries by presence in a linked area with an exit grace timer. A second pass pops up newly
 * enabled entries. The static ExecSkill overloads add Land and Obj entries switched off, leaving
 * Running to activate them.
 */
using System;
using System.Collections.Generic;
using uTools;
using UnityEngine;

public class AcBattleBuffDebuffManager : Singleton<AcBattleBuffDebuffManager>
{
    /// <summary>
    /// Grace period in seconds that an Obj entry stays enabled after its holder leaves the linked
    /// area; it is loaded into OutsideDelay by the Running task.
    /// </summary>
    [SerializeField]
    private float m_areaOutDelay = 0.5f;

    /// <summary>
    /// States of the table task. Exception is passed as the unused state and Ignore as the target
    /// for events with no registered transition; Running has no outgoing transition registered
    /// here.
    /// </summary>
    private enum EMainState
    {
        Exception = 0,
        Empty,
        Setup,
        Running,
        Ignore,
    }

    /// <summary>
    /// Rematch moves Empty to Setup and EndSetup moves Setup to Running; no other state and event
    /// pair is registered.
    /// </summary>
    private enum EMainStateEvent
    {
        Rematch,
        EndSetup,
    }

    /// <summary>
    /// Layer index of "BattleObj", resolved in _initializeMember and shifted into a bit mask for
    /// each capsule cast.
    /// </summary>
    int LAYER_ID_BATTLE_OBJ = 0;
    /// <summary>
    /// Hit buffer of 100 entries shared by both capsule-cast branches; each cast overwrites it, so
    /// results are read before the next cast, and hits beyond 100 are not returned.
    /// </summary>
    RaycastHit[] raycastHitsCache;

    LcStateTableTask<EMainState, EMainStateEvent> m_mainStateTableTask;
    /// <summary>
    /// Scratch list refilled by _checkPreGetParam for each player with the lands that player's hero
    /// stands in, then read by the AreaShape 50 and 70 branches in the same iteration.
    /// </summary>
    List<AcStageLand> m_TempLandList = new List<AcStageLand>(8);
    

    /// <summary>
    /// Builds the state table: registers the two transitions and the Setup and Running per-frame
    /// tasks, then sets Setup as the initial state. Called once from Awake.
    /// </summary>
    void _initializeMember()
    {
        this.m_mainStateTableTask = new LcStateTableTask<EMainState, EMainStateEvent>(
            EMainState.Exception,   // 使うことはない状態
            EMainState.Ignore       // 遷移マップに記載がない場合は無視する
        );

        this.LAYER_ID_BATTLE_OBJ = LayerMask.NameToLayer("BattleObj");
        this.raycastHitsCache = new RaycastHit[100];

        // 遷移マップの構築
        this.m_mainStateTableTask.RegistStateTransition(EMainState.Empty, EMainStateEvent.Rematch, EMainState.Setup);
        this.m_mainStateTableTask.RegistStateTransition(EMainState.Setup, EMainStateEvent.EndSetup, EMainState.Running);

        // Setup checks each frame whether the battle is running and then moves to Running.
        this.m_mainStateTableTask.RegistStateTask(EMainState.Setup, null, null,
            (float aDt) =>
            {
                if (AcBattleUtility.IsBattleRunning())
                {
                    this.m_mainStateTableTask.TransitionState(EMainStateEvent.EndSetup);
                }
            },
            null
        );

        // Running task: the first pass over a player's list updates IsEnable and Param, and the
        // second pass decides popups.
        m_mainStateTableTask.RegistStateTask(EMainState.Running, null, null,
            (float aDt) =>
            {

                List<AcBattlePlayer> battlePlayerList = AcBattlePlayerManager.BattlePlayerList;
                for (int i = 0; i < battlePlayerList.Count; i++)
                {
                    AcBattlePlayer player = battlePlayerList[i];

                    EGroupId EffectEnterGroupId = EGroupId.None;
                    List<AcBattleObjectBuffDebuff> list = player.HeroLink.GetBuffDebuffList();
                    if (list.Count <= 0)
                        continue;

                    // EffectEnterGroupId is reset to None for each player above. The result is
                    // true only when the hero stands on at least one land and those lands agree on
                    // one owning team; on a disagreement EffectEnterGroupId stays None. The
                    // inverse group serves the AreaShape 60 and 70 checks.
                    bool enableEffectAreaEmptyCheck = _checkPreGetParam(player, m_TempLandList, ref EffectEnterGroupId);
                    EGroupId EffectEnterGroupIdInverse = AcBattleUtility.GetGroupIdInverse((EGroupId)player.GroupId);

                    for (int j = 0; j < list.Count; j++)
                    {
                        AcBattleObjectBuffDebuff buffDebuff = list[j];
                        // Player who applied the entry, looked up by UserId; it may be null, which
                        // the skill branches check before casting.
                        AcBattlePlayer buffDebuffPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(buffDebuff.UserId);
                        // アクティブ状態の変化を検知するために保存
                        bool saveIsEnable = buffDebuff.IsEnable;

                        // アリスのBuff処理
                        if (buffDebuff.ParamLink.SkillParamLink.id == AcGlobalConstant.SKILL_6060_ALICIA_CATCH_BL)
                        {
                            // Off unless the cast below finds a match this frame; the branch ends
                            // with continue, so the voice check at the bottom is never reached
                            // from here.
                            buffDebuff.IsEnable = false;
                            if (buffDebuffPlayer == null || buffDebuffPlayer.HeroLink == null)
                            {
                                continue;
                            }
                            int battleObjectLayer = 1 << LAYER_ID_BATTLE_OBJ;     // Layerは1,用はshiftだよ
                            // Start and end points are the same, so this sweeps a sphere of radius
                            // area_length_min upward over the owner's Height, against the
                            // BattleObj layer only.
                            int count = Physics.CapsuleCastNonAlloc(buffDebuffPlayer.HeroLink.trans.position, buffDebuffPlayer.HeroLink.trans.position, buffDebuff.ParamLink.SkillParamLink.area_length_min, Vector3.up, this.raycastHitsCache, buffDebuffPlayer.HeroLink.Height, battleObjectLayer);
                            for (int cnt = 0; cnt < count; cnt++)
                            {
                                RaycastHit hit = this.raycastHitsCache[cnt];

                                AcBattleHeroControl control = hit.collider.GetComponent<AcBattleHeroControl>();
                                // Enables on the first living hit whose hero id is 60; further
                                // hits are not checked.
                                if (control != null && control.BattlePlayer.GetHeroId() == 60 && control.Hero.Hp > 0)
                                {
                                    // アリスのIDかつ生存している
                                    player.HeroLink.SetBuffDebuffEnabled(buffDebuff, true);
                                    break;
                                }
                            }
                            continue;
                        }
                        // リドルのBuff処理
                        else if (buffDebuff.ParamLink.SkillParamLink.id == AcGlobalConstant.SKILL_6150_RIDDLE_CATCH_BL)
                        {
                            buffDebuff.IsEnable = false;
                            if (buffDebuffPlayer == null || buffDebuffPlayer.HeroLink == null)
                            {
                                // With no owner the entry stays off and its multiplier is reset to
                                // the neutral 1.
                                buffDebuff.Param = 1f;
                                continue;
                            }
                            int battleObjectLayer = 1 << LAYER_ID_BATTLE_OBJ;     // Layerは1,用はshiftだよ
                            int count = Physics.CapsuleCastNonAlloc(buffDebuffPlayer.HeroLink.trans.position, buffDebuffPlayer.HeroLink.trans.position, buffDebuff.ParamLink.SkillParamLink.area_length_min, Vector3.up, this.raycastHitsCache, buffDebuffPlayer.HeroLink.Height, battleObjectLayer);
                            // 範囲内の仲間カウント
                            int alive = 0;
                            // Counts living heroes in the sweep, skipping a hero whose real hero's
                            // action skill is SKILL_7030_SEX_BATTLE_BL while IsHeroActionAfter()
                            // is true; this loop has no team filter.
                            for (int cnt = 0; cnt < count; cnt++)
                            {
                                RaycastHit hit = this.raycastHitsCache[cnt];

                                AcBattleHeroControl control = hit.collider.GetComponent<AcBattleHeroControl>();
                                if (control != null && control.Hero.Hp > 0)
                                {
                                    if (!(control.BattlePlayer.BattleHeroReal.HeroActionParamGrowth.SkillParamLink.id == AcGlobalConstant.SKILL_7030_SEX_BATTLE_BL &&
                                        control.Hero.IsHeroActionAfter()))
                                    {
                                        // 生存している
                                        alive++;
                                    }
                                }
                            }

                            int capacity = 5;      // ローラを考慮しない場合の人数
                            // One counted hero is subtracted before clamping to 0..5. Example:
                            // alive 4 gives bonusCount 3; alive 0 or 1 gives 0, which turns the
                            // entry off; alive 9 is capped at 5.
                            int bonusCount = Mathf.Clamp(alive - 1, 0, capacity);               // 味方MOBの数-自分を除く
                            buffDebuff.IsEnable = bonusCount > 0;
                            if (buffDebuff.IsEnable)
                            {
                                float minRatio = buffDebuff.Param2;
                                float maxRatio = buffDebuff.Param3;
                                float nowRatio = bonusCount;      // 0～capacity
                                float maxRatio2 = capacity;
                                // Param4 picks the easing curve: 1 to 6 select the easeOut
                                // variants below, and any other value, including 0, gives linear.
                                int easingType = (int)buffDebuff.Param4;
                                EaseType easingTypeType;
                                switch (easingType)
                                {
                                    default:
                                        easingTypeType = EaseType.linear;
                                        break;
                                    case 1:
                                        easingTypeType = EaseType.easeOutQuad;
                                        break;
                                    case 2:
                                        easingTypeType = EaseType.easeOutCubic;
                                        break;
                                    case 3:
                                        easingTypeType = EaseType.easeOutQuart;
                                        break;
                                    case 4:
                                        easingTypeType = EaseType.easeOutQuint;
                                        break;
                                    case 5:
                                        easingTypeType = EaseType.easeOutExpo;
                                        break;
                                    case 6:
                                        easingTypeType = EaseType.easeOutCirc;
                                        break;
                                }
                                // Interpolates from Param2 to Param3 at t = bonusCount / 5.
                                // Example with linear easing, Param2 1.0, Param3 1.5 and
                                // bonusCount 3: t is 0.6 and Param becomes 1.3; bonusCount 5 gives
                                // 1.5.
                                float ratioResult = uTools.EaseManager.EasingFromType(minRatio, maxRatio, nowRatio / maxRatio2, easingTypeType);
                                buffDebuff.Param = ratioResult;         //バッファ効力を更新
                            }else
                            {
                                buffDebuff.Param = 1f;              //バッファが切れた
                            }
                            continue;
                        }
                        // リドルBuff処理 終わり

                        // Landと関係があるBuffDebuffはLoopの一番下へ移動
                        else if (buffDebuff.BuffArea != EBuffDebuffArea.Land &&
                            buffDebuff.BuffArea != EBuffDebuffArea.Obj)
                        {
                            // Entries that are neither Land nor Obj, such as Personal ones, are
                            // left as they are and also skip the voice check.
                            continue;
                        }
                        // Landと関係があるBuffDebuff
                        else if (buffDebuff.BuffArea == EBuffDebuffArea.Land)
                        {
                            // No land under the hero, or lands owned by different teams: every
                            // Land entry is off, and IsEmitPopup is cleared so it can pop up again
                            // when it next turns on.
                            if (!enableEffectAreaEmptyCheck)
                            {
                                buffDebuff.IsEnable = false;
                                buffDebuff.IsEmitPopup = false;
                            }
                            else if (buffDebuff.AreaShape == 40)
                            {
                                // 足場に影響が出るものは敵味方かの判定も入る
                                buffDebuff.IsEnable = (int)EffectEnterGroupId == player.GroupId;
                                if (!buffDebuff.IsEnable)
                                {
                                    // 敵味方エリアに入ったり出たりした場合、IsEnable=falseでもいったん表示されるのを防ぐ
                                    buffDebuff.IsEmitPopup = false;
                                }
                            }
                            else if (buffDebuff.AreaShape == 60)
                            {
                                // 足場に影響が出るものは敵味方かの判定も入る
                                buffDebuff.IsEnable = EffectEnterGroupId == EffectEnterGroupIdInverse;
                                if (!buffDebuff.IsEnable)
                                {
                                    // 敵味方エリアに入ったり出たりした場合、IsEnable=falseでもいったん表示されるのを防ぐ
                                    buffDebuff.IsEmitPopup = false;
                                }
                            }
                            else if (buffDebuff.AreaShape == 50)
                            {
                                // イロカ用
                                bool saveIsArea = buffDebuff.IsEnable;
                                buffDebuff.IsEnable = false;
                                if ((int) EffectEnterGroupId == player.GroupId &&
                                    buffDebuffPlayer != null && buffDebuffPlayer.HeroLink != null &&
                                    buffDebuffPlayer.HeroControlLink != null && 
                                    buffDebuffPlayer.HeroControlLink.IsAffectingPassiveSkill())
                                {
                                    // 自情報が有効かどうかの判定を入れる
                                    for (int h = 0; h < this.m_TempLandList.Count; h++)
                                    {
                                        AcStageLand land = m_TempLandList[h];
                                        if(land.IsIn(buffDebuffPlayer.HeroLink))
                                        {
                                            // 自分の場所にいるため有効 味方全員にかかる
                                            player.HeroLink.SetBuffDebuffEnabled(buffDebuff, true, !saveIsArea ? true : false);
                                            break;
                                        }
                                    }
                                }

                                if (!buffDebuff.IsEnable)
                                {
                                    // 敵味方エリアに入ったり出たりした場合、IsEnable=falseでもいったん表示されるのを防ぐ
                                    buffDebuff.IsEmitPopup = false;
                                }
                            }
                            else if (buffDebuff.AreaShape == 70)
                            {
                                // ミズハ用
                                bool saveIsArea = buffDebuff.IsEnable;
                                buffDebuff.IsEnable = false;
                                if (EffectEnterGroupId == EffectEnterGroupIdInverse &&
                                    buffDebuffPlayer != null && buffDebuffPlayer.HeroLink != null)
                                {
                                    // 自情報が有効かどうかの判定を入れる
                                    for (int h = 0; h < this.m_TempLandList.Count; h++)
                                    {
                                        AcStageLand land = m_TempLandList[h];
                                        if (land.IsIn(buffDebuffPlayer.HeroLink))
                                        {
                                            // 自分の場所にいるため有効 味方全員にかかる
                                            player.HeroLink.SetBuffDebuffEnabled(buffDebuff, true, !saveIsArea ? true : false);
                                            break;
                                        }
                                    }
                                }
                                if (!buffDebuff.IsEnable)
                                {
                                    // 敵味方エリアに入ったり出たりした場合、IsEnable=falseでもいったん表示されるのを防ぐ
                                    buffDebuff.IsEmitPopup = false;
                                }
                            }
                        }
                        // Objと関係があるBuffDebuff はLoopの下へ移動
                        else if (buffDebuff.BuffArea == EBuffDebuffArea.Obj &&
                            buffDebuff.LinkArea != null)
                        {
                            // 足場がアクティブでなければ確実に影響はなくなる
                            if (!buffDebuff.LinkArea.IsEnable)
                            {
                                buffDebuff.IsEnable = false;
                            }
                            else
                            {
                                // The third argument is true only if the entry was off at the
                                // start of the frame.
                                player.HeroLink.SetBuffDebuffEnabled(buffDebuff, player.HeroControlLink.IsInArea(buffDebuff.LinkArea), !saveIsEnable ? true : false);
                            }


                            // エリア外に出てからm_areaOutDelay秒間はIsEnableのまま フレームレートが悪いときに移動先のエリア内・外判定が遅れてしまうので、誤差を吸収するためのマージン
                            if (!buffDebuff.IsEnable && buffDebuff.ParamLink.SkillParamLink.id == AcGlobalConstant.SKILL_6140_NATALIA_ORDER_BL &&
                                buffDebuff.UserId == player.HeroControlLink.UserId && !player.HeroLink.IsDeading())
                            {
                                // For SKILL_6140_NATALIA_ORDER_BL, the entry this player applied
                                // to themselves stays on while the hero is not dying, whatever the
                                // area test said.
                                player.HeroLink.SetBuffDebuffEnabled(buffDebuff, true, !saveIsEnable ? true : false);
                            }

                            // 味方のControlがDeadに入ると、ナタリアのスキルのtrigger=trueで味方全員落とされる
                            if (!buffDebuff.IsEnable)
                            {
                                // Exit grace: on the first frame outside, OutsideDelay is loaded
                                // with m_areaOutDelay and the entry is re-enabled, so saveIsEnable
                                // stays true and each later frame subtracts the game delta.
                                // Example with 0.5 s at 60 fps: about 30 frames after leaving, the
                                // entry turns off and its popup flag clears. The next exit loads
                                // the timer again because OutsideDelay is then 0 or below.
                                if (saveIsEnable) // エリア外に出た瞬間
                                {
                                    // StandHero上にある場合は足場の処理で適切にエリア半径内は処理される
                                    // エリア外に出たとき
                                    if (buffDebuff.OutsideDelay <= 0)
                                    {
                                        buffDebuff.OutsideDelay = m_areaOutDelay;
                                        // Timer動かして
                                        player.HeroLink.SetBuffDebuffEnabled(buffDebuff, true, !saveIsEnable ? true : false); // エリア外に出たタイミングを検知させる
                                    }
                                    else
                                    {
                                        buffDebuff.OutsideDelay -= AcGameTimer.Game.deltaTime;
                                        if (buffDebuff.OutsideDelay <= 0)
                                        {
                                            buffDebuff.IsEnable = false;
                                            buffDebuff.IsEmitPopup = false;
                                        }
                                        else
                                        {
                                            // Inside this block saveIsEnable is true, so the last
                                            // argument of these calls is false.
                                            player.HeroLink.SetBuffDebuffEnabled(buffDebuff, true, !saveIsEnable ? true : false); // Layerの状態がキープされて、なかなかisEnable=falseにならないのを防止
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Being enabled clears any pending countdown, so re-entering
                                // during the grace period cancels it.
                                buffDebuff.OutsideDelay = 0;
                            }
                        }

                        // The voice plays only on the frame an entry turns on.
                        if (saveIsEnable != buffDebuff.IsEnable && buffDebuff.IsEnable)
                        {
                            player.HeroLink.PlayBuffDebuffVoice(buffDebuff);
                        }
                    }

                    // Net direction per potency type across the whole list, starting from 1.0; the
                    // second pass uses it to pop up only entries that agree with the overall
                    // effect.
                    EBuffOrDebuff attack = AcBattleUtility.GetBuffOrDebuff(AcBattleUtility.CalcBuffDebuffParam(1.0f, list, EBuffDebuffPotencyType.Attack));
                    EBuffOrDebuff defence = AcBattleUtility.GetBuffOrDebuff(AcBattleUtility.CalcBuffDebuffParam(1.0f, list, EBuffDebuffPotencyType.Defence));
                    EBuffOrDebuff speed = AcBattleUtility.GetBuffOrDebuff(AcBattleUtility.CalcBuffDebuffParam(1.0f, list, EBuffDebuffPotencyType.Speed));
                    EBuffOrDebuff life = AcBattleUtility.GetBuffOrDebuff(AcBattleUtility.CalcBuffDebuffParam(1.0f, list, EBuffDebuffPotencyType.Life));

                    for (int j = 0; j < list.Count; j++)
                    {
                        AcBattleObjectBuffDebuff buffDebuff = list[j];

                        if (!buffDebuff.IsEnable)
                        {
                            continue;
                        }

                        // 既に表示の状態にあるバフデバフ
                        if (buffDebuff.IsEmitPopup)
                        {
                            continue;
                        }

                        // For Attack, Defence, Life and Speed, an entry whose direction disagrees
                        // with the net result is skipped without setting IsEmitPopup, so it is
                        // checked again each frame. Combined flag values such as Attack | Defence
                        // fall to default.
                        switch(buffDebuff.PotencyType)
                        {
                            case EBuffDebuffPotencyType.Attack:
                                if (buffDebuff.BuffOrDebuff != attack)  { continue; }
                                break;
                            case EBuffDebuffPotencyType.Defence:
                                if (buffDebuff.BuffOrDebuff != defence) { continue; }
                                break;
                            case EBuffDebuffPotencyType.Life:
                                if (buffDebuff.BuffOrDebuff != life)    { continue; }
                                break;
                            case EBuffDebuffPotencyType.Speed:
                                if (buffDebuff.BuffOrDebuff != speed)   { continue; }
                                break;
                            default:
                                // ポテンシャルタイプに合致するものがなければ通常の表示になる
                                break;
                        }

                        //根性以外の表示条件はデバフプレイヤー自身が表示されていること
                        if (_isShowPopup(buffDebuff, player)
                            && !_isDuplicate(buffDebuff, j, ref list)
                            && !_isIgnorebleBuffDebuff(buffDebuff))
                        {
                            // Emitted only when the owner-side check passes, no stronger or
                            // already shown entry of the same kind exists, and the skill is not on
                            // the ignore list. IsEmitPopup is set afterwards even if nothing was
                            // emitted, so a suppressed entry is not tried again until it turns
                            // off.
                            AcBattleGuiBuffDebuffPopupManager.Emit(player.Id, player.HeroLink.trans, buffDebuff.AffectType);
                        }

                        // SE,ポップアップ共
                        buffDebuff.IsEmitPopup = true;
                    }
                }
            },
            null
        );

        // Running begins only after the Setup task has seen the battle start.
        this.m_mainStateTableTask.SetInitialState(EMainState.Setup);
    }

    /// <summary>
    /// スキル演出出さんでええやろ枠
    /// </summary>
    /// <param name="buffDebuff"></param>
    /// <returns></returns>
    bool _isIgnorebleBuffDebuff(AcBattleObjectBuffDebuff buffDebuff)
    {
        // Returns true only for SKILL_5030_ISUZULE_FLOOR_BL; a null ParamLink gives false.
        if (buffDebuff.ParamLink != null)
        {
            switch (buffDebuff.ParamLink.SkillParamLink.id)
            {
                // イズレルフロア
                case AcGlobalConstant.SKILL_5030_ISUZULE_FLOOR_BL:

                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds the state table as the singleton wakes, before the first Update.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _initializeMember();
    }

    void Update()
    {
        // Advances the state table by the game timer's delta.
        this.m_mainStateTableTask.Update(AcGameTimer.Game.deltaTime);
    }

    /// <summary>
    /// Each ExecSkill returns false when no valid manager instance exists; otherwise it delegates
    /// and returns true, even if no entry ends up added.
    /// </summary>
    public static bool ExecSkill(AcBattleHeroControl aHeroControl, int aSlotNo)
    {
        if (!Singleton<AcBattleBuffDebuffManager>.IsValid) return false;
        Singleton<AcBattleBuffDebuffManager>.Instance._execSkill(aHeroControl, aSlotNo);
        return true;
    }
    /// <summary>
    /// The packet's subId is used as the card slot number.
    /// </summary>
    public static bool ExecSkill(AcBattleHeroControl aHeroControl, message.MltAction aPacket)
    {
        if (!Singleton<AcBattleBuffDebuffManager>.IsValid) return false;
        Singleton<AcBattleBuffDebuffManager>.Instance._execSkill(aHeroControl, aPacket.subId);
        return true;
    }
    public static bool ExecSkill(AcBattleHeroControl aHeroControl, AcMasterDataCardSkillRecord aSkillRecord, AcSkillParamGrowth aSkillParamGrowth)
    {
        if (!Singleton<AcBattleBuffDebuffManager>.IsValid) return false;
        Singleton<AcBattleBuffDebuffManager>.Instance._execSkill(aHeroControl, aSkillRecord, aSkillParamGrowth);
        return true;
    }
    /// <summary>
    /// The skill record passed on is aSkillParamGrowth.SkillParamLink.
    /// </summary>
    public static bool ExecSkill(AcBattleHeroControl aHeroControl, AcSkillParamGrowth aSkillParamGrowth, int aTargetGroup, AcBattleBuffDebuffArea aArea, ref AttackParam aAtkParam, bool aIgnoreSelf = false)
    {
        if (!Singleton<AcBattleBuffDebuffManager>.IsValid) return false;
        Singleton<AcBattleBuffDebuffManager>.Instance._execSkill(aHeroControl, aSkillParamGrowth.SkillParamLink, aSkillParamGrowth, aTargetGroup, aArea, ref aAtkParam, aIgnoreSelf);
        return true;
    }

    /// <summary>
    /// Looks up the card in slot aSlotNo of the hero's deck and forwards its skill record and
    /// growth; a null hero or an empty slot does nothing.
    /// </summary>
    void _execSkill(AcBattleHeroControl aHeroControl, int aSlotNo)
    {
        if(aHeroControl == null)
        {
            return;
        }

        int index = (int)aSlotNo;
        AcCardReal cardReal = aHeroControl.BattlePlayer.CardDeckLink.GetCardReal(index);

        if(cardReal == null)
        {
            return;
        }

        _execSkill(aHeroControl, cardReal.MdCardSkillRecordLink, cardReal.SkillParamGrowth);
    }

    /// <summary>
    /// Adds Land entries only for area shapes 40, 50, 60 and 70, the shapes the Running task
    /// resolves; any other shape or invalid input does nothing.
    /// </summary>
    void _execSkill(AcBattleHeroControl aHeroControl, AcMasterDataCardSkillRecord aSkillRecord, AcSkillParamGrowth aSkillParamGrowth)
    {
        if(aHeroControl == null)
        {
            return;
        }

        if(aSkillParamGrowth == null || !aSkillParamGrowth.IsValid())
        {
            return;
        }

        // 対象外
        if (aSkillRecord == null)
            return;

        if (aSkillRecord.area_shape != 40 &&
            aSkillRecord.area_shape != 60 &&
            aSkillRecord.area_shape != 50 &&
            aSkillRecord.area_shape != 70)
        {
            return;
        }

        // sampleのときは自チームじゃなくて相手チームに入る
        bool isSampleBl = aSkillRecord.target == 20 || aSkillRecord.target == 50;
        EGroupId groupId = (EGroupId)aHeroControl.BattlePlayer.GroupId;
        if (isSampleBl)
        {
            groupId = (groupId == EGroupId.Blue) ? EGroupId.Red : EGroupId.Blue;
        }

        List<AcBattlePlayer> playerList = AcBattlePlayerManager.GetTeamMemberList(groupId, false);

        if (LcUtility.IsNullOrEmptyList(playerList)) return;

        // For each of up to three effect indices p, every team member gets one entry; a null
        // result stops that index for the remaining members, but the next p is still tried.
        // Entries start off so the Running task decides activation.
        for (int p = 0; p < 3; ++p)
        {
            for (int i = 0; i < playerList.Count; ++i)
            {
                AcBattleObjectBuffDebuff areaBuffDebuff = AcBattleUtility.CreateBattleObjectBuffDebuffFromSkill(AcGlobalConstant.BUFFDEBUFF_ID_ZERO, aSkillParamGrowth, p, aHeroControl.UserId, EBuffDebuffArea.Land, aSkillRecord.area_shape, null, playerList[i].BattleHeroReal);
                if (areaBuffDebuff == null)
                {
                    break;
                }

                areaBuffDebuff.IsEnable = false;
                playerList[i].HeroLink.AddBuffDebuff(areaBuffDebuff);
            }
        }
    }

    /// <summary>
    /// Adds Obj entries linked to aArea on team aTargetGroup, only for effect slots 1 to 3 that
    /// IsMountTypeBuffDebuff accepts; with ignoreSelf the caster's own player is skipped. Each
    /// entry carries aAtkParam and starts off.
    /// </summary>
    void _execSkill(AcBattleHeroControl aHeroControl, AcMasterDataCardSkillRecord aSkillRecord, AcSkillParamGrowth aSkillParamGrowth, int aTargetGroup, AcBattleBuffDebuffArea aArea, ref AttackParam aAtkParam, bool ignoreSelf)
    {
        List<AcBattlePlayer> playerList = AcBattlePlayerManager.GetTeamMemberList((EGroupId)aTargetGroup, false);

        // sampleは敵に付与
        if (LcUtility.IsNullOrEmptyList(playerList)) return;

        for (int p = 0; p < 3; ++p)
        {
            int skillTypeId = aSkillRecord.GetSkillType(p + 1);
            if (!AcBattleUtility.IsMountTypeBuffDebuff(skillTypeId)) continue;

            for (int i = 0; i < playerList.Count; ++i)
            {
                if(ignoreSelf && playerList[i].HeroControlLink.UserId == aHeroControl.UserId)
                {
                    continue;
                }

                AcBattleObjectBuffDebuff buffDebuff = AcBattleUtility.CreateBattleObjectBuffDebuffFromSkill(AcGlobalConstant.BUFFDEBUFF_ID_ZERO, aSkillParamGrowth, p, aHeroControl.UserId, EBuffDebuffArea.Obj , aSkillRecord.area_shape, aArea, playerList[i].BattleHeroReal);
                if (buffDebuff == null)
                {
                    break;
                }

                buffDebuff.IsEnable = false;
                buffDebuff.additionalAttackParam = aAtkParam;
                playerList[i].HeroLink.AddBuffDebuff(buffDebuff);
            }
        }
    }

    /// <param name="aBattlePlayer"></param>
    /// <param name="aLandList">エフェクトの有効判定はenableなんだけどデバフ中に敵味方未確定チームの足場にいたくない時どのチームにいるか欲しすぎた時ねん</param>
    /// <returns>敵味方未確定チーム扱い</returns>
    bool _checkPreGetParam(AcBattlePlayer aBattlePlayer, List<AcStageLand> aLandList, ref EGroupId aEnteredGroupId)
    {
        // Returns false for a null player, no entered land, or lands owned by different teams;
        // aEnteredGroupId is written only when the lands agree.
        if (aBattlePlayer == null)
        {
            return false;
        }
        // エフェクトがかかっている人が、どの足場にいるかチェックする
        AcBattleController.GetEnteredBattleObjectArea(aBattlePlayer.HeroLink, aLandList);
        if (LcUtility.IsNullOrEmptyList(aLandList))
        {
            return false;
        }
        // 敵味方と未確定チームどちらかに支配しているか
        if (_checkEnteredAreaFriendEnemy(aLandList, ref aEnteredGroupId))
        {
            return false;
        }

        return true;
    }
    /// <param name="aEnteredStageLandList"></param>
    /// <returns></returns>
    bool _checkEnteredAreaFriendEnemy(List<AcStageLand> aEnteredStageLandList, ref EGroupId aEnteredGroupId)
    {
        // The first owned land sets the team, later unowned lands are skipped, and any land of
        // another team returns true. Examples: None, Blue, None gives Blue and false; Blue, Red
        // gives true with aEnteredGroupId untouched; all None gives None and false.
        EGroupId enterGroupId = EGroupId.None;
        for (int i = 0; i < aEnteredStageLandList.Count; ++i)
        {
            if (enterGroupId == EGroupId.None)
            {
                enterGroupId = (EGroupId)aEnteredStageLandList[i].GroupId;
            }
            else
            {
                // 何らかの支配状態にない場合
                if (aEnteredStageLandList[i].GroupId == (int)EGroupId.None)
                {
                    continue;
                }
                // 全ての足場が同じチームのかのどうか
                if (aEnteredStageLandList[i].GroupId != (int)enterGroupId)
                {
                    // 味方か未確定か敵か
                    return true;
                }
            }
        }

        aEnteredGroupId = enterGroupId;
        return false;
    }

    /// <summary>
    /// True when the affected player's IsOwner() is true, or when the entry was applied by the user
    /// that GetBattlePlayerOwnerUserId returns.
    /// </summary>
    bool _isShowPopup(AcBattleObjectBuffDebuff aBuffDebuff, AcBattlePlayer aBtlPlayer)
    {
        if (aBtlPlayer.IsOwner())
        {
            return true;
        }

        return aBuffDebuff.UserId == AcBattlePlayerManager.GetBattlePlayerOwnerUserId();
    }

    /// <summary>
    /// すでに表示されているバフデバフかどうかの判定
    /// </summary>
    /// <param name="aBuffDebuff"></param>
    /// <param name="aIdxSelf"></param>
    /// <param name="aList"></param>
    /// <returns></returns>
    bool _isDuplicate(AcBattleObjectBuffDebuff aBuffDebuff, int aIdxSelf, ref List<AcBattleObjectBuffDebuff> aList)
    {
        // Category 0 is never treated as a duplicate.
        if (aBuffDebuff.Category == 0)
        {
            return false;
        }

        // Compares with other enabled entries of the same category, potency type and direction: a
        // stronger Param suppresses this entry, a weaker one is passed over, and an equal one
        // suppresses it only if already shown. Example: Params 1.2 and 1.5 show only 1.5; two
        // entries of 1.2 show the lower index, which is marked IsEmitPopup before the other is
        // checked.
        for(int i = 0; i < aList.Count; ++i)
        {
            if (i == aIdxSelf) continue;

            AcBattleObjectBuffDebuff compare = aList[i];

            if (aBuffDebuff.Category != compare.Category) continue;
            if (aBuffDebuff.PotencyType != compare.PotencyType) continue;
            if (aBuffDebuff.BuffOrDebuff != compare.BuffOrDebuff) continue;
            if (!compare.IsEnable) continue;

            // 自身より大きい効力があること、効力が同じで、表示されている場合は自身は表示対象外とする
            if (aBuffDebuff.Param > compare.Param)
            {
                continue;
            }
            else if (aBuffDebuff.Param < compare.Param)
            {
                return true;
            }
            else if (compare.IsEmitPopup)
            {
                return true;
            }
        }

        return false;
    }
}
