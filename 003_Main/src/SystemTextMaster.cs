using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts built into the application, available before any master data is loaded (sign-in and
/// account-link dialogs). They are read once from the text file MasterData/cps_Text_System_&lt;lang&gt;
/// (a JSON array of {"key": int, "text": string}, like the other text tables). A key is the hash of
/// the SystemTextId name (see AcMasterDataTextKey); a key with no text gives the empty string.
/// </summary>
public static class SystemTextMaster
{
	/// <summary>System text keys: each value is the hash of the member's name.</summary>
	public enum SystemTextId
	{
		Cancel = 2011110042,
		Check = 65074408,
		Complete = -534801063,
		Failed = 2096857181,
		Okay = 2459444,
		TX_HOME_ACCOUNT_LINK_TITLE = 1374294474,
		TX_HOME_FACEBOOK_LOGOUT_TEXT00 = 1885354670,
		TX_HOME_FACEBOOK_LOGOUT_TEXT01 = 1885354671,
		TX_HOME_FACEBOOK_LOGOUT_TEXT02 = 1885354672,
		TX_HOME_FACEBOOK_LOGOUT_TEXT03 = 1885354673,
		TX_HOME_OVERRIDE_WARNING = -1129569810,
		TX_HOME_SAVE_LINK_GUEST_NO_LOGIN00 = -1607799430,
		TX_HOME_SAVE_LINK_NA_TEXT00 = 1542076145,
		TX_HOME_SAVE_LINK_NO_AUTHORITY00 = 8516333,
		TX_HOME_SAVE_LINK_NO_LOGIN00 = -1509607789,
		TX_HOME_SAVE_LINK_NO_LOGIN01 = -1509607788,
		TX_HOME_SAVE_LINK_NO_LOGIN02 = -1509607787,
		TX_HOME_SAVE_LINK_NO_LOGIN_AUTH_ERROR = 2045529853,
		TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00 = 1259463198,
		TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON01 = 1259463199,
		TX_HOME_SAVE_LINK_NO_LOGIN_CONNECTION_FAIL = 457425139,
		TX_HOME_SAVE_LINK_NO_LOGIN_TIMEOUT = 1117763157,
		TX_HOME_SAVE_LINK_RESTORATION00 = -394240522,
		TX_HOME_SAVE_LINK_RESTORATION01 = -394240521,
		TX_HOME_SAVE_LINK_TEXT00 = -1897564171,
		TX_HOME_SAVE_LINK_TEXT01 = -1897564170,
		TX_HOME_SAVE_LINK_TEXT02 = -1897564169,
		TX_TUTORIAL_BATTLE_OPERATION = 1538085702,
		TX_TUTORIAL_TITLE = 1675670834,
		TX_USE_RULE = -113802705,
	}

	private static Dictionary<int, string> s_texts = null;

	public static string GetText(SystemTextId aTextId)
	{
		if (s_texts == null)
		{
			s_texts = _load();
		}
		string text;
		return s_texts.TryGetValue((int)aTextId, out text) ? text : string.Empty;
	}

	private static Dictionary<int, string> _load()
	{
		Dictionary<int, string> texts = new Dictionary<int, string>();
		string assetName = "MasterData/cps_Text_System_" + AcLanguageDefine.s_LanguagePostfix[(int)AcLanguageDefine.languageId];
		TextAsset asset = Resources.Load(assetName, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			return texts;
		}
		AcMasterDataTextList list = ScriptableObject.CreateInstance<AcMasterDataTextList>();
		list.LoadFromJson(asset.text);
		foreach (AcMasterDataTextRecord record in list.recordList)
		{
			if (!texts.ContainsKey(record.key))
			{
				texts.Add(record.key, record.text);
			}
		}
		return texts;
	}
}
