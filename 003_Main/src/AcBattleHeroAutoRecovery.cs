/*
 * Heals the hero by Amount every Interval seconds while it is alive and below full HP, by sending
 * a HEAL AttackParam through AcBattleController.NotifyDamageObject with the hero as sender.
 */
using UnityEngine;

[RequireComponent(typeof (AcBattleHero))]
public class AcBattleHeroAutoRecovery : MonoBehaviour
{
    AcBattleHero battleHero;
    public float Interval = 2f;
    public int Amount = 100;
    float elapsedTime = 0f;

    // Use this for initialization
    void Awake ()
    {
        battleHero = GetComponent<AcBattleHero>();
    }
	
    // Update is called once per frame
    void Update ()
    {
        elapsedTime += Time.deltaTime;
        // The comparison is strict and the timer resets to zero, not by subtracting Interval. It
        // also resets when no heal is sent.
        if (elapsedTime > Interval) {
            elapsedTime = 0f;
            if (this.battleHero.Hp > 0 && this.battleHero.GetRatioHp() < 1.0f) {
                AttackParam atk_param = new AttackParam();

                atk_param.power = Amount;
                atk_param.attr = battle.ATK_ATTR.HEAL;
                atk_param.sender = this.battleHero;  // 送信者

                AcBattleController.NotifyDamageObject(this.battleHero, ref atk_param, false, false);
            }
        }
    }
}
