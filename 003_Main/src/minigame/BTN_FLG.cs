namespace minigame
{
	/// <summary>
	/// Mini-game buttons: each value is 1 << the button id the input reports.
	/// </summary>
	public enum BTN_FLG
	{
		A = 1 << 0,
		START = 1 << 1,
		SELECT = 1 << 2,
	}
}
