/// <summary>
/// Gives a server text entry a fixed integer value; it has one member.
/// </summary>
public enum TEXT_ID_SERVER
{
	TX_DORMANT_USER_PUSH_MESSAGE = 1694356733,
}
