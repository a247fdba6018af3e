/// <summary>
/// A field that, while enabled, sends every hero tracked by the base class a zero-power attack
/// carrying m_SilentTime under parameter key 40. Initialize must run first: it stores the owner,
/// the timings, the record id and the target code, and it derives a vertical band from the owner's
/// height. IsValidTarget filters candidates by death, IsMuteki, the target code and that band.
/// Update adds up game time and fires once for each whole interval that has passed.
/// </summary>
public class AcBattleSkillSilentAuraField : AcBattleSkillFieldBase<AcBattleHeroControl, bool>
{
    private float m_Interval;

    private float m_SilentTime;

    private int m_SkillRecordId;

    private int m_SkillRecordTarget;

    private AcBattleHeroControl m_HeroControl;

    private float m_ElapsedTime;

    /// <summary>
    /// These defaults are always replaced by the height-based values set in Initialize.
    /// </summary>
    private float upperYOffset = 3.0f;
    private float lowerYOffset = -2.0f;

    public void Initialize(AcBattleHeroControl heroControl, float time, float interval, AcMasterDataCardSkillRecord skillRecord)
    {
        m_HeroControl = heroControl;
        m_SilentTime = time;
        m_Interval = interval;
        m_SkillRecordId = skillRecord.id;
        m_SkillRecordTarget = skillRecord.target;

        // The band is relative to the owner's Y. For example, a Height of 2 gives a band from -2
        // below to +3 above.
        upperYOffset = heroControl.Hero.Height * 1.50f;
        lowerYOffset = -heroControl.Hero.Height;
    }

    private void OnEnable()
    {
        // Starting at a full interval makes the first Update after enabling send immediately,
        // instead of waiting one interval.
        m_ElapsedTime = m_Interval;
    }

    protected override bool IsValidTarget(AcBattleHeroControl targetHeroControl)
    {
        if (targetHeroControl == null)
        {
            return false;
        }

        if (targetHeroControl.IsDead || targetHeroControl.Hero.IsMuteki())
        {
            return false;
        }

        // Target codes not listed here apply no owner or group filter.
        switch (m_SkillRecordTarget)
        {
            case 40: // paratys member only
                if (m_HeroControl.UserId != targetHeroControl.UserId)
                {
                    return false;
                }
                break;
            case 20: // enemy only
                if (m_HeroControl.Hero.GroupId == targetHeroControl.Hero.GroupId)
                {
                    return false;
                }
                break;
            case 30: // party member_out
                if (m_HeroControl.Hero.GroupId != targetHeroControl.Hero.GroupId)
                {
                    return false;
                }
                break;
            case 100: // party member_in
                if (m_HeroControl.UserId == targetHeroControl.UserId)
                {
                    return false;
                }
                break;
        }

        // With a Height of 2, a target standing 4 units higher gives an offset of 4, which is
        // above 3, so it is rejected even if it is inside the collider.
        float otherHeroYOffset = targetHeroControl.Hero.trans.position.y - m_HeroControl.Hero.trans.position.y;

        if (otherHeroYOffset < lowerYOffset || otherHeroYOffset > upperYOffset)
        {
            return false;
        }
        
        return true;
    }

    protected override void Update()
    {
        base.Update();

        m_ElapsedTime += AcGameTimer.Obj.deltaTime;

        // A looping subtraction sends once per elapsed interval and keeps the remainder. For
        // example, with an interval of 0.5, an elapsed time of 0.4 and a frame time of 0.7, the
        // total reaches 1.1, so two sends happen and 0.1 is left.
        while (m_ElapsedTime >= m_Interval)
        {
            m_ElapsedTime -= m_Interval;
            SendSilentToTargetObjects();
        }
    }

    private void SendSilentToTargetObjects()
    {
        for (int i = 0; i < Wrappers.Count; i++ )
        {
            var wrapper = Wrappers[ i ];
            AcBattleObject target = wrapper.TargetObject.Hero;

            AttackParam param = new AttackParam();
            param.power = 0;
            // Key 40 carries the silent duration; power is zero, so the attack carries no damage
            // value.
            param.AddParam(40, m_SilentTime);
            param.SetSkillRecordId(m_SkillRecordId);
            param.owner = m_HeroControl.Hero;
            param.sender = m_HeroControl.Hero;
            // The hit position is computed separately for each target, from the owner to that
            // target.
            param.hit_pos = AcBattleUtility.CalcAttackHitPosition(param.sender, target);

            AcBattleController.NotifyAttack(m_HeroControl, target, ref param);
        }
    }
}
