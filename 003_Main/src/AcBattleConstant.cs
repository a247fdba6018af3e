/// <summary>Battle constants.</summary>
public static class AcBattleConstant
{
	/// <summary>Skill target value "the user itself" (beside ETarget).</summary>
	public const int ETARGET_MY = 40;
}
