/*
 * On release, the local client picks one enemy hero in range and sends its choice to the other
 * clients, so every side runs the same ExecuteHeroAction. The nearest hero with a clear line is
 * preferred, and a background hit is kept as the stage position. Execution uses the hero's
 * coroutines to schedule two delayed attacks: damage on the target, then a momentum attack on the
 * own hero, aimed from the target back toward the start. Both parameter buffers are filled once,
 * on first use, from skill parameter entries 1 and 2. Charging and release work as in the plain
 * end attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using battle;
/// <summary>
/// アクション時にヒーローを一回後ろに下げてから突進して攻撃するが、
/// 下げた先で攻撃を突進先に当たった瞬間相手の真後ろにくっつく
/// </summary>
public class AcHeroActionEndAttackInversePull : AcHeroAction
{

    /// <summary>
    /// Receives CalcSkillPower's extra output and is never read.
    /// </summary>
    List<float> dummy = new List<float>();
    List<float> m_AttackParamBuffer = new List<float>();
    List<float> m_PullParamBuffer = new List<float>();

    float m_CurrentChargeTime;
    bool m_IsCharged;
    float m_ChargeTime;
    float m_AttackDelayTime;
    float m_PullDelayTime;
    int LAYER_MASK_BG;
    AcSkillParamGrowth m_SkillParamGrowth;

    public AcHeroActionEndAttackInversePull(float chargeTime, float attackDelayTime, float pullDelayTime, AcSkillParamGrowth skillParamGrowth)
    {
        m_ChargeTime = chargeTime;
        m_AttackDelayTime = attackDelayTime;
        m_PullDelayTime = pullDelayTime;
        m_SkillParamGrowth = skillParamGrowth;
    }

    public override bool IsChargeComplete
    {
        get { return IsStarted && m_CurrentChargeTime >= m_ChargeTime; }
    }

    protected override void Initialize()
    {
        base.Initialize();

        CreateChargeFx();
        SetAllChargeEffectEnabled(false);

        // Both raycasts use this mask, so the Default and StageCollider layers block line of
        // sight.
        LAYER_MASK_BG = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("StageCollider");

    }

    protected override void StartInternal()
    {
        SetAllChargeEffectEnabled(true);
        m_CurrentChargeTime = 0f;
        m_IsCharged = false;
    }


    protected override void CancelInternal()
    {
        SetAllChargeEffectEnabled(false);
        HideActionRange();
    }

    /// <summary>
    /// 力をためている状態終了
    /// </summary>
    protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
    {
        SetAllChargeEffectEnabled(false);
        HideActionRange();
        if (totalElapsedTime >= m_ChargeTime)
        {
            //後は予約式
            //アクション終了時に攻撃
            SetHeroDirection(toPosition);
            heroControl.Hero.HeroActionAfter();

            if (AcBattleController.IsManualPlayer(heroControl))
            {
                //成功したので成功数を増加
                AcBattleController.AddHeroActionCount();
                heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
            }

        } 
    }

    protected override void UpdateInternal(float elapsedTime)
    {
        m_CurrentChargeTime += elapsedTime;
        if (m_CurrentChargeTime >= m_ChargeTime && !m_IsCharged)
        {
            m_IsCharged = true;
            //範囲表示
            ShowActionRange();
        }
    }

    protected override void SendSkillInternal(float attackRate, int attribute)
    {
        // Only the local player selects a target; remote copies get the same target id and type
        // through SendSkillForSync.
        if (heroControl.IsLocalPlayer)
        {
            AcBattleObject target = null;
            Vector3 heroPosition = heroControl.transform.position;
            Vector3? stageHitPosition = null;
            TargetType targetType = TargetType.None;
            float minSqrMagnitude = float.MaxValue;
            var affectedBattleObjects = GetAffectObjects();

            //攻撃範囲にいるオブジェクトから
            //そのオブジェクトにレイキャストをして
            //ヒットしたひオブジェクトに近い方を取る
            //ステージにヒットしたか、ボスにヒットしたかを判定する
            for (int i = 0; i < affectedBattleObjects.Count; ++i)
            {
                // Objects in range that are not heroes are skipped.
                AcBattleHero targetHero = affectedBattleObjects[i] as AcBattleHero;
                if (targetHero == null)
                {
                    continue;
                }

                Vector3 targetHeroPosition = targetHero.trans.position;
                Vector3 fromToTarget = targetHeroPosition - heroPosition;
                float sqrMagnitude = fromToTarget.sqrMagnitude;
                // A candidate is raycast only if it is at least as close as the best clear hero so
                // far; with equal distances the later one wins.
                if (sqrMagnitude <= minSqrMagnitude)
                {
                    Vector3 start = heroControl.Hero.trans.position + Vector3.up * (heroControl.Hero.Height * 0.5f);
                    Vector3 targetPosition = targetHero.trans.position + Vector3.up * (targetHero.Height * 0.5f);
                    Vector3 direction = (targetPosition - start);
                    Ray ray = new Ray(start, direction.normalized);
                    RaycastHit hit;
                    // The ray runs from own mid-height to the target's mid-height, and any
                    // background hit means the line is blocked.
                    if (Physics.Raycast(ray, out hit, direction.magnitude, LAYER_MASK_BG))
                    {
                        //背景を貫いた場合
                        stageHitPosition = hit.point - Vector3.up * (targetHero.Height * 0.5f); ;
                        // A blocked candidate never downgrades a Hero result, but a later clear
                        // hero replaces Stage, so Hero wins whenever any clear hero exists.
                        if (targetType == TargetType.None)
                        {
                            targetType = TargetType.Stage;
                        }
                    }
                    else
                    {
                        // The bound shrinks only for clear heroes, so blocked ones never keep a
                        // farther clear hero from being chosen.
                        minSqrMagnitude = sqrMagnitude;
                        target = targetHero;
                        targetType = TargetType.Hero;
                    }
                }
            }
            // -1 when no clear hero was found; the id is later passed to a lookup by user id.
            int targetId = (target == null ? -1 : target.Id);

            //もし一つでも範囲内にターゲットがいなかったら
            if (targetType == TargetType.None)
            {
                Vector3 start = heroControl.Hero.trans.position + Vector3.up * (heroControl.Hero.Height * 0.5f);
                // This is a direction, not a point: the ray goes along the hero's forward for
                // AreaRange.
                Vector3 targetPosition = heroControl.transform.TransformDirection(Vector3.forward);
                Ray ray = new Ray(start, targetPosition);
                RaycastHit hit;

                //前方にヒットするものがあるかを判定する
                if(Physics.Raycast(ray, out hit, m_SkillParamGrowth.AreaRange, LAYER_MASK_BG))
                {
                    stageHitPosition = hit.point - Vector3.up * (heroControl.Hero.Height * 0.5f);
                    targetType = TargetType.Stage;

                }

            }


            // Without any stage hit, Vector3.zero is used and sent.
            Vector3 toPosition = (stageHitPosition == null ? Vector3.zero : stageHitPosition.Value);
            ExecuteHeroAction(toPosition, attackRate, attribute, targetId, targetType);
            // The first position argument is Vector3.zero; the receiver uses only the destination,
            // rate, attribute, target id and type.
            AcNetworkController.SendActionSendSkillSync(heroControl.UserId, ActionTypeNumber, Vector3.zero, toPosition, attackRate, attribute, targetId, (int)targetType);
        }


    }

    public override void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
    {
        // Remote clients run the same execution from the received values, ignoring the position
        // argument.
        ExecuteHeroAction(to, attackRate, attribute, targetId, (TargetType)targetType);
    }

    void ExecuteHeroAction(Vector3 to, float attackRate, int attribute, int targetId, TargetType targetType)
    {
        ExecuteHeroAction_Setup();
        //ターゲットを取得
        AcBattlePlayer targetBattlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(targetId);
        AcBattleHero target = (targetBattlePlayer == null ? null : targetBattlePlayer.HeroLink);
        //ターゲットの座標に少し足して終着点を確定する
        if (targetType == TargetType.Stage)
        {
            // Raises a stage point back by half the hero's height; with height 2 this adds 1 to y.
            to += (Vector3.up * (heroControl.Hero.Height / 2));
        }

        // Both attacks are scheduled only when the id resolves to a player with a hero; a Stage or
        // None result schedules nothing here.
        if (target != null)
        {
            // Positions are captured now, so the delayed callbacks use where both heroes stood at
            // execution, not where they are when they fire.
            Vector3 fromPos = heroControl.transform.position;
            Vector3 toPos = target.trans.position;

            //引き戻し
            heroControl.StartCoroutine(ExecuteHeroAction_WaitForSecond(m_AttackDelayTime, () =>
            {
                AttackParam ap = new AttackParam();
                ap.attr = (ATK_ATTR)((int)attribute | (int)ATK_ATTR.DAMAGE | (int)ATK_ATTR.FIXED);
                ap.power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref dummy, attribute);
                ap.owner = ap.sender = heroControl.Hero;
                ap.param = m_AttackParamBuffer;
                // The origin is the target mirrored past itself: from (0,0,0) to (4,0,0) gives
                // (8,0,0), so the hit comes from the far side toward the attacker.
                ap.from_pos = toPos + (toPos - fromPos);
                ap.to_pos = toPos;
                ap.hit_pos = GetHitPosition(target); ;
                AcBattleController.NotifyAttack(heroControl, target, ref ap);
            }));

            heroControl.StartCoroutine(ExecuteHeroAction_WaitForSecond(m_PullDelayTime, () =>
            {
                AttackParam ap = new AttackParam();
                // No DAMAGE flag is set, so this attack only adds momentum.
                ap.attr = (ATK_ATTR)((int)attribute | (int)ATK_ATTR.INCREASE_MOMENTUM);
                ap.owner = heroControl.Hero;
                // The target is the sender and the own hero the receiver, from the target's
                // position to the starting position.
                ap.sender = target;
                ap.param = m_PullParamBuffer;
                ap.from_pos = toPos;
                ap.to_pos = fromPos;
                AcBattleController.NotifyAttack(heroControl, heroControl.Hero, ref ap);
            }));
        }

    }

    void ExecuteHeroAction_Setup()
    {
        int variation = heroControl.Hero.HeroAnimation.HeroVariation;
        // Each buffer is filled only while empty, so the first execution fixes its contents for
        // the life of this action.
        if (m_AttackParamBuffer.Count == 0)
        {
            AcSkillParamGrowth growth = heroControl.HeroReal.HeroActionParamGrowth;
            AcSkillParamGrowth.Parameter param = new AcSkillParamGrowth.Parameter();
            // Entry 1 feeds the attack and entry 2 the pull.
            growth.GetSkillParam(1, ref param);
            m_AttackParamBuffer.Add(param.skillType);
            m_AttackParamBuffer.Add(param.param1);
            m_AttackParamBuffer.Add(param.param2);
            m_AttackParamBuffer.Add(param.param3);
            m_AttackParamBuffer.Add(param.param4);
            m_AttackParamBuffer.Add(growth.SkillParamLink.id);
        }
        if (m_PullParamBuffer.Count == 0)
        {
            AcSkillParamGrowth growth = heroControl.HeroReal.HeroActionParamGrowth;
            AcSkillParamGrowth.Parameter param = new AcSkillParamGrowth.Parameter();
            growth.GetSkillParam(2, ref param);
            m_PullParamBuffer.Add(param.skillType);
            m_PullParamBuffer.Add(param.param1);
            m_PullParamBuffer.Add(param.param2);
            m_PullParamBuffer.Add(param.param3);
            m_PullParamBuffer.Add(param.param4);
            m_PullParamBuffer.Add(growth.SkillParamLink.id);
        }
    }

    /// <summary>
    /// 一定時間後に処理を実行する。
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    IEnumerator ExecuteHeroAction_WaitForSecond(float delay, System.Action callback)
    {
        float elapsedTime = 0f;
        // Counts the hero's deltaTime, not real time. With delay 0 the loop is skipped and the
        // callback runs inside StartCoroutine.
        while (elapsedTime < delay)
        {
            // Adding before yielding means the callback runs one resume after the total reaches
            // delay: steps of 0.05 with delay 0.1 fire on the third resume.
            elapsedTime += heroControl.Hero.deltaTime;
            yield return null;
        }
        callback();
    }

    /// <summary>
    /// None means nothing was found, Hero a clear hero target and Stage a background hit; it is
    /// sent over the network as an int.
    /// </summary>
    enum TargetType
    {
        None,
        Hero,
        Stage
    }


}
