namespace masterdata
{
	/// <summary>
	/// Kinds of medal a user holds.
	/// </summary>
	public enum UserMedalType
	{
		FREE = 0,
	}
}
