/// <summary>
/// Text keys of one text group: each value is the hash of the member's name (h = 31*h + c over
/// its characters, as 32-bit int), the key its text is stored under. Members: the names the code uses.
/// </summary>
public enum TEXT_ID_NETWORK
{
	TX_ERROR_CONTENTS_SUSPEND = 793262473,
	TX_ERROR_GAME_TIME_OUT = 1384194071,
	TX_ERROR_GAME_TIME_OUT_WAIT = -573204323,
	TX_ERROR_GAME_TIME_OUT_WAIT_BUTTON = 1462568212,
	TX_ERROR_ROOM_LOST = 118930102,
	TX_ERROR_TITLE_ROOM_LOST = 1786330863,
	TX_ERROR_TITLE_SUSPEND = -199907133,
	TX_NETWORK_DIALOG_CLOSE = 761264525,
	TX_NETWORK_DIALOG_LABEL01 = 501031498,
	TX_NETWORK_DIALOG_RETRY = 774913597,
	TX_NETWORK_DIALOG_TITLE = 776879597,
}
