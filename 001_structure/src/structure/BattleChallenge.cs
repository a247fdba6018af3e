namespace structure
{
	/// <summary>
	/// Single-challenge opening conditions. The master data keeps open_type as an int
	/// (AcMasterDataSingleChallengeRecord.open_type), so the names are int constants.
	/// </summary>
	public static class BattleChallenge
	{
		public static class OPEN_TYPE
		{
			public const int NONE = 0;
			public const int JOIN_BINGO = 1;
			public const int CLEAR_ANOTHER_CHALLENGE = 2;
		}
	}
}
