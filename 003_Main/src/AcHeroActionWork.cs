/*
 * Abstract base for hero action works, with static helpers that scan a work list. One checks
 * whether any work guards large damage; the other returns the first expansion ratio modifier's
 * value, or 1 when none is found.
 */
using System.Collections.Generic;

public abstract class AcHeroActionWork
{
	protected AcHeroActionWork()
	{
	}

	public static bool HasGuardLargeDamageWork(List<AcHeroActionWork> works)
	{
		for (int i = 0; i < works.Count; i++)
		{
			if (works[i] is IHeroActionGuardLargeDamageWork)
			{
				return true;
			}
		}
		return false;
	}

	public static float GetRatioForLandExpansion(List<AcHeroActionWork> works)
	{
		for (int i = 0; i < works.Count; i++)
		{
			IHeroActionExpansionRatioModifierWork heroActionExpansionRatioModifierWork = works[i] as IHeroActionExpansionRatioModifierWork;
			if (heroActionExpansionRatioModifierWork != null)
			{
				// The first matching work wins, and any later modifiers are ignored.
				return heroActionExpansionRatioModifierWork.GetExpansionRatio();
			}
		}
		return 1f;
	}
}
