/*
 * While the action runs, silences whatever is in the action's affect set at a fixed interval, and
 * shows an effect on the hero and the action range. Start resets the interval timer, so the first
 * silence lands only after one full interval. Each tick queries the targets again, so the set
 * follows the hero's current range. Each hit is a zero-power attack that carries the silence time
 * and skill record id, sent through the battle controller.
 */
using UnityEngine;
using battle;


public class AcHeroActionContinueSilent : AcHeroAction
{
    float m_Interval;
    float m_SilentTime;
    int m_SkillRecordId;
    float m_ElapsedTimeForInterval;
    GameObject m_FxObject;

    public AcHeroActionContinueSilent(float interval, float silentTime, int skillRecordId)
    {
        m_Interval = interval;
        m_SilentTime = silentTime;
        m_SkillRecordId = skillRecordId;
    }

    public override bool IsChargeComplete
    {
        get { return IsStarted; }
    }

    protected override void StartInternal()
    {
        DisposeFx();
        CreateFx();
        m_ElapsedTimeForInterval = 0;
        ShowActionRange();
    }

    protected override void UpdateInternal(float elapsedTime)
    {
        m_ElapsedTimeForInterval += elapsedTime;
        // The test is strictly greater-than, and the reset drops any overflow: with interval 1.0
        // and steps of 0.4, it fires at 1.2, and the next period starts again from zero, not from
        // 0.2.
        if(m_ElapsedTimeForInterval > m_Interval)
        {
            m_ElapsedTimeForInterval = 0;
            var targets = GetAffectObjects();
            for (int i = 0; i < targets.Count; ++i)
            {
                var target = targets[i];
                NotifyAttackSilent(target);
            }

        }
    }

    protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
    {
        DisposeFx();
        HideActionRange();
    }

    protected override void CancelInternal()
    {
        DisposeFx();
        HideActionRange();
    }

    void NotifyAttackSilent(AcBattleObject target)
    {
        AttackParam ap = new AttackParam();
        // Zero power means the attack carries only the silence parameter.
        ap.power = 0;
        ap.AddParam(AcEquipmentStatusParameter.Souce.ATK_SILENCE, m_SilentTime);
        ap.SetSkillRecordId(m_SkillRecordId);

        ap.owner = heroControl.Hero;
        ap.sender = heroControl.Hero;

        ap.hit_pos = AcBattleUtility.CalcAttackHitPosition(ap.sender, target);

        AcBattleController.NotifyAttack(heroControl, target, ref ap, null);
    }

    void CreateFx()
    {
        //エフェクト生成
        Transform effectTransform = heroControl.Hero.HeroAnimation.FindTransform("Character1_Reference");
        //エフェクト用の座標を発見できなかった場合は、ヒーロ自身を対象とする
        if (effectTransform == null)
        {
            effectTransform = heroControl.Hero.trans;
        }
        m_FxObject = Singleton<AcBattleFactory>.Instance.CreateEffectWithOffset("fx_dv00_action_01", Vector3.zero, Quaternion.identity, Vector3.one, 1.0f, effectTransform, true, true);
    }

    /// <summary>
    /// An effect that has the emitter-disable component is unparented from the hero and left to
    /// destroy itself; any other effect is destroyed at once. The field is then cleared, so a
    /// second call does nothing.
    /// </summary>
    void DisposeFx()
    {
        if (m_FxObject != null)
        {
            AcBattleFxDisableEmitterThenDestroyForScript fx = m_FxObject.GetComponent<AcBattleFxDisableEmitterThenDestroyForScript>();
            if (fx != null)
            {
                fx.StartDestroy();
                fx.transform.SetParent(null);
            }
            else
            {
                GameObject.Destroy(m_FxObject);
            }
            m_FxObject = null;
        }
    }
}
