/// <summary>
/// Stores the damage ratio given at construction and returns it unchanged from GetModifier for both
/// guard work interfaces.
/// </summary>
public class AcHeroActionGuardWork : AcHeroActionWork, IHeroActionDamageModifierWork, IHeroActionGuardLargeDamageWork
{
    private float modifier = 1f;

    public AcHeroActionGuardWork(float damageRatio)
    {
        // modifier:0.1 => âÒîíó 10% Å® 90% Ç…å∏è≠
        modifier = damageRatio;
    }

    public float GetModifier()
    {
        return modifier;
    }
}
