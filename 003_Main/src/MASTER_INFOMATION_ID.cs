/// <summary>
/// Link types (LINK_*) and display areas (AREA_*) of the information and banner masters.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum MASTER_INFOMATION_ID
{
	LINK_NONE = 0,
	AREA_JP = 1,
	LINK_WEBVIEW = 2,
	LINK_BATTLE = 3,
	LINK_CARDGACHA = 4,
	LINK_HEROGACHA = 5,
	LINK_SHOP = 6,
	LINK_HIGHLIGHT = 7,
	LINK_TIMELINE = 8,
	LINK_MISSION = 9,
	LINK_PRESENT = 10,
	LINK_NICONICO = 11,
	LINK_FRIEND = 12,
}
