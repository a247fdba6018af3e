/// <summary>
/// Text keys of one text group: each value is the hash of the member's name (h = 31*h + c over
/// its characters, as 32-bit int), the key its text is stored under. Members: the names the code uses.
/// </summary>
public enum TEXT_ID_INFOMATION
{
	TX_INFO_CARD_GET = 1625820029,
	TX_INFO_CARD_RERITY_UP = 1113483314,
	TX_INFO_RANK_UP = -1324501288,
}
