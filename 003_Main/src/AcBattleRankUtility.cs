using structure;

/// <summary>Battle rank helpers.</summary>
public static class AcBattleRankUtility
{
	private static readonly string[] ALPHABETS = { "e", "d", "c", "b", "a" };

	/// <summary>
	/// The letter of a rank's sprite (Battle/UI/num/ui_num_alphabet_*): the fifteen ranks in five
	/// letters of three ranks each, from e (FIRST..THIRD) to a (THIRTEENTH..FIFTEENTH).
	/// </summary>
	public static string GetBattleRankAlphabet(BattleRank aRank)
	{
		int index = ((int)aRank - 1) / 3;
		if (index < 0)
		{
			index = 0;
		}
		if (index >= ALPHABETS.Length)
		{
			index = ALPHABETS.Length - 1;
		}
		return ALPHABETS[index];
	}
}
