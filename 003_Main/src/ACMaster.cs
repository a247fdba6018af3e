/// <summary>Master-data constants shared with the server.</summary>
public static class ACMaster
{
	/// <summary>
	/// Battle regulation types beyond the protocol's RegulationType (same number space). The value
	/// is not implied by the code: it is chosen past the protocol's types, and the shipped custom
	/// rule master uses it.
	/// </summary>
	public enum BATTLE_FLAG_TYPE_EX
	{
		HERODROP = 100,
	}
}
