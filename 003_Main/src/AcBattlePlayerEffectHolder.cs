/*
 * Stores the hero skill-aura effect and the unleash effect for one battle player, so that other
 * code can register them and read them back later. Each Regist method replaces whatever reference
 * was held before. Both properties return null until their Regist method has been called.
 */
using UnityEngine;

public class AcBattlePlayerEffectHolder : LcDisposable
{
    //===========================================================================================================================
    // [PROPERTIES]
    public AcBattleFxHeroExecSkillAura BattleFxHeroExecSkillAura
    {
        get { return this.m_battleFxHeroExecSkillAura; }
    }

    public AcBattleFxHeroUnleash BattleFxHeroUnleash
    {
        get { return this.m_battleFxHeroUnleash; }
    }

    //===========================================================================================================================
    // [METHODS]
    public void RegistBattleFxHeroExecSkillAura( AcBattleFxHeroExecSkillAura aBattleFxHeroExecSkillAura )
    {
        // Passing null is accepted and clears the aura reference.
        this.m_battleFxHeroExecSkillAura = aBattleFxHeroExecSkillAura;
    }

    public void RegistBattleFxHeroUnleash( AcBattleFxHeroUnleash aBattleFxHeroUnleash )
    {
        this.m_battleFxHeroUnleash = aBattleFxHeroUnleash;
    }

    //===========================================================================================================================
    // [OVERRIDES]
    protected override void _onDisposeManaged()
    {
        // Only the base disposal runs here, and the two effect references are left as they are.
        base._onDisposeManaged();
    }
    

    //===========================================================================================================================
    // [PRIVATES]
    private AcBattleFxHeroExecSkillAura m_battleFxHeroExecSkillAura = null;
    private AcBattleFxHeroUnleash       m_battleFxHeroUnleash       = null;
}
