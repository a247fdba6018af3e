/// <summary>
/// Text keys used with an explicit group (as int): each value is the hash of the member's name
/// (h = 31*h + c over its characters, as 32-bit int), like the TEXT_ID_* enums.
/// </summary>
public static class TEXT_COMMON
{
	public const int BUTTON_FINISH_BATTLE = -1770130537;
	public const int BUTTON_GO_TO_HOME = 1932517113;
}
