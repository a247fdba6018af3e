/// <summary>
/// Stores the expansion ratio given at construction and returns it unchanged from
/// GetExpansionRatio.
/// </summary>
public class AcHeroActionLandExpansionWork : AcHeroActionWork, IHeroActionExpansionRatioModifierWork
{
    private float ratio;

    public AcHeroActionLandExpansionWork(float ratio)
    {
        // ratio:0.5 = 50% ÇÃè„èÀó 
        this.ratio = ratio;
        
    }

    public float GetExpansionRatio()
    {
        return ratio; 
    }
}
