/*
 * Adds skill gauge to the hero's battle player each frame it is allowed, at ChargeSpeedModifier
 * per second of Time.deltaTime, passing 1 as the second argument.
 */
using UnityEngine;

[RequireComponent(typeof(AcBattleHeroControl))]
public class AcBattleHeroAutoChargeSkillGuage : MonoBehaviour
{
    AcBattleHeroControl battleHeroControl;
    public float ChargeSpeedModifier = 1;
    
    // Use this for initialization
    void Awake ()
    {
        battleHeroControl = GetComponent<AcBattleHeroControl>();
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (battleHeroControl.BattlePlayer.CanAddSkillGauge())
            battleHeroControl.BattlePlayer.AddSkillGauge(ChargeSpeedModifier * Time.deltaTime, 1);
    }

}
