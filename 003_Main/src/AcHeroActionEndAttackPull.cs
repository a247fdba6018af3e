/*
 * Implements a charge-and-release hero action. Once charged and sent, it picks the nearest hero
 * with a clear line of sight and launches two effects toward it. After two separate delays it
 * first hits that hero with a skill-powered attack, then sends a second attack carrying the pull
 * parameters. The base AcHeroAction drives the lifecycle: Initialize once, then StartInternal,
 * UpdateInternal each frame, and finally CancelInternal or EndInternal. SendSkillInternal chooses
 * the target only for the local player, executes it locally and broadcasts it; remote copies
 * replay it through SendSkillForSync, so every client runs ExecuteHeroAction with the same target
 * id, position and target type.
 */
using System.Collections;
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcHeroActionEndAttackPull : AcHeroAction
{
    /// <summary>
    /// Charge time accumulated since StartInternal; both IsChargeComplete and UpdateInternal
    /// compare it against m_ChargeTime.
    /// </summary>
    private float m_CurrentChargeTime;
    /// <summary>
    /// Latch so that ShowActionRange fires only on the first frame the charge completes, not on
    /// every later frame; StartInternal resets it.
    /// </summary>
    private bool m_IsCharged;

    private float m_ChargeTime;
    private float m_AttackDelayTime;
    private float m_PullDelayTime;
    /// <summary>
    /// Bitmask of the "Default" and "StageCollider" layers, built in Initialize; both wall raycasts
    /// in SendSkillInternal use it, so only these layers block targeting.
    /// </summary>
    private int LAYER_MASK_BG;
    /// <summary>
    /// Supplies AreaRange, the maximum distance of the forward wall probe used when no hero target
    /// is found.
    /// </summary>
    private AcSkillParamGrowth m_SkillParamGrowth;
    /// <summary>
    /// Resolved on the first ExecuteHeroAction_Setup call, together with the two effect names, all
    /// derived from the hero's animation; null means not yet resolved.
    /// </summary>
    private Transform m_EffectParent;
    private string m_EffectName0;
    private string m_EffectName1;
    /// <summary>
    /// Local offsets at which the two effects spawn under m_EffectParent; both hold the same value.
    /// </summary>
    private Vector3 m_EffectOffset0 = new Vector3(0.432f, 1.05f, 1.35f);
    private Vector3 m_EffectOffset1 = new Vector3(0.432f, 1.05f, 1.35f);
    /// <summary>
    /// Scratch list passed by ref to CalcSkillPower for the marking attack.
    /// </summary>
    private List<float> dummy = new List<float>();
    /// <summary>
    /// Filled once in ExecuteHeroAction_Setup with six values from skill parameter slot 1 (skill
    /// type, param1 to param4, skill record id) and reused by every marking attack.
    /// </summary>
    private List<float> m_AttackParamBuffer = new List<float>();
    /// <summary>
    /// Same six-value layout as m_AttackParamBuffer, but read from skill parameter slot 2 and sent
    /// with the delayed pull attack.
    /// </summary>
    private List<float> m_PullParamBuffer = new List<float>();

    public AcHeroActionEndAttackPull(float chargeTime, float attackDelayTime, float pullDelayTime, AcSkillParamGrowth skillParamGrowth)
    {
        m_ChargeTime = chargeTime;
        m_AttackDelayTime = attackDelayTime;
        m_PullDelayTime = pullDelayTime;
        m_SkillParamGrowth = skillParamGrowth;
    }

    /// <summary>
    /// True only while the action is started and the accumulated charge has reached m_ChargeTime;
    /// with m_ChargeTime 1.5, updates of 0.8 and 0.7 make it true.
    /// </summary>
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
        // The charge effect is created up front and hidden at once; StartInternal shows it, and
        // Cancel or End hide it again.
        CreateChargeFx();
        SetAllChargeEffectEnabled(false);
        LAYER_MASK_BG = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("StageCollider"));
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
        HideActionRange(false);
    }

    protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
    {
        SetAllChargeEffectEnabled(false);
        HideActionRange(false);

        // An early release only clears the visuals; facing, the action-after handling and the
        // action counters apply only to a full charge.
        if (totalElapsedTime >= m_ChargeTime)
        {
            SetHeroDirection(toPosition);
            heroControl.Hero.HeroActionAfter();

            // Action counts are recorded only for a manually controlled player, in both the battle
            // controller total and that player's score.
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
        if (m_CurrentChargeTime >= m_ChargeTime && !m_IsCharged)
        {
            m_IsCharged = true;
            ShowActionRange();
        }
    }

    protected override void SendSkillInternal(float attackRate, int attribute)
    {
        // Only the local owner chooses the target; other clients receive the choice through
        // SendSkillForSync instead of recomputing it.
        if (!heroControl.IsLocalPlayer)
        {
            return;
        }

        AcBattleObject targetObject = null;
        Vector3 fromPosition = heroControl.transform.position;
        Vector3? toPosition = null;
        TargetType targetType = TargetType.None;
        // Squared distance of the best unblocked hero so far; starting at float.MaxValue lets the
        // first visible hero always qualify.
        float minSqrDistance = float.MaxValue;
        List<AcBattleObject> affectObjects = GetAffectObjects();
        for (int i = 0; i < affectObjects.Count; i++)
        {
            AcBattleHero targetHero = affectObjects[i] as AcBattleHero;
            if (targetHero == null)
            {
                // Affected objects that are not heroes cannot become this action's target.
                continue;
            }

            // 近いなら更新（見つからないなら更新しない）
            Vector3 thatPos = targetHero.trans.position;
            Vector3 relativePosition = thatPos - fromPosition;
            float sqrDistance = relativePosition.sqrMagnitude;
            // Heroes farther than the current best are skipped before any raycast; a tie is not
            // skipped, so an equally near later hero replaces the earlier one.
            if (sqrDistance > minSqrDistance)
            {
                continue;
            }

            // 壁判定
            Vector3 heroPos = heroControl.Hero.trans.position + (Vector3.up * (heroControl.Hero.Height * 0.5f));
            Vector3 targetPos = targetHero.trans.position + (Vector3.up * (targetHero.Height * 0.5f));
            Vector3 heroTargetLen = targetPos - heroPos;
            Ray ray = new Ray(heroPos, heroTargetLen.normalized);
            if (Physics.Raycast(ray, out RaycastHit hitInfo, heroTargetLen.magnitude, LAYER_MASK_BG))
            {
                // 壁に当たったら
                toPosition = hitInfo.point - (Vector3.up * (targetHero.Height * 0.5f));
                if (targetType == TargetType.None)
                {
                    targetType = TargetType.Stage;
                }
            }
            else
            {
                // ヒットしていないなら更新
                minSqrDistance = sqrDistance;
                targetObject = targetHero;
                targetType = TargetType.Hero;
            }
        }

        int targetId = targetObject != null ? targetObject.Id : -1;
        // With no hero chosen and no blocked line of sight, a straight-ahead probe from mid-height
        // up to AreaRange decides whether the effects fly to a wall. On a miss the type stays None
        // and the destination falls back to Vector3.zero.
        if (targetType == TargetType.None)
        {
            // 対象がいないなら、壁判定をつける
            Vector3 heroPos = heroControl.Hero.trans.position + (Vector3.up * (heroControl.Hero.Height * 0.5f));
            Vector3 targetAngle = heroControl.transform.TransformDirection(Vector3.forward);
            Ray ray = new Ray(heroPos, targetAngle);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, m_SkillParamGrowth.AreaRange, LAYER_MASK_BG))
            {
                // 壁に当たったら
                toPosition = hitInfo.point - (Vector3.up * (heroControl.Hero.Height * 0.5f));
                targetType = TargetType.Stage;
            }
        }

        // The same values are executed locally and sent over the network, so remote clients replay
        // the identical result; the message's first position is always Vector3.zero, and
        // SendSkillForSync does not read it.
        ExecuteHeroAction(toPosition ?? Vector3.zero, attackRate, attribute, targetId, targetType);

        // 通信送信
        AcNetworkController.SendActionSendSkillSync(
            heroControl.UserId, ActionTypeNumber,
            Vector3.zero, toPosition ?? Vector3.zero,
            attackRate, attribute, targetId, (int)targetType);
    }

    public override void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
    {
        // Remote replay: the integer target type is cast back to the enum, and no targeting or
        // raycast is redone.
        ExecuteHeroAction(to, attackRate, attribute, targetId, (TargetType)targetType);
    }

    private void ExecuteHeroAction(Vector3 to, float attackRate, int attribute, int targetId, TargetType targetType)
    {
        // Must run first, because it resolves the effect names and parent and fills both parameter
        // buffers that the scheduled attacks use.
        ExecuteHeroAction_Setup();

        //ターゲットヒーロー
        AcBattlePlayer targetPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(targetId);
        AcBattleHero targetObject = targetPlayer == null ? null : targetPlayer.HeroLink;

        //着弾地点を調整
        if (targetType == TargetType.Stage)
        {
            // Stage destinations were lowered by half a height when they were chosen; adding half
            // of this hero's height raises the point back up for the effects. With both heights
            // 1.8, the point drops 0.9 and rises 0.9, landing on the hit point.
            to += Vector3.up * (heroControl.Hero.Height / 2f);
        }

        {
            // Both effects get the same target type, hero and destination, so they fly to the same
            // place.
            GameObject effect = Singleton<AcBattleFactory>.Instance.CreateEffect(
                m_EffectName0,
                m_EffectOffset0, Quaternion.identity, Vector3.one, 1f,
                m_EffectParent, true, false);
            ExecuteHeroAction_SetupEffect(effect, targetType, targetObject, to);
        }

        {
            GameObject effect = Singleton<AcBattleFactory>.Instance.CreateEffect(
                m_EffectName1,
                m_EffectOffset1, Quaternion.identity, Vector3.one, 1f,
                m_EffectParent, true, false);
            ExecuteHeroAction_SetupEffect(effect, targetType, targetObject, to);
        }

        // Attacks are scheduled only when a hero target resolved; for Stage or None only the
        // effects play.
        if (targetObject != null)
        {
            // 初期位置
            Vector3 fromPos = heroControl.transform.position;
            Vector3 toPos = targetObject.trans.position;

            // マーキング
            heroControl.StartCoroutine(ExecuteHeroAction_WaitForSecond(m_AttackDelayTime, () =>
            {
                AttackParam param = new AttackParam();
                // Adds the under-attack and passive-skill flags to the caller's attribute bits;
                // the power comes from CalcSkillPower scaled by attackRate.
                param.attr = (ATK_ATTR)(attribute | ((int)ATK_ATTR.UNDER_ATTACK | (int)ATK_ATTR.PASSIVE_SKILL));	// ダメージ属性
                param.power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref dummy, attribute);	// 攻撃力
                param.owner = param.sender = heroControl.Hero;  // 攻撃者
                param.param = m_AttackParamBuffer;	// パラメータ
                param.from_pos = fromPos;
                param.to_pos = toPos;
                param.hit_pos = GetHitPosition(targetObject);
                AcBattleController.NotifyAttack(heroControl, targetObject, ref param);
            }));

            heroControl.StartCoroutine(ExecuteHeroAction_WaitForSecond(m_PullDelayTime, () =>
            {
                AttackParam param = new AttackParam();
                // The pull carries only the hero-action flag and sets no power value; its effect
                // comes from the slot 2 parameters.
                param.attr = (ATK_ATTR)(attribute | ((int)ATK_ATTR.HERO_ACTION));  // ダメージ属性
                param.owner = param.sender = heroControl.Hero;  // 攻撃者
                param.param = m_PullParamBuffer;    // パラメータ
                param.from_pos = fromPos;
                param.to_pos = toPos;
                AcBattleController.NotifyAttack(heroControl, targetObject, ref param);

                // After the pull, this hero loses the buffs and debuffs from its passive skill,
                // and the passive skill is re-enabled.
                heroControl.Hero.RemoveBuffDebuffBySkillId(heroControl.HeroReal.HeroPassiveParamGrowth.SkillParamLink.id);

                // パッシブ発動
                heroControl.SetEnablePassiveSkill(true);
            }));
            
        }
    }

    private void ExecuteHeroAction_Setup()
    {
        // エフェクト
        {
            int variation = heroControl.Hero.HeroAnimation.HeroVariation;
            // Effect names embed the hero variation as two digits; variation 3 gives
            // "fx_sl00_sword_03" and "fx_sl00_sword_return_03".
            if (m_EffectName0 == null)
            {
                m_EffectName0 = string.Format("fx_sl00_sword_{0:D2}", variation);
            }

            if (m_EffectName1 == null)
            {
                m_EffectName1 = string.Format("fx_sl00_sword_return_{0:D2}", variation);
            }

            if (m_EffectParent == null)
            {
                m_EffectParent = heroControl.Hero.HeroAnimation.FindTransform("Character1_Reference");
            }
        }

        // マーキングパラメータ
        if (m_AttackParamBuffer.Count == 0)
        {
            AcSkillParamGrowth skillParamGrowMarking = heroControl.HeroReal.HeroActionParamGrowth;
            AcSkillParamGrowth.Parameter paramMarking = default(AcSkillParamGrowth.Parameter);
            // Slot 1 feeds the marking attack and slot 2 the pull; each buffer holds the skill
            // type, four params and the record id, in that order.
            skillParamGrowMarking.GetSkillParam(01, ref paramMarking);
            m_AttackParamBuffer.Add((float)paramMarking.skillType);
            m_AttackParamBuffer.Add(paramMarking.param1);
            m_AttackParamBuffer.Add(paramMarking.param2);
            m_AttackParamBuffer.Add(paramMarking.param3);
            m_AttackParamBuffer.Add(paramMarking.param4);
            m_AttackParamBuffer.Add((float)skillParamGrowMarking.SkillParamLink.id);
        }

        if (m_PullParamBuffer.Count == 0)
        {
            AcSkillParamGrowth skillParamGrowPulling = heroControl.HeroReal.HeroActionParamGrowth;
            AcSkillParamGrowth.Parameter paramPulling = default(AcSkillParamGrowth.Parameter);
            skillParamGrowPulling.GetSkillParam(02, ref paramPulling);
            m_PullParamBuffer.Add((float)paramPulling.skillType);
            m_PullParamBuffer.Add(paramPulling.param1);
            m_PullParamBuffer.Add(paramPulling.param2);
            m_PullParamBuffer.Add(paramPulling.param3);
            m_PullParamBuffer.Add(paramPulling.param4);
            m_PullParamBuffer.Add((float)skillParamGrowPulling.SkillParamLink.id);
        }
    }

    private void ExecuteHeroAction_SetupEffect(GameObject effect, TargetType targetType, AcBattleHero targetObject, Vector3 targetPosition)
    {
        // A failed effect creation is skipped, so the other effect and the scheduled attacks still
        // proceed.
        if (effect == null)
        {
            return;
        }

        AcBattleFxMoveToTarget follower = effect.GetComponent<AcBattleFxMoveToTarget>();
        if (follower != null)
        {
            // Hero makes the effect follow the moving target object, Stage sends it to the fixed
            // point, and None passes null as the target.
            switch (targetType)
            {
                case TargetType.Hero:
                    follower.SetTarget(targetObject);
                    break;
                case TargetType.Stage:
                    follower.SetTarget(targetPosition);
                    break;
                default:
                    follower.SetTarget(null);
                    break;

            }
        }

        AcBattleFxTeamColorSetting teamColor = effect.GetComponent<AcBattleFxTeamColorSetting>();
        if(teamColor != null)
        {
            // Tints the effect by this hero's group id so it shows the team colour.
            teamColor.SetTeamColor((EGroupId)heroControl.Hero.GroupId);
        }
    }

    /// <summary>
    /// Counts the hero's own deltaTime each frame, so hero-local time scaling stretches or shrinks
    /// the delay. With a delay of 0 or less the loop never runs, and the callback fires as soon as
    /// the coroutine starts.
    /// </summary>
    private IEnumerator ExecuteHeroAction_WaitForSecond(float delay, System.Action callback)
    {
        float elapsedTime = 0f;
        while (elapsedTime < delay)
        {
            elapsedTime += heroControl.Hero.deltaTime;
            yield return null;
        }
        callback();
    }

    /// <summary>
    /// Sent over the network as its integer value, so the numbers must match on every client.
    /// </summary>
    private enum TargetType
    {
        None = 0,
        Hero = 1,
        Stage = 2,
    }
}
